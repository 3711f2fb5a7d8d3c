/// <summary>
/// 奖励物体结构体
/// </summary>
public struct TurnableRewwardItem {
    public int Type;        // 类型
    /// <summary>
    /// A float covers both values and counts, so counts may need rounding.
    /// </summary>
    public float RewardValue;   // 值/个数
    public int Weight;      // 权重
}
