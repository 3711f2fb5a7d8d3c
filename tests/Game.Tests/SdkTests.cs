using System;
using System.IO;
using System.Threading;
using TimeServer;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The store (Purchaser over the billing stand-in) and the web time (WebRequestMonitor against the
// local time servers of src/Resources/WebTimeAddress.txt: 127.0.0.1:47380, then :47381).
public class SdkTests : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "sdk-" + Guid.NewGuid().ToString("N"));

    public SdkTests()
    {
        Player.Reset();
        Player.DataPath = dataPath;
        BillingService.Clear();
        Config.webTicks = 0;
        Config.webTimeStr = string.Empty;
    }

    public void Dispose()
    {
        Player.Reset();
        Directory.Delete(dataPath, true);
    }

    // Frames go on while the HTTP request runs on its own.
    static void RunUntil(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        while (!done() && DateTime.UtcNow < end)
        {
            Player.Step();
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    [Fact]
    public void NoAdsPurchaseAnswersUnpaidAndRestoreFindsNothing()
    {
        Purchaser purchaser = new GameObject("GameController").AddComponent<Purchaser>();
        Player.Step();

        int state = -1;
        purchaser.DoIapPurchase(0, s => state = s);
        bool restored = false;
        purchaser.RestorePurchases(() => restored = true);

        Assert.Equal(0, state);
        Assert.False(restored);
    }

    [Fact]
    public void WebTimeComesFromTheNextServerWhenOneIsDeadAndIsBeijingTime()
    {
        WebTimeServer server = WebTimeServer.Start(47381, () => new DateTime(2024, 1, 5, 20, 0, 0, DateTimeKind.Utc));
        try
        {
            WebRequestMonitor monitor = new GameObject("ADS").AddComponent<WebRequestMonitor>();
            string time = null;
            monitor.GetBeiJingUniversalTime(() => { }, s => time = s, () => { });
            RunUntil(() => time != null);

            Assert.Equal(1, monitor.takeTurnsAddress);
            // 20:00 UTC is already the next day in Beijing, and that day is what the daily panels read.
            Assert.Equal("2024/01/06", new DateTime(Config.webTicks * 10000000).ToString("yyyy/MM/dd"));
            Assert.Equal(new DateTime(2024, 1, 6, 4, 0, 0), new DateTime(Config.webTicks * 10000000));
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void WebTimeFailsOnceNoServerAnswers()
    {
        WebRequestMonitor monitor = new GameObject("ADS").AddComponent<WebRequestMonitor>();
        int failed = 0, done = 0;
        bool succeeded = false;
        monitor.GetBeiJingUniversalTime(() => failed++, s => succeeded = true, () => done++);
        RunUntil(() => done > 0);

        Assert.Equal(1, failed);
        Assert.False(succeeded);
        Assert.Equal(0, Config.webTicks);
    }
}
