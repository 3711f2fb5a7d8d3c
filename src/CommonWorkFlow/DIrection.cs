/// <summary>
/// 方向
/// </summary>
namespace CommonWorkFlow
{
    /// <summary>
    /// Explicit values 0 and 1 make Vertical the default direction.
    /// </summary>
    public enum Direction
    {
        /// <summary>垂直方向</summary>
        Vertical = 0,

        /// <summary>水平方向</summary>
        Horizontal = 1
    }
}
