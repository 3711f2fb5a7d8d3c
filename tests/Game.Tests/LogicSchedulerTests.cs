/*
 * Tests LogicScheduler, driving it one frame at a time the way GameController.Update does, to
 * check keyed replacement and cancellation of scheduled callbacks. Each test resets Player first,
 * then schedules tasks and advances time through Run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LogicSchedulerTests
{
    // frames as GameController.Update runs them
    static void Run(LogicScheduler scheduler, float seconds)
    {
        // Runs seconds divided by Player.FrameTime frames, rounded; each frame steps the player
        // before the scheduler reads Time.frameCount.
        for (int i = 0; i < Mathf.RoundToInt(seconds / Player.FrameTime); i++)
        {
            Player.Step();
            scheduler.OnLoginLoop(Time.frameCount);
        }
    }

    [Fact]
    public void SameKeyReplacesThePendingTaskButEmptyKeysDoNot()
    {
        Player.Reset();
        LogicScheduler scheduler = new LogicScheduler();
        List<string> ran = new List<string>();
        scheduler.Schedule(() => ran.Add("first"), 1, "key");
        scheduler.Schedule(() => ran.Add("second"), 2, "key");
        scheduler.Schedule(() => ran.Add("a"), 1);
        scheduler.Schedule(() => ran.Add("b"), 1, string.Empty);

        // At 1.5 s the 1 s tasks have run, but "first" never runs: the second call under "key"
        // replaced it, and "second" is due at 2 s.
        Run(scheduler, 1.5f);
        Assert.Equal(new[] { "a", "b" }, ran);
        Run(scheduler, 1f);
        Assert.Equal(new[] { "a", "b", "second" }, ran);
    }

    [Fact]
    public void CallbackReArmsItselfUntilUnScheduled()
    {
        Player.Reset();
        LogicScheduler scheduler = new LogicScheduler();
        int ticks = 0;
        Action tick = null;
        tick = () => { ticks++; scheduler.Schedule(tick, 1, "tick"); };
        scheduler.Schedule(tick, 1, "tick");

        // Fires at 1, 2 and 3 s, each call re-arming under "tick".
        Run(scheduler, 3.5f);
        Assert.Equal(3, ticks);
        scheduler.UnSchedule("tick");
        Run(scheduler, 2f);
        Assert.Equal(3, ticks);
    }
}
