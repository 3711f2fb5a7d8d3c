using System;
using UnityEngine;
using Xunit;
using static GameSession;
using Object = UnityEngine.Object;

// The start (issue 8): a new player's boot through the host's scenes, the save on quit and what the
// next start restores, and the offline earnings that OfflinePanel pays after time away.
public class StartTests : IDisposable
{
    readonly GameSession session = GameSession.Start();

    public void Dispose()
    {
        session.Dispose();
    }

    [Fact]
    public void NewPlayerStartsWithoutAnExceptionAndTheFirstLineRuns()
    {
        // Out of order (ADS or the canvas before GameController, the canvas Start before
        // SDKSupervisorDemo._ins) they throw, and every exception is counted.
        GameSession.RunUntil(() => Singleton.GetInstance<Guide>().finger.activeSelf, 30f);

        Assert.Equal(0, Player.ErrorCount);
        Assert.Same(GameController.GainUserData(), ADS.Instance._userData);
        Assert.True(Line(0).line_on);
        Assert.False(Line(1).line_on);
        Assert.Equal("NO.01", Line(0).txt_no.text);
        Assert.Equal("money 0 | 等级 1 | diamonds 0", Host.Labels());
    }

    [Fact]
    public void QuitSavesAndTheNextStartRestoresMoneyLevelLineLevelsAndWheels()
    {
        session.PlayGuide();
        // a second wheel (200), a line level (26) and the first player level (100 experience)
        GameSession.RunUntil(() => GameController.GetMoney() >= 226, 180f);
        Line(0).transform.Find("ProductItem_1/UnlockWheelButton").GetComponent<UnlockWheelButton>().OnPointerClick(Tap());
        Press(OpenUpgrade(0).btn_levelup);
        Object.FindObjectOfType<Experience>().btn_levelup.OnPointerClick(Tap());
        ADS.Instance.levelupPanel.btn_Close.OnPointerClick(Tap());
        BigInteger money = GameController.GetMoney();

        session.Restart();

        Assert.Equal(money, GameController.GetMoney());
        Assert.Equal(1, GameController.GetLevel());
        Assert.Equal(2, GameController.GetProductLineLevel(0));
        Assert.Equal(2, GameController.GetProductLineWheelCount(0));
        Player.RunSeconds(0.5f);
        Assert.Equal(WheelState.unlock, Line(0).transform.Find("ProductItem_1").GetComponent<ProductItem>().State);
        Assert.Equal("money " + money.ToUnitDecimal(1) + " | 等级 2 | diamonds 0", Host.Labels());
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void AnHourAwayPaysTheOfflineEarningsThroughOfflinePanel()
    {
        // the save waits for the tutorial
        session.PlayGuide();
        BigInteger money = GameController.GetMoney();

        // The game measures time away from the save's lastTime to the machine's clock
        // (TimeUtility), so an hour away is a save an hour older.
        session.Restart(() =>
        {
            UserData save = FileUtility.Load<UserData>("userData");
            save.lastTime -= 3600;
            FileUtility.Save(save, "userData");
        });

        // 60 minutes at 1.65% of what level 1 needs (100): 99
        OfflinePanel offline = ADS.Instance.offline;
        Assert.True(offline.gameObject.activeSelf);
        Assert.Equal("$99", offline.txt_money.text);
        offline.btn_Close.OnPointerClick(Tap());
        Assert.Equal(money + 99, GameController.GetMoney());
        Player.RunSeconds(0.5f);
        Assert.False(offline.gameObject.activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }
}
