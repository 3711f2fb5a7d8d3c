/*
 * Tests two event mechanisms. The first fact registers listeners through both
 * CommonFlowEventMonitor's instance DB methods and the static CEventMonitor methods, dispatches
 * from each side, and checks the calls arrive in order. The second registers Listener objects with
 * Observer by event type and checks that a removal made inside a handler takes effect at once.
 */
using System;
using System.Collections.Generic;
using CommonWorkFlow;
using DalmeRex;
using Xunit;

public class EventBusTests
{
    class Listener : IObserver
    {
        public List<UniEventArgs> got = new List<UniEventArgs>();
        public Action onEvent;

        public void UniEventHandler(UniEventArgs arg)
        {
            got.Add(arg);
            if (onEvent != null) onEvent();
        }
    }

    [Fact]
    public void EventsCrossBetweenTheTwoApis()
    {
        CommonFlowEventMonitor monitor = new CommonFlowEventMonitor();
        List<string> got = new List<string>();
        monitor.AddDBEventListener("Test.Many", (k, o) => got.Add("db1:" + o.redPointType));
        monitor.AddDBEventListener("Test.Many", (k, o) => got.Add("db2:" + o.redPointType));
        // No "replaced" entry is expected, so the DB key listener added next on the same key
        // replaces this one.
        CEventMonitor<CEventObj>.AddKeyEventListener("Test.Key", (k, o) => got.Add("replaced"));
        monitor.AddDBKeyEventListener("Test.Key", (k, o) => got.Add("key:" + k));

        CEventMonitor<CEventObj>.DisPatchEvent("Test.Many", new CEventObj { redPointType = "x" });
        monitor.DispatchDBEvent("Test.Key");
        CommonFlowEventMonitor.DisPatchEvent("Test.Key", null);

        // The static instance is this monitor, so both dispatch routes reach the same listeners.
        Assert.Same(monitor, CommonFlowEventMonitor._ins);
        Assert.Equal(new[] { "db1:x", "db2:x", "key:Test.Key", "key:Test.Key" }, got);
    }

    [Fact]
    public void ObserverSendsByTypeAndHonoursRemovalDuringDispatch()
    {
        Listener a = new Listener();
        Listener b = new Listener();
        // a is added first, and its handler removes b during the OnDontLeaveGun dispatch, so b is
        // expected to get nothing, not even that event.
        a.onEvent = () => Observer.RemoveListener(b);
        Observer.AddListener(a, UniEventType.OnDontLeaveGun, UniEventType.OnStorageUpgrade);
        Observer.AddListener(b, UniEventType.OnDontLeaveGun);

        Observer.Send(null, UniEventType.OnDontLeaveGun, 5);
        Observer.Send(null, UniEventType.OnStorageUpgrade);
        // With a removed, this last send reaches no one, so a's count stays at 2.
        Observer.RemoveListener(a);
        Observer.Send(null, UniEventType.OnStorageUpgrade);

        Assert.Equal(2, a.got.Count);
        Assert.Equal(5, a.got[0].content);
        Assert.Equal(UniEventType.OnStorageUpgrade, a.got[1].eventType);
        Assert.Empty(b.got);
    }
}
