/*
 * Lets callers reach a component's Spine AnimationState without knowing its concrete type.
 */
namespace Spine.Unity
{
    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }
}
