using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 逻辑定时器：runs each callback once, the given seconds (real time, not scaled by the speed buff)
/// after it was scheduled. A non-empty key names the task: scheduling that key again replaces the
/// pending one, and UnSchedule cancels it. GameController ticks it every frame.
/// </summary>
public class LogicScheduler
{
    class ScheduleTask
    {
        public Action callback;
        public float dueTime;
        public string key;
    }

    private List<ScheduleTask> tasks = new List<ScheduleTask>();

    public void Schedule(Action callback, float delaySec, string key = "")
    {
        UnSchedule(key);
        ScheduleTask task = new ScheduleTask();
        task.callback = callback;
        task.dueTime = Time.realtimeSinceStartup + delaySec;
        task.key = key;
        tasks.Add(task);
    }

    public void UnSchedule(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return;
        }
        tasks.RemoveAll(t => t.key == key);
    }

    public void OnLoginLoop(int frameIdx)
    {
        float now = Time.realtimeSinceStartup;
        List<ScheduleTask> due = tasks.FindAll(t => t.dueTime <= now);
        for (int i = 0; i < due.Count; i++)
        {
            // A callback may cancel or replace a task that is also due this frame, or schedule itself again.
            if (tasks.Remove(due[i]))
            {
                due[i].callback();
            }
        }
    }
}
