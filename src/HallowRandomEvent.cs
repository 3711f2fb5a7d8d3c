/*
 * Spawns Halloween flying items on a repeating schedule. Start subscribes to the
 * "OpenHallowItemFly" key event, and when it fires with the flag set, the first loop runs after
 * StartShowTime. Each loop reschedules itself after IntervalTime and then spawns one item.
 * DesideFlyType cancels the loop once no type is under its daily limit or LastDay reaches
 * ArgumentsLastDay.
 */
using UnityEngine;
using System;
using CommonWorkFlow;
using System.Collections.Generic;

[Singleton]
public class HallowRandomEvent : MonoBehaviour
{
    public bool isOpenHallowRandomEvent;
    private GameController _gameController;

    public HallowFlyItem flyItemPrefabs;
    public Transform CanvasUITr;
    public HallowFlyItem _currentFlyItem;
    private void Start()
    {
        _gameController = GameController._instance;

        CommonFlowEventMonitor._ins.AddDBKeyEventListener("OpenHallowItemFly", OpenHallowItemFly);
    }

    /// <summary>
    /// 监听打开随机事件
    /// </summary>
    /// <param name="keyName"></param>
    /// <param name="CEventObj"></param>
    private void OpenHallowItemFly(string keyName, CEventObj CEventObj)
    {
        if (isOpenHallowRandomEvent)
            _gameController.mLogicScheduler.Schedule(() => { LoopChestRandomEventBeginTime(); }, GameAlgorithm.HallowArguments.StartShowTime, string.Empty);
    }
    
    /// <summary>
    /// 循环添加每隔N-N分钟出现一次的随机事件
    /// </summary>
    private void LoopChestRandomEventBeginTime()
    {
        float time = GameAlgorithm.HallowArguments.IntervalTime;
        // Reschedules under a fixed key before the draw, so DesideFlyType can cancel the loop by
        // name.
        GameController._instance.mLogicScheduler.Schedule(LoopChestRandomEventBeginTime, time, "LoopChestRandomEventBeginTime");
        DesideFlyType();
    }

    /// <summary>
    /// 决定生成的类型
    /// </summary>
    private void DesideFlyType()
    {
        List<int> _randomSourceList = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            // Example: with AppearAmount 3 and today's counts [3, 1, 0], only types 1 and 2 remain
            // eligible.
            if (GameAlgorithm.hallowData.TodayMonsterNum[i] < GameAlgorithm.HallowArguments.AppearAmount)
            {
                _randomSourceList.Add(i);
            }
        }
        var step = UnityEngine.Random.Range(0, 3);
        if (_randomSourceList.Count <= 0 || GameAlgorithm.hallowData.LastDay >= GameAlgorithm.HallowArguments.ArgumentsLastDay)
        {
            Debug.LogError("全部超出上限!!");
            GameController._instance.mLogicScheduler.UnSchedule("LoopChestRandomEventBeginTime");
            return;
        }
        // Picks uniformly among the eligible types.
        int _monsterType = _randomSourceList[UnityEngine.Random.Range(0, _randomSourceList.Count)];
        _currentFlyItem = Instantiate(flyItemPrefabs, CanvasUITr);
        // As first sibling it is drawn before the canvas's other children, so it appears behind
        // them.
        _currentFlyItem.transform.SetAsFirstSibling();
        _currentFlyItem.BeginMove(_monsterType);
    }
}
