/*
 * Declares the Spine timeline contract and its mixing enums. A Timeline applies its keyed values
 * to a skeleton for the span from lastTime to time. It collects any fired events and blends by
 * alpha according to the given pose and direction. PropertyId identifies which property the
 * timeline animates.
 */
namespace Spine
{
    public interface Timeline
    {
        void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha, MixPose pose, MixDirection direction);
        int PropertyId { get; }
    }

    public enum MixPose
    {
        Setup,
        Current,
        CurrentLayered,
    }

    public enum MixDirection
    {
        In,
        Out,
    }

    internal enum TimelineType
    {
        Rotate,
        Translate,
        Scale,
        Shear,
        Attachment,
        Color,
        Deform,
        Event,
        DrawOrder,
        IkConstraint,
        TransformConstraint,
        PathConstraintPosition,
        PathConstraintSpacing,
        PathConstraintMix,
        TwoColor,
    }
}
