/*
 * Each entry pairs a table index with the current goal progress and isMax.
 */
using UnityEngine;

/// <summary>
/// 任务数据序列化结构体，仅记录任务索引，需要任务信息进一步通过任务索引取表获得即可。
/// </summary>
public struct TaskPlayerDataIndex
{
    public int DataIndex;
    public int CurrtntInt_taskGoal;
    public bool isMax;
}
