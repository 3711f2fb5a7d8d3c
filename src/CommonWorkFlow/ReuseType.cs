/// <summary>
/// 回收方式
/// </summary>
namespace CommonWorkFlow
{
    /// <summary>
    /// SetActive is 0 and is therefore the default reuse type.
    /// </summary>
    public enum ReuseType
    {
        /// <summary>SetActive 的方式</summary>
        SetActive = 0,

        /// <summary>移出屏幕的方式</summary>
        MoveingOut = 1
    }
}
