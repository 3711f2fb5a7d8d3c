using System;
using DalmeRex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;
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

    [Fact]
    public void FullExperienceOpensTheLevelUpRewardWhoseTripleButtonPaysAndRaisesTheLevel()
    {
        Experience experience = Object.FindObjectOfType<Experience>();
        LevelUpPanel panel = ADS.Instance.levelupPanel;
        GameObject boost = Object.FindObjectOfType<GameDoubleBuff>().btn;
        Player.RunSeconds(1.1f);
        Assert.False(experience.btn_levelup.interactable);
        Assert.False(boost.activeSelf);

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
        // the double boost is offered from the configured level (1)
        Player.RunSeconds(1f);
        Assert.True(boost.activeSelf);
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
    public void TheNotesFlyingToTheTopBarFinishTheirFlightOnlyWhenTheLastLands()
    {
        // the triple level-up reward sends the five notes off 0.1 s apart, each flies 0.3 s: at 0.6 s
        // the first have landed and the last is on its way
        PlayEffectAnimation notes = ADS.Instance._playEffectAnimation_Mutilple;
        Transform last = notes.transform.GetChild(4);
        LevelUp(ADS.Instance.levelupPanel.btn_x2);
        Player.RunSeconds(0.1f);
        Assert.NotEqual(new Vector3(5000f, 5000f, 0f), last.position);
        Assert.True(notes.isPlaying);
        Player.RunSeconds(0.4f);
        Assert.Equal(new Vector3(5000f, 5000f, 0f), last.position);
        Assert.False(notes.isPlaying);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void PlainLevelUpShowsTheInterstitialFromLevelNineButNotAgainWithinItsCooldown()
    {
        // a player at level 8: the plain button's level-up to 9 shows it (above 8, divisible by 3),
        // the one to 12 comes within the 90 s after it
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
        session.RestartPastTheTutorial(save =>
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
        session.RestartPastTheTutorial(save =>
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
        session.RestartPastTheTutorial(save =>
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

    // the player raises line 0 by one level through its upgrade panel's x1 button and closes it
    static void UpgradeLine0()
    {
        Press(OpenUpgrade(0).btn_levelup);
        ADS.Instance.lineUpgradePanel.closeButton.OnPointerClick(Tap());
    }

    static GameObject CapacityWarningButton()
    {
        return Object.FindObjectOfType<Canvas_Main_Ctrl>().transform.Find("Topbar_BG/CapacityWarningButton").gameObject;
    }

    // the warning's button, then the panel's video button once the panel has checked for a video
    static void TakeCapacityBuff()
    {
        CapacityWarningButton().GetComponent<Button>().OnPointerClick(Tap());
        UICapacityWarningPanel panel = ADS.Instance.uICapacityWarningPanel;
        Assert.True(panel.gameObject.activeSelf);
        Player.RunSeconds(0.5f);
        panel.transform.Find("PanelInfoBuffBtn/BuffAdsBtn").GetComponent<Button>().OnPointerClick(Tap());
        Assert.False(panel.gameObject.activeSelf);
        Assert.False(CapacityWarningButton().activeSelf);
    }

    static BaseBuff Buff(BaseBuffType type)
    {
        return GameAlgorithm.BaseBuffDic[type.ToString()];
    }

    [Fact]
    public void ShortageWarningShowsAtTheLevelUpToThreeAndGivesAMinuteOfBatteriesThatDoNotUseTheStockAndSurvivesARestart()
    {
        // line 0 at level 19 puts out 70 against the storage's 90: a ratio of 1.29
        session.RestartPastTheTutorial(save =>
        {
            save.level = 2;
            save.line_level[0] = 19;
        });
        Transform canvas = Object.FindObjectOfType<Canvas_Main_Ctrl>().transform;
        Storage storage = Object.FindObjectOfType<Storage>();
        Text storageBuffLabel = storage.transform.Find("RoundBG/Text_StockWithBuff").GetComponent<Text>();
        Player.RunSeconds(1.1f);
        Assert.False(CapacityWarningButton().activeSelf);

        // the check runs from level 3, and the level-up that reaches it runs it at once
        LevelUp(ADS.Instance.levelupPanel.btn_Close);
        Assert.Equal(3, GameController.GetLevel());
        Assert.True(CapacityWarningButton().activeSelf);
        TakeCapacityBuff();
        Assert.Equal(60f, Buff(BaseBuffType.LowCapacity).Duration);
        Assert.True(storageBuffLabel.gameObject.activeSelf);

        BigInteger stock = GameController.GetStorageStock();
        BigInteger exp = GameController.GetCurrentExp();
        for (int i = 0; i < 30 * 50; i++)
        {
            Player.Step();
            Assert.True(GameController.GetStorageStock() >= stock);
            stock = GameController.GetStorageStock();
        }
        Assert.True(GameController.GetCurrentExp() > exp);
        Assert.Equal("无限电量 : 00:30", canvas.Find("Topbar_BG/BuffDuration/Text").GetComponent<Text>().text);

        session.Restart();
        float left = Buff(BaseBuffType.LowCapacity).Duration;
        Assert.InRange(left, 28f, 30f);
        Assert.True(Object.FindObjectOfType<Storage>().transform.Find("RoundBG/Text_StockWithBuff").gameObject.activeSelf);
        Player.Step((int)(left + 1) * 50);

        // then the two-minute cooldown, and the warning again
        Assert.Equal(0f, Buff(BaseBuffType.LowCapacity).Duration);
        Assert.InRange(GameAlgorithm.CapacityBuffCdTime, 119, 120);
        Assert.False(Object.FindObjectOfType<Storage>().transform.Find("RoundBG/Text_StockWithBuff").gameObject.activeSelf);
        Assert.True(CapacityWarningButton().activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void SurplusWarningDoublesTheStoragePayoutForOneMinute()
    {
        session.RestartPastTheTutorial(save =>
        {
            save.level = 3;
            save.line_level[0] = 25;
            save.MONEY = new BigInteger(100000000);
        });
        // line 0 at level 26 puts out 112 against the storage's 90: a ratio of 1.24
        UpgradeLine0();
        Assert.True(CapacityWarningButton().activeSelf);
        TakeCapacityBuff();
        Assert.Equal(new BigInteger(200), GameAlgorithm.GetStorageLevelProfit(0));

        Player.Step(61 * 50);
        Assert.Equal(0f, Buff(BaseBuffType.OverCapacity).Duration);
        Assert.Equal(new BigInteger(100), GameAlgorithm.GetStorageLevelProfit(0));
        Assert.True(GameAlgorithm.CapacityBuffCdTime > 0);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void ParachuteOpensTheRewardPanelWhoseButtonsPayOnceAndTripleAndCountTheTask()
    {
        // nothing in the game sets this guide type; the parachutes come only with it
        GameController.SetGuideType(GuideType.UnKonw);
        RandomEventPanel panel = ADS.Instance.randomevent;

        // a fifth of what level 1 needs (100)
        GameSession.RunUntil(() => Object.FindObjectOfType<Parachute>() != null, 46f);
        Parachute parachute = Object.FindObjectOfType<Parachute>();
        Assert.Equal("$20", parachute.transform.Find("aircraft_01/umbrella/thing/res/Text").GetComponent<Text>().text);
        parachute.OnPointerClick(Tap());
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("$60", panel.txt_x2.text);
        Player.RunSeconds(1.1f);
        panel.btn_x2.OnPointerClick(Tap());
        Player.RunSeconds(0.5f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(new BigInteger(60), GameController.GetMoney());
        Assert.Equal(new BigInteger(60), GameController.GetCurrentExp());
        Assert.Equal(1, Task(ETaskType.ufoNum));

        GameSession.RunUntil(() => Object.FindObjectOfType<Parachute>() != null, 46f);
        Object.FindObjectOfType<Parachute>().OnPointerClick(Tap());
        panel.btn_close.OnPointerClick(Tap());
        Player.RunSeconds(0.5f);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(new BigInteger(80), GameController.GetMoney());
        Assert.Equal(2, Task(ETaskType.ufoNum));
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void ValueBuffMultipliesTheBatteriesPayout()
    {
        session.RestartPastTheTutorial(save =>
        {
            save.randomBuffCount = 1;
            save.STORAGESTOCK = new BigInteger(100);
        });
        RandomBuff buff = Object.FindObjectOfType<RandomBuff>();
        Player.RunSeconds(1.1f);
        // the offer as the game's test type 0 makes it: the value buff
        buff.ShowBuffButton(0);
        buff.buff.GetComponent<Button>().OnPointerClick(Tap());
        buff.randomBuffPanel.btn.OnPointerClick(Tap());
        Assert.True(RandomBuff.RandomBuffValueOn);
        Assert.Equal(1f, Time.timeScale);

        // the first battery (100) pays five times its experience
        GameSession.RunUntil(() => GameController.GetCurrentExp() > 0, 30f);
        Assert.Equal(new BigInteger(500), GameController.GetCurrentExp());
        Assert.Equal(0, Player.ErrorCount);
    }
}
