/// <summary>
/// Daily usage record: count, limit, cooldown, a first-open flag, and stored times.
/// </summary>
public struct TurnableUseData {
    public int currentDayCount;
    public string CurrentDayTimeStr;
    public int MaxDailyLimit;
    public bool isFirstTimeOpen;
    public int CdTime;
    public long TurnableBeijingTime;
}
