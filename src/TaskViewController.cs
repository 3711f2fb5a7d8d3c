/*
 * Builds the list of daily task rows, one per key in GameAlgorithm.TaskCellDataStringKey, and
 * rebuilds it when "TaskViewUpScrollItem" is dispatched after a claim. Claimable tasks move to the
 * front, while the rest keep key order behind them.
 */
using CommonWorkFlow;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TaskViewController : BaseController<TaskCellData>
{

    /// <summary>
    /// A reused buffer: ReloadCellData clears and refills it, and the same list is passed to
    /// CellData and to SetCellDataNotCreate.
    /// </summary>
    List<TaskCellData> tempdata = new List<TaskCellData>();
    protected override void Start()
    {
        base.Start();

        ReloadCellData();
        CellData = tempdata;
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("TaskViewUpScrollItem", upScrollItem);

        CommonFlowEventMonitor._ins.AddDBKeyEventListener("TaskViewControllerMoveToTop", TaskViewControllerMoveToTop);
    }

    void TaskViewControllerMoveToTop(string keyName, CEventObj CEventObj)
    {
        ReductionContentRectTransform();
    }

    void upScrollItem(string keyName, CEventObj CEventObj)
    {
        ReloadCellData();
        SetCellDataNotCreate(tempdata);
    }
    void ReloadCellData()
    {
        tempdata.Clear();
        //TaskType 需要用到的数据
        for (int i = 0; i < GameAlgorithm.TaskCellDataStringKey.Count; i++)
        {
            string tempKey = GameAlgorithm.TaskCellDataStringKey[i];
            TaskPlayerDataIndex tempPlayerData = GameAlgorithm.TaskPlayerDataIndex[tempKey];
            //数值比较
            int tempInt_taskGoal= tempPlayerData.CurrtntInt_taskGoal;

            //-------安全提出来的代码块,为了应对出现的任务最大时；
            int targeInt_taskGoal=0;
            List<TaskCellData> tempLsit = GameAlgorithm.WorldTaskCellDataDir[tempKey];
            int countIndex = tempPlayerData.DataIndex;

            // The goal index is clamped to the last tier, so with 3 tiers and DataIndex 3 the goal
            // of tier 2 is used and a maxed type does not index past the list.
            if (tempLsit.Count - 1 < countIndex)
            {

                targeInt_taskGoal = tempLsit[tempLsit.Count - 1].int_taskGoal;
            }
            else
            {
                targeInt_taskGoal = tempLsit[countIndex].int_taskGoal;
            }
            //--------------结束



            if (tempInt_taskGoal >= targeInt_taskGoal&& !tempPlayerData.isMax)//已完成
            {
                // Inserting at 0 puts claimable tasks first, and among them a later key comes
                // earlier, so claimable keys A then B show as B, A.
                tempdata.Insert(0, tempLsit[countIndex]);
            }
            else if (tempPlayerData.isMax)//最大了。
            {
                tempdata.Insert(tempdata.Count, tempLsit[tempLsit.Count - 1]);
            }
            else//还没完成
            {

                tempdata.Insert(tempdata.Count, tempLsit[countIndex]);

            }
        }
       
    }
}
