/*
 * Declares the updatable and ordered constraint contracts, where Order sets when each constraint
 * is updated. It also declares the position, spacing and rotation modes used by path constraints.
 */
namespace Spine
{
    public interface IUpdatable
    {
        void Update();
    }

    public interface IConstraint : IUpdatable
    {
        int Order { get; }
    }

    public enum PositionMode
    {
        Fixed,
        Percent,
    }

    public enum SpacingMode
    {
        Length,
        Fixed,
        Percent,
    }

    public enum RotateMode
    {
        Tangent,
        Chain,
        ChainScale,
    }
}
