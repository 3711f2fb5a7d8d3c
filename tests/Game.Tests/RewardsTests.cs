using System;
using DalmeRex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The rewards and buffs (issue 11): the level-up reward, the offline earnings' payouts, the double
// boost, the random buff, the parachute and the capacity warning, from the host's Main scene.
public class RewardsTests : IDisposable
{
    readonly GameSession session = GameSession.Start();

    public void Dispose()
    {
        session.Dispose();
    }

    static PointerEventData Tap()
    {
        return new PointerEventData(EventSystem.current);
    }

    static int Task(ETaskType type)
    {
        return GameAlgorithm.TaskPlayerDataIndex[type.ToString()].CurrtntInt_taskGoal;
    }

    // A player past the tutorial, whose save holds what edit writes, starts the game again.
    void StartPastTheTutorial(Action<UserData> edit)
    {
        session.Restart(() =>
        {
            UserData save = GameController.GainUserData();
            save.guide = (int)GuideType.FlowGuideComplete;
            save.guideStep = 4;
            edit(save);
            FileUtility.Save(save, "userData");
        });
    }

    [Fact]
    public void FullExperienceOpensTheLevelUpRewardWhoseTripleButtonPaysAndRaisesTheLevel()
    {
        Experience experience = Object.FindObjectOfType<Experience>();
        LevelUpPanel panel = ADS.Instance.levelupPanel;
        Player.RunSeconds(1.1f);
        Assert.False(experience.btn_levelup.interactable);

        // what level 1 needs, as the batteries past the belt's end send it
        Observer.Send(null, UniEventType.OnUpdateExperience, new BigInteger(100));
        Assert.True(experience.btn_levelup.interactable);
        experience.btn_levelup.OnPointerClick(Tap());
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("$50", panel.txt_money_x1.text);
        Assert.Equal("$150", panel.txt_money_x2.text);

        panel.btn_x2.OnPointerClick(Tap());
        Player.RunSeconds(0.5f);

        Assert.Equal(new BigInteger(150), GameController.GetMoney());
        Assert.Equal(1, GameController.GetLevel());
        Assert.Equal(new BigInteger(0), GameController.GetCurrentExp());
        Assert.Equal(1, Task(ETaskType.levelupNum));
        Assert.False(panel.gameObject.activeSelf);
        Assert.False(experience.btn_levelup.interactable);
        Assert.EndsWith(" 2", experience.txt_level.text);
        Assert.Equal(0, Config.windowsCount);
        Assert.Equal(0, Player.ErrorCount);
    }

    // The experience a level needs, sent as the batteries send it, then the bar's button and one of
    // the panel's buttons.
    static void LevelUp(Button button)
    {
        Observer.Send(null, UniEventType.OnUpdateExperience, GameController.GetCurrentLevelupNeed());
        Object.FindObjectOfType<Experience>().btn_levelup.OnPointerClick(Tap());
        button.OnPointerClick(Tap());
        Player.RunSeconds(0.5f);
    }

    [Fact]
    public void PlainLevelUpShowsTheInterstitialFromLevelNineButNotAgainWithinItsCooldown()
    {
        LevelUpPanel panel = ADS.Instance.levelupPanel;
        GameController.GainUserData().level = 7;
        Player.RunSeconds(1.1f);
        int ads = Task(ETaskType.ADsNum);

        LevelUp(panel.btn_Close);
        Assert.Equal(8, GameController.GetLevel());
        Assert.Equal(ads + 1, Task(ETaskType.ADsNum));

        GameController.GainUserData().level = 10;
        LevelUp(panel.btn_Close);
        Assert.Equal(11, GameController.GetLevel());
        Assert.Equal(ads + 1, Task(ETaskType.ADsNum));
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void OfflineTripleButtonPaysTheCappedProfitTimesThreeWithTheLinesMultiplier()
    {
        // Five hours away, capped at the configured 2 hours plus the first admin tier's 1800 s; six
        // lines open, so line 6 is the first locked one and its multiplier is 1.5.
        StartPastTheTutorial(save =>
        {
            save.lastTime = TimeUtility.GetCurrentTimeStamp() - 5 * 3600;
            save.AdminPlayerIndex = 1;
            for (int i = 0; i < 6; i++) save.line_level[i] = 1;
        });
        OfflinePanel offline = ADS.Instance.offline;
        Player.RunSeconds(1.1f);

        // 150 minutes at 1.65% of what level 1 needs (100): 247, tripled 741
        Assert.True(offline.gameObject.activeSelf);
        Assert.Equal("$247", offline.txt_money.text);
        Assert.Equal("741", offline.tip_money_x2.text);
        BigInteger money = GameController.GetMoney();
        BigInteger exp = GameController.GetCurrentExp();
        offline.btn_double.OnPointerClick(Tap());
        Player.RunSeconds(0.5f);

        Assert.Equal(money + 1111, GameController.GetMoney());
        Assert.Equal(exp + 1111, GameController.GetCurrentExp());
        Assert.False(offline.gameObject.activeSelf);
        Assert.Equal(0, Config.windowsCount);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void DoubleBoostButtonDoublesTheBatteriesPayoutAndCountsDown()
    {
        // level 2 (the button shows from the configured level 1), one battery's worth in stock
        StartPastTheTutorial(save =>
        {
            save.level = 1;
            save.STORAGESTOCK = new BigInteger(100);
        });
        GameDoubleBuff boost = Object.FindObjectOfType<GameDoubleBuff>();
        Player.RunSeconds(1.1f);
        Assert.True(boost.btn.activeSelf);

        boost.btn.GetComponent<Button>().OnPointerClick(Tap());
        Assert.False(boost.btn.activeSelf);
        Assert.Equal(432000, GameController.GetDoubleBuffDuration());
        Assert.Equal(1, GameController.GetDoubleBuffCount());
        Player.Step(150);
        Assert.Equal(431997, GameController.GetDoubleBuffDuration());
        Assert.Equal("$ x2\r\n119:59:57", boost.txt_timeShow.text);

        // the first battery (100) pays its experience doubled
        GameSession.RunUntil(() => GameController.GetCurrentExp() > 0, 30f);
        Assert.Equal(new BigInteger(200), GameController.GetCurrentExp());
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TimeAwayCountsDoubleWhileTheBoostLastsAndSpendsIt()
    {
        // an hour away with half an hour of boost left: 90 minutes of earnings, and the boost ends
        StartPastTheTutorial(save =>
        {
            save.lastTime = TimeUtility.GetCurrentTimeStamp() - 3600;
            save.doubleDuration = 1800;
            save.doubleCount = 1;
        });

        Assert.Equal("$148", ADS.Instance.offline.txt_money.text);
        Assert.False(GameController.DoubleBuffOn());
        Assert.Equal(0, GameController.GetDoubleBuffCount());
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void RandomBuffOfferTakenRaisesTheSpeedForThreeMinutesThenRestoresIt()
    {
        RandomBuff buff = Object.FindObjectOfType<RandomBuff>();
        RandomBuffPanel panel = ADS.Instance.randombuff.randomBuffPanel;
        // the first offer comes after 90 s and is the speed buff
        Player.Step(89 * 50);
        Assert.False(buff.buff.activeSelf);
        Player.Step(2 * 50);
        Assert.True(buff.buff.activeSelf);

        buff.buff.GetComponent<Button>().OnPointerClick(Tap());
        Assert.True(panel.gameObject.activeSelf);
        panel.btn.OnPointerClick(Tap());
        Assert.Equal(3f, Time.timeScale);
        Assert.True(RandomBuff.RandomBuffSpeedOn);
        Assert.Equal("03:00", buff.txt_timer.text);
        Assert.Equal(1, GameController.GetRandomBuffCount());
        Player.Step(50);
        Assert.Equal("02:59", buff.txt_timer.text);
        Assert.False(panel.gameObject.activeSelf);

        Player.Step(179 * 50);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(RandomBuff.Runing);
        Assert.False(buff.timerPanel.activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }

    static ProductLine Line(int index)
    {
        return Array.Find(Object.FindObjectsOfType<ProductLine>(), l => l.index == index);
    }

    // the player raises line 0 by one level through its upgrade panel's x1 button
    static void UpgradeLine0()
    {
        Line(0).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
        ProductLineUpgradeButton x1 = ADS.Instance.lineUpgradePanel.btn_levelup.GetComponent<ProductLineUpgradeButton>();
        x1.OnPointerDown(Tap());
        x1.OnPointerUp(Tap());
    }

    [Fact]
    public void ExploreCapacity()
    {
        StartPastTheTutorial(save =>
        {
            save.level = 3;
            save.line_level[0] = 14;
            save.MONEY = new BigInteger(1000000);
        });
        Transform canvas = Object.FindObjectOfType<Canvas_Main_Ctrl>().transform;
        GameObject warning = canvas.Find("Topbar_BG/CapacityWarningButton").gameObject;
        Storage storage = Object.FindObjectOfType<Storage>();
        System.Console.WriteLine("warning " + warning.activeSelf + " stock " + GameController.GetStorageStock());
        UpgradeLine0();
        System.Console.WriteLine("line " + GameController.GetProductLineLevel(0) + " warning " + warning.activeSelf + " c " + GameAlgorithm.BatteryConsume() + " o " + GameAlgorithm.HamsterOutPutSpeed());
        warning.GetComponent<Button>().OnPointerClick(Tap());
        UICapacityWarningPanel panel = ADS.Instance.uICapacityWarningPanel;
        Player.RunSeconds(0.5f);
        Button ad = panel.transform.Find("PanelInfoBuffBtn/BuffAdsBtn").GetComponent<Button>();
        System.Console.WriteLine("panel " + panel.gameObject.activeSelf + " ad " + ad.interactable);
        ad.OnPointerClick(Tap());
        for (int i = 0; i < 70; i++)
        {
            Player.Step(50);
            if (i % 5 == 0) System.Console.WriteLine(i + " stock " + GameController.GetStorageStock() + " money " + GameController.GetMoney() + " exp " + GameController.GetCurrentExp() + " bar " + canvas.Find("Topbar_BG/BuffDuration").gameObject.activeSelf + " " + canvas.Find("Topbar_BG/BuffDuration/Text").GetComponent<Text>().text + " txt " + storage.txt_stock.text + " cd " + GameAlgorithm.CapacityBuffCdTime + " warning " + warning.activeSelf);
        }
        Assert.Equal(0, Player.ErrorCount);
    }
}
