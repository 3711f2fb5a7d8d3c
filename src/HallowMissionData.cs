/// <summary>
/// 万圣节任务数据结构
/// </summary>
public struct HallowMission
{
    public int Index;
    /// <summary>
    /// Progress is a whole number; a default instance starts at 0 with isMax false.
    /// </summary>
    public int CurrtntInt_taskGoal;
    public bool isMax;
}

/// <summary>
/// 万圣节任务配置表的结构
/// </summary>
public struct HallowMissionInfo
{
    public int Id;
    public int Type;
    public int MissionTargetNum;
    public int RewardNum;           // 变种数据量， 任务进度通用
    public string Des;              // 任务描述文字
}
