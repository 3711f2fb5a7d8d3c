/// <summary>
/// Holds three integer settings: a diamond cost and two offline-time maximum values.
/// </summary>
public struct AdminConfigs
{
    public int   lvupDiamondCost;
    public int   offlineTimeMax_show;
    public int   offlineTimeMax_true;
}
