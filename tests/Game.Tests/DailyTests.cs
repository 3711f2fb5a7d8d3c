using System;
using TimeServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;
using Object = UnityEngine.Object;

// The server day (issue 12): the web time from the time server stand-in, the diamond envelopes, the
// lucky wheel, the not-enough-diamonds tip, the daily sign-in and the daily tasks, played from the
// canvas's buttons; time away moves the server's clock while the game has no focus.
public class DailyTests : IDisposable
{
    // the web time server's clock: 10:00 in Beijing (UTC+8) on 2025/03/01
    DateTime clock = new DateTime(2025, 3, 1, 2, 0, 0, DateTimeKind.Utc);
    readonly GameSession session;

    public DailyTests()
    {
        session = GameSession.Start(() => clock);
        WaitWebTime();
    }

    public void Dispose()
    {
        session.Dispose();
    }

    // Frames go on while the game's request to the time server runs off the main thread.
    static void WaitWebTime()
    {
        RunUntilAnswered(() => Config.webTicks > 0);
    }

    // The player leaves the game and comes back later: it asks the time server again.
    void Away(TimeSpan time)
    {
        Player.Pause(true);
        clock += time;
        Player.Pause(false);
        WaitWebTime();
        Player.RunSeconds(1.1f);
    }

    // The next start finds a returning player: at level 1, the tutorial done.
    void ReturningPlayer()
    {
        session.Restart(() =>
        {
            UserData save = UserData.Initialize();
            save.level = 1;
            save.guide = (int)GuideType.FlowGuideComplete;
            FileUtility.Save(save, "userData");
        });
        WaitWebTime();
        Player.RunSeconds(0.5f);
    }

    static Transform Canvas
    {
        get { return Object.FindObjectOfType<Canvas_Main_Ctrl>().transform; }
    }

    static Transform Diamond
    {
        get { return ADS.Instance._uiDiamondPanel.transform; }
    }

    static Transform SignIn
    {
        get { return ADS.Instance._uISignIn_Task_AchievementPanel.transform; }
    }

    static Transform SignInView
    {
        get { return SignIn.Find("PanelInfo/Scroll View/Viewport/Content/SignInView"); }
    }

    static Button Button(Transform root, string path)
    {
        return root.Find(path).GetComponent<Button>();
    }

    static bool Shown(Transform root, string path)
    {
        return root.Find(path).gameObject.activeInHierarchy;
    }

    // a click the player can make: on a shown, interactable button
    static void Press(Transform root, string path)
    {
        Button button = Button(root, path);
        Assert.True(button.interactable && button.gameObject.activeInHierarchy, path + " cannot be pressed");
        button.onClick.Invoke();
    }

    static void Close(Transform panel, string path)
    {
        Press(panel, path);
        Player.RunSeconds(0.3f);
    }

    [Fact]
    public void TheServerDayUnlocksTheDailyPanelsAndWithoutTheTimeServerNothingPays()
    {
        // the day's first start opens the sign-in; the red points show what the day offers
        ReturningPlayer();
        Assert.StartsWith("2025-03-01 10:0", Config.webTimeStr);
        Assert.True(SignIn.gameObject.activeSelf);
        Assert.False(Shown(SignIn, "RequestWebView"));
        Close(SignIn, "PanelInfo/CloseButton");
        GameObject diamondRedPoint = Canvas.Find("LeftFunctionEntrance/DiamondEnvelopes/RedPoint").gameObject;
        GameObject signInRedPoint = Canvas.Find("LeftFunctionEntrance/SignIn_Task_Achievement/RedPoint").gameObject;
        Assert.True(diamondRedPoint.activeSelf && signInRedPoint.activeSelf);
        // an envelope taken (its cooldown on) leaves the wheel as what the diamond panel offers first
        Press(Canvas, "LeftFunctionEntrance/DiamondEnvelopes");
        Assert.False(Shown(Diamond, "RequestWebView"));
        Press(Diamond, "PanelInfoL/AdsButton");
        Close(Diamond, "Panel/CloseButton");

        // the time server stops; the game asks it again when the player comes back
        session.TimeServer.Stop();
        Player.Pause(true);
        Player.Pause(false);
        RunUntilAnswered(() => ADS.Instance._webRequestMonitor.takeTurnsAddress >= 2);
        Assert.Equal(0, Config.webTicks);
        Assert.False(diamondRedPoint.activeSelf || signInRedPoint.activeSelf);
        int diamonds = GameController.GetDiamond();

        // the envelopes and the wheel stay under the web check, whose button closes the panel
        Press(Canvas, "LeftFunctionEntrance/DiamondEnvelopes");
        Assert.True(Shown(Diamond, "PanelInfoL") && Shown(Diamond, "RequestWebView/CheckWeb"));
        Press(Diamond, "Panel/ToggleInfo/DianondL");
        Assert.True(Shown(Diamond, "RequestWebView/CheckWeb"));
        Close(Diamond, "RequestWebView/CheckWeb/Button");
        Assert.Equal(new Vector3(5000f, 5000f, 0f), Diamond.localPosition);

        // the sign-in shows the web check and its claims pay nothing
        Press(Canvas, "LeftFunctionEntrance/SignIn_Task_Achievement");
        Assert.True(Shown(SignIn, "RequestWebView/CheckWeb"));
        Player.RunSeconds(2.1f);
        Button(SignInView, "Button_Single").onClick.Invoke();
        Button(SignInView, "Button_Double").onClick.Invoke();
        Button(SignInView, "ItemList/Day0").onClick.Invoke();
        Assert.Equal(diamonds, GameController.GetDiamond());
        Assert.Equal(0, ADS.Instance._userData.signInIndex);
        Close(SignIn, "RequestWebView/CheckWeb/Button");
        Assert.False(SignIn.gameObject.activeSelf);

        // a time server again: the diamond panel opens on the wheel, uncovered
        WebTimeServer again = WebTimeServer.Start(Host.WebTimePort(), () => clock);
        try
        {
            Away(TimeSpan.FromSeconds(1));
            Press(Canvas, "LeftFunctionEntrance/DiamondEnvelopes");
            Assert.True(Shown(Diamond, "PanelInfoR"));
            Assert.False(Shown(Diamond, "RequestWebView"));
            Assert.True(Button(Diamond, "PanelInfoR/AdsButton").interactable);
        }
        finally
        {
            again.Stop();
        }
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void EnvelopesPayAWeightedDrawCoolDownAllowFiveADayAndRefillOnANewServerDay()
    {
        Press(Canvas, "LeftFunctionEntrance/DiamondEnvelopes");
        Text label = Diamond.Find("PanelInfoL/DecriptsText").GetComponent<Text>();
        Text time = Diamond.Find("PanelInfoL/AdsButton/TimeText").GetComponent<Text>();
        GameObject tabRedPoint = Diamond.Find("Panel/ToggleInfo/LuckyR/RedPoint").gameObject;
        for (int i = 0; i < 5; i++)
        {
            Player.RunSeconds(1.1f);
            Assert.True(tabRedPoint.activeSelf);
            int diamonds = GameController.GetDiamond();
            // the first draw, at 77 of the rows' 100 weight, is the second row's (5 to 10); then any of 1 to 20
            if (i == 0) UnityEngine.Random.InitState(2);
            Press(Diamond, "PanelInfoL/AdsButton");
            int paid = GameController.GetDiamond() - diamonds;
            Assert.InRange(paid, i == 0 ? 5 : 1, i == 0 ? 10 : 20);
            Assert.Equal("获得钻石:" + paid, label.text);
            Player.RunSeconds(1.1f);
            Assert.False(Button(Diamond, "PanelInfoL/AdsButton").interactable);
            Assert.False(tabRedPoint.activeSelf);
            if (i < 4)
            {
                // the five-minute cooldown counts down, and runs on while the player is away
                Assert.Equal(ADS.Instance.timeStr, time.text);
                Assert.StartsWith("0:4:5", time.text);
                Away(TimeSpan.FromMinutes(5.1));
                Assert.True(Button(Diamond, "PanelInfoL/AdsButton").interactable);
            }
        }

        // the day's five are used: the button waits for the server's midnight (13:39 from 10:20)
        Assert.Equal(0, ADS.Instance._userData.diamondGainCount);
        Assert.Equal(ADS.Instance.timeStr1, time.text);
        Assert.StartsWith("13:", time.text);
        int total = GameController.GetDiamond();
        Button(Diamond, "PanelInfoL/AdsButton").onClick.Invoke();
        Assert.Equal(total, GameController.GetDiamond());
        Assert.Equal(total.ToString(), Label(Canvas, "Topbar_BG/Diamond/Count"));

        // the next server day: five again, once the panel shows it
        Away(TimeSpan.FromDays(1));
        Press(Diamond, "Panel/ToggleInfo/LuckyR");
        Assert.Equal(5, ADS.Instance._userData.diamondGainCount);
        Assert.Equal("2025/03/02", ADS.Instance._userData.diamondTimeStr);
        Player.Step();
        Assert.True(Button(Diamond, "PanelInfoL/AdsButton").interactable);
        Player.RunSeconds(1.1f);
        Assert.True(tabRedPoint.activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TheWheelsFirstSpinIsFreeEachSpinUsesADailySpinAndPaysTheDrawnPrize()
    {
        Press(Canvas, "LeftFunctionEntrance/DiamondEnvelopes");
        Press(Diamond, "Panel/ToggleInfo/DianondL");
        Transform wheel = Diamond.Find("PanelInfoR");
        Text left = wheel.Find("lastTimeCount").GetComponent<Text>();
        Player.RunSeconds(1.1f);
        Assert.True(Shown(wheel, "AdsButton/ButtonState/freeText"));
        Assert.Equal("今日剩余次数5", left.text);

        // the free spin lands on the last slot, 20 diamonds, when the spin's clip ends
        int diamonds = GameController.GetDiamond();
        Press(wheel, "AdsButton");
        Assert.Equal("今日剩余次数4", left.text);
        Player.RunSeconds(3.7f);
        Press(wheel, "GetRewardObj/CloseButton");
        Assert.Equal(diamonds + 20, GameController.GetDiamond());

        // three minutes' cooldown before the next spin
        Player.RunSeconds(1.1f);
        Assert.False(Button(wheel, "AdsButton").interactable);
        Assert.True(Shown(wheel, "CdBg"));
        Assert.StartsWith("0:2:5", Label(wheel, "CdBg/TimeText"));
        Away(TimeSpan.FromMinutes(3.1));
        Assert.False(Shown(wheel, "AdsButton/ButtonState/freeText"));

        // a draw of 24 of the 100 weight tickets: the first slot, half of what level 1 needs (100), doubled by video
        UnityEngine.Random.InitState(1);
        Press(wheel, "AdsButton");
        Player.RunSeconds(3.7f);
        Assert.Equal("50", Label(wheel, "GetRewardObj/rewardTxt"));
        BigInteger money = GameController.GetMoney();
        Press(wheel, "GetRewardObj/AdsButton");
        Assert.Equal(money + 100, GameController.GetMoney());

        // the day's other three spins, then the wheel waits for the server's midnight
        for (int i = 0; i < 3; i++)
        {
            Away(TimeSpan.FromMinutes(3.1));
            Press(wheel, "AdsButton");
            Player.RunSeconds(3.7f);
            Press(wheel, "GetRewardObj/CloseButton");
        }
        Assert.Equal("今日剩余次数0", left.text);
        Player.RunSeconds(1.1f);
        Assert.False(Button(wheel, "AdsButton").interactable);
        Assert.Equal(ADS.Instance.turnableBeijingTimeStr, Label(wheel, "CdBg/TimeText"));
        Assert.StartsWith("13:", ADS.Instance.turnableBeijingTimeStr);

        Away(TimeSpan.FromDays(1));
        Press(Diamond, "Panel/ToggleInfo/LuckyR");
        Press(Diamond, "Panel/ToggleInfo/DianondL");
        Assert.Equal("今日剩余次数5", left.text);
        Player.RunSeconds(1.1f);
        Assert.True(Button(wheel, "AdsButton").interactable);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TheDiamondPanelCountsAsOneWindowOnEitherTabAndTheWheelsCardPaysOnce()
    {
        // an envelope drawn: its cooldown leaves the wheel the only tab to open on
        Press(Canvas, "LeftFunctionEntrance/DiamondEnvelopes");
        Player.RunSeconds(1.1f);
        Press(Diamond, "PanelInfoL/AdsButton");
        Close(Diamond, "Panel/CloseButton");
        Assert.Equal(0, Config.windowsCount);
        Press(Canvas, "LeftFunctionEntrance/DiamondEnvelopes");
        Transform wheel = Diamond.Find("PanelInfoR");
        Assert.True(wheel.gameObject.activeSelf);
        Assert.Equal(1, Config.windowsCount);

        // the free spin's 20 diamonds: the doubled claim, then taps on the card as it shrinks away
        Player.RunSeconds(1.1f);
        int diamonds = GameController.GetDiamond();
        Press(wheel, "AdsButton");
        Player.RunSeconds(3.7f);
        Button(wheel, "GetRewardObj/AdsButton").OnPointerClick(Tap());
        Button(wheel, "GetRewardObj/CloseButton").OnPointerClick(Tap());
        Button(wheel, "GetRewardObj/AdsButton").OnPointerClick(Tap());
        Player.RunSeconds(0.3f);
        Assert.Equal(diamonds + 40, GameController.GetDiamond());

        Press(Diamond, "Panel/ToggleInfo/LuckyR");
        Press(Diamond, "Panel/ToggleInfo/DianondL");
        Press(Diamond, "Panel/ToggleInfo/LuckyR");
        Assert.Equal(1, Config.windowsCount);
        Close(Diamond, "Panel/CloseButton");
        Assert.Equal(0, Config.windowsCount);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TheAddDiamondButtonsTipOpensTheEnvelopesAndTheSignIn()
    {
        UINoEnoughDiamondTipPanel tip = ADS.Instance._uiNoEnoughDiamondTipPanel;
        Press(Canvas, "Topbar_BG/Diamond/AddButton");
        Assert.True(tip.gameObject.activeSelf);
        Close(tip.transform, "PanelInfo/Entrance_DiamondEnvelopes/Button");
        Assert.False(tip.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, Diamond.localPosition);
        Assert.True(Shown(Diamond, "PanelInfoL/AdsButton"));
        Close(Diamond, "Panel/CloseButton");

        Press(Canvas, "Topbar_BG/Diamond/AddButton");
        Close(tip.transform, "PanelInfo/Entrance_SignIn/Button");
        Assert.False(tip.gameObject.activeSelf);
        Assert.True(SignIn.gameObject.activeSelf);
        Assert.True(Shown(SignInView, "Button_Double"));
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void SignInOpensOnTheDaysFirstStartPaysOnceADayAndCyclesSevenDays()
    {
        // the first start of the day at level 1 opens the sign-in by itself
        ReturningPlayer();
        Assert.True(SignIn.gameObject.activeSelf);
        GameObject redPoint = Canvas.Find("LeftFunctionEntrance/SignIn_Task_Achievement/RedPoint").gameObject;
        Player.RunSeconds(2.1f);
        int diamonds = GameController.GetDiamond();
        Press(SignInView, "Button_Single");
        Assert.Equal(diamonds + 5, GameController.GetDiamond());
        Assert.False(Shown(SignInView, "Button_Single") || Shown(SignInView, "Button_Double"));
        Assert.False(redPoint.activeSelf);
        // once a day: the next day's button pays nothing today
        Button(SignInView, "ItemList/Day1").onClick.Invoke();
        Assert.Equal(diamonds + 5, GameController.GetDiamond());
        Close(SignIn, "PanelInfo/CloseButton");
        Assert.False(redPoint.activeSelf);

        // day 2, x2 by video: 10 doubled
        Away(TimeSpan.FromDays(1));
        Assert.True(redPoint.activeSelf);
        Press(Canvas, "LeftFunctionEntrance/SignIn_Task_Achievement");
        Press(SignInView, "Button_Double");
        Assert.Equal(diamonds + 25, GameController.GetDiamond());
        Close(SignIn, "PanelInfo/CloseButton");

        // day 3 by the day's own button, and the single claim's label is no longer grey
        Away(TimeSpan.FromDays(1));
        Press(Canvas, "LeftFunctionEntrance/SignIn_Task_Achievement");
        Text single = SignInView.Find("Button_Single/Text").GetComponent<Text>();
        Assert.Same(single.defaultMaterial, single.material);
        Press(SignInView, "ItemList/Day2");
        Assert.Equal(diamonds + 40, GameController.GetDiamond());
        Assert.False(Shown(SignInView, "Button_Double"));
        Close(SignIn, "PanelInfo/CloseButton");

        // days 4 to 7 (20, 25, 30, 50), then the cycle starts again at day 1
        for (int day = 3; day < 7; day++)
        {
            Away(TimeSpan.FromDays(1));
            Press(Canvas, "LeftFunctionEntrance/SignIn_Task_Achievement");
            Player.RunSeconds(2.1f);
            Press(SignInView, "Button_Single");
            Close(SignIn, "PanelInfo/CloseButton");
        }
        Assert.Equal(diamonds + 165, GameController.GetDiamond());
        Assert.Equal(0, ADS.Instance._userData.signInIndex);
        Assert.Equal("2025/03/07", ADS.Instance._userData.signTimeStr);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TasksCountClaimStageByStageListClaimableFirstAndResetOnANewServerDay()
    {
        // the first sign-in of the day clears the tasks (after the start's banner counted an ad); the task tab shows them
        Player.RunSeconds(1.5f);
        Press(Canvas, "LeftFunctionEntrance/SignIn_Task_Achievement");
        Toggle tab = SignIn.Find("PanelInfo/ToggleInfo/TaskToggle").GetComponent<Toggle>();
        tab.OnPointerClick(Tap());
        ClickWheel wheel = Object.FindObjectOfType<ClickWheel>();
        for (int i = 0; i < 10; i++)
        {
            wheel.OnPointerClick(Tap());
        }
        // online time: one for every 60 frames
        Player.RunSeconds(73f);
        TaskViewCell[] cells = SignIn.GetComponentsInChildren<TaskViewCell>();
        Assert.Equal(7, cells.Length);
        Assert.Equal("点击加速10次 10/10", Row(cells[0]));
        Assert.Equal("在线60秒 60/60", Row(cells[1]));
        Assert.Equal("解锁1只仓鼠 0/1", Row(cells[2]));
        Assert.False(Button(cells[2].transform, "BG/Button").interactable);

        // a claim pays the stage and moves to the next; the list sorts again
        int diamonds = GameController.GetDiamond();
        Press(cells[0].transform, "BG/Button");
        Assert.Equal(diamonds + 5, GameController.GetDiamond());
        Assert.Equal("在线60秒 60/60", Row(cells[0]));
        Assert.Equal("点击加速50次 10/50", Row(cells[5]));

        // the last stage done, the row shows its end; a claimable row shown in that cell can be claimed again
        for (int i = 0; i < 90; i++)
        {
            wheel.OnPointerClick(Tap());
        }
        Player.RunSeconds(1.1f);
        Press(cells[0].transform, "BG/Button");
        Player.RunSeconds(1.1f);
        Press(cells[0].transform, "BG/Button");
        Assert.Equal(diamonds + 30, GameController.GetDiamond());
        Assert.True(Shown(cells[5].transform, "BG/MaxText"));
        Assert.False(Shown(cells[5].transform, "BG/Button"));
        cells[5].UpdateContent(GameAlgorithm.WorldTaskCellDataDir["onlineTime"][0]);
        Assert.True(Shown(cells[5].transform, "BG/Button") && !Shown(cells[5].transform, "BG/MaxText"));

        // the next server day, the sign-in clears them
        Close(SignIn, "PanelInfo/CloseButton");
        Away(TimeSpan.FromDays(1));
        Press(Canvas, "LeftFunctionEntrance/SignIn_Task_Achievement");
        tab.OnPointerClick(Tap());
        Assert.Equal("在线60秒 0/60", Row(cells[0]));
        Assert.Equal("点击加速10次 0/10", Row(cells[5]));
        Assert.Equal(0, Player.ErrorCount);
    }

    static string Row(TaskViewCell cell)
    {
        return Label(cell.transform, "BG/Text") + " " + Label(cell.transform, "BG/Slider/Text");
    }
}
