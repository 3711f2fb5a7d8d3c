/// <summary>
/// Speed is 0, so an unset RandomBuffType field means Speed.
/// </summary>
public enum RandomBuffType
{
    Speed,      // 抓取速度
    Value,      // 价值
}
