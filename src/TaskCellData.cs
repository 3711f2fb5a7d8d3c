using UnityEngine;

/// <summary>
/// 任务列表的数据结构
/// </summary>
public struct TaskCellData
{
    public string StrContent;           // 文字内容
    /// <summary>
    /// Stored as free text; nothing here ties it to an enum.
    /// </summary>
    public string TaskType;             // 奖励类型
    public int int_taskGoal;            // 任务目标
    public int int_diamondNum;          // 钻石数量
}
