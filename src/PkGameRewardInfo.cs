/// <summary>
/// pk奖励数据
/// </summary>
public struct PkGameRewardInfo
{
    /// <summary>
    /// A default instance has RankNum 0, which reads as a win, not as no data.
    /// </summary>
    public int RankNum;         // pk名词数字 -1 0 1。-1无数据，0胜利，1失败
    public int pkDiamondNum;    // 钻石数量
}
