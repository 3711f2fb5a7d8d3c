using System;
using TimeServer;
using UnityEngine;
using Xunit;

// The native SDK bridge (SDKSupervisorDemo through AndroidSDKMsgHandler to the ad service stand-in),
// the licence check, the store (Purchaser over the billing stand-in) and the web time
// (WebRequestMonitor against the local time servers of src/Resources/WebTimeAddress.txt:
// 127.0.0.1:47380, then :47381).
public class SdkTests : IDisposable
{
    readonly GameSession session = GameSession.Bare();

    public SdkTests()
    {
        Config.webTicks = 0;
        Config.webTimeStr = string.Empty;
    }

    public void Dispose()
    {
        session.Dispose();
    }

    [Fact]
    public void SignatureCheckRefusesSoAnalyticsDoNotStart()
    {
        GameAnalyticsSDK.GameAnalytics.Recorded.Clear();
        Umeng.Analytics.Recorded.Clear();

        new GameObject("SDK").AddComponent<SDKSupervisorDemo>();

        Assert.Null(Player.LastException);
        // The SDK's params turn both analytics on, so only the refused check keeps them off.
        Assert.True(SDKSupervisorDemo._ins.IsVerifySign() && SDKSupervisorDemo._ins.IsUseUmeng() && SDKSupervisorDemo._ins.IsUseGameAnalytics());
        Assert.Contains("SetCustomDimension01(newPlayer)", GameAnalyticsSDK.GameAnalytics.Recorded);
        Assert.DoesNotContain(GameAnalyticsSDK.GameAnalytics.Recorded, c => c.StartsWith("Initialize"));
        Assert.Empty(Umeng.Analytics.Recorded);
    }

    [Fact]
    public void LoadedAdsReachTheGameAndAnInterstitialReturnsThroughItsCallback()
    {
        new GameObject("SDK").AddComponent<SDKSupervisorDemo>();
        new GameObject("GameController").AddComponent<GameController>();
        Player.Step();
        SDKSupervisorDemo sdk = SDKSupervisorDemo._ins;
        Assert.True(sdk.HasVideoADS && sdk.HasScreenADS && sdk.HasBanner);

        bool returned = false;
        sdk.ShowADS(1, 0, () => returned = true);
        Assert.True(sdk.ADSPlaying && !sdk.HasScreenADS);
        Player.Step();

        Assert.True(returned);
        Assert.False(sdk.ADSPlaying);
        Assert.True(sdk.HasScreenADS);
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
            GameSession.RunUntilAnswered(() => time != null);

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

}
