/// <summary>
/// Buff record with a type string, a target number and an optional duration, followed by two
/// capacity-based buff kinds.
/// </summary>
public struct BaseBuff
{
    public bool     HasDuration;
    public string   BuffTypeStr;
    public float    Duration;
    public int      BuffTargetNum;
}
public enum BaseBuffType
{
    OverCapacity,           // 超过容量
    LowCapacity,            // 不足容量
}
