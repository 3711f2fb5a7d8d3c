using System;
using NativeSdk;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;
using Object = UnityEngine.Object;

// Product lines (issue 10): upgrading one and five levels, buying wheels or opening them by level,
// unlocking a line by paying or by ad views, resetting a maxed line, the storage upgrade, and the
// buttons refusing when the money is short. Costs come from the tables in src/Resources/Config/0:
// a line level L costs L*L + 5L + 20 times the line's rate, wheel n costs 100 * 2^n.
public class LinesTests : IDisposable
{
    GameSession session;

    void Begin(int configIndex = 0)
    {
        Scenes.ConfigIndex = configIndex;
        session = GameSession.Start();
        session.PlayGuide();
    }

    public void Dispose()
    {
        session.Dispose();
        Scenes.ConfigIndex = 0;
    }

    static void SetMoney(long money)
    {
        GameController.GainUserData().MONEY = new BigInteger(money);
    }

    // the player drags the lines up until the given one is at the top; its button reads the state
    // on the next money update (once a second)
    static void ScrollToLine(int line)
    {
        ScrollTo(line * Scenes.LineHeight);
        Player.RunSeconds(1.1f);
    }

    static void BuyWheel(int line, int wheel)
    {
        Line(line).transform.Find("ProductItem_" + wheel + "/UnlockWheelButton").GetComponent<UnlockWheelButton>().OnPointerClick(Tap());
    }

    [Fact]
    public void AnUpgradeChargesThePriceItsLabelShowsAndIsSavedWithTheLineOutOfView()
    {
        Begin();
        SetMoney(21 + 30);
        Config.moreAccount = 20;                   // the hamster book's discount, 20%
        ProductLineUpgrade panel = OpenUpgrade(0);

        // level 1: 26 less 20% (the label showed the undiscounted 26); level 2: 34 less 20%, which
        // the 30 left pays, and the button is lit for it
        Assert.Equal("$21", panel.cost.text);
        Press(panel.btn_levelup);
        Assert.Equal(2, GameController.GetProductLineLevel(0));
        Assert.Equal(new BigInteger(30), GameController.GetMoney());
        Assert.Equal("$28", panel.cost.text);
        Assert.True(panel.btn_levelup.interactable);

        // five levels, 2 to 6 (290), with the Halloween discount of 50% in place of the book's;
        // what is left pays exactly the next five, 7 to 11 (740 less 50%), as their label shows,
        // and their button is lit
        GameAlgorithm.hallowData.HallowMoreDiscount = 50;
        SetMoney(145 + 370);
        Press(panel.btn_levelUpWithFive);
        Assert.Equal(7, GameController.GetProductLineLevel(0));
        Assert.Equal(new BigInteger(370), GameController.GetMoney());
        Assert.Equal("$370", panel.costWithFive.text);
        Assert.True(panel.btn_levelUpWithFive.interactable);

        // scrolled away, the line still saves its level; a press held 0.3 s buys one level, held
        // longer the button repeats from 0.5 s every 0.1 s
        ScrollToLine(5);
        Assert.False(Line(0)._inView);
        ProductLineUpgradeButton hold = panel.btn_levelup.GetComponent<ProductLineUpgradeButton>();
        hold.OnPointerDown(Tap());
        Player.RunSeconds(0.3f);
        hold.OnPointerUp(Tap());
        Assert.Equal(8, GameController.GetProductLineLevel(0));
        hold.OnPointerDown(Tap());
        Player.RunSeconds(0.65f);
        hold.OnPointerUp(Tap());
        Assert.Equal(10, GameController.GetProductLineLevel(0));
        Assert.Equal("Hammylv.10", Line(0).txt_intro.text);
        Assert.Equal(GameAlgorithm.GetProductLineDPS(10, 0, 1).ToUnitDecimal() + "/s", Line(0).txt_dps.text);
        Assert.Equal("等级 10/50", panel.txt_level.text);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void WheelsAreBoughtInOrderAndAMaxedLineWithTenWheelsResetsForTwoPercentOnEveryPayout()
    {
        Begin();
        SetMoney(1000000000);
        for (int w = 1; w < 10; w++)
        {
            BuyWheel(0, w);
        }
        // wheels 1 to 9: 200 + 400 + ... + 51200
        Assert.Equal(10, GameController.GetProductLineWheelCount(0));
        Assert.Equal(new BigInteger(1000000000 - 102200), GameController.GetMoney());
        ProductItem last = Line(0).transform.Find("ProductItem_9").GetComponent<ProductItem>();
        GameSession.RunUntil(() => last.staff, 20f);

        // five levels a press, the last press the four left to 50; at the maximum the panel closes
        ProductLineUpgrade panel = OpenUpgrade(0);
        for (int i = 0; i < 10; i++)
        {
            Press(panel.btn_levelUpWithFive);
        }
        Assert.Equal(50, GameController.GetProductLineLevel(0));
        Player.RunSeconds(1.5f);
        Assert.False(panel.gameObject.activeSelf);
        ProductLineUIEvent lineButton = Line(0).GetComponentInChildren<ProductLineUIEvent>();
        Assert.Equal("强化", lineButton.selfText.text);

        // the panel opens once, in reset mode, and logs the reset button's showing once
        lineButton.OnPointerClick(Tap());
        Assert.True(panel.go_reset.activeSelf);
        Assert.Single(AdSdk.Current.Calls.FindAll(c => c.Contains("gt_ad_button_show") && c.Contains("reset_Coppery")));
        panel.btn_reset.OnPointerClick(Tap());
        Player.RunSeconds(0.5f);
        Assert.Equal(1, GameController.GetProductLineLevel(0));
        Assert.Equal(1, GameController.GetProductLineWheelCount(0));
        Assert.Equal(1, GameController.GetProdcutlineResetCount(0));
        Assert.Equal(WheelState.locked, Line(0).transform.Find("ProductItem_2").GetComponent<ProductItem>().State);
        Storage storage = Object.FindObjectOfType<Storage>();
        Assert.Equal(2f, storage.ResetCountAddition);
        Assert.Equal("收益+2%", storage.txt_reset.text);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void InTheSecondPlayLevelsOpenTheWheelsFreeAndTheOpenedWheelShowsNoLock()
    {
        // config 1: a wheel every 3 levels, no x5 button
        Begin(1);
        SetMoney(110);
        ProductLineUpgrade panel = OpenUpgrade(0);
        Assert.False(panel.btn_levelUpWithFive.gameObject.activeSelf);
        for (int i = 0; i < 3; i++)
        {
            Press(panel.btn_levelup);
        }
        // levels 1, 2, 3: 26 + 34 + 44, nothing for the wheel
        Assert.Equal(4, GameController.GetProductLineLevel(0));
        Assert.Equal(2, GameController.GetProductLineWheelCount(0));
        Assert.Equal(new BigInteger(6), GameController.GetMoney());
        ProductItem wheel = Line(0).transform.Find("ProductItem_1").GetComponent<ProductItem>();
        Assert.Equal(WheelState.unlock, wheel.State);
        Assert.False(wheel.@lock.gameObject.activeSelf);
        GameSession.RunUntil(() => wheel.staff, 20f);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void ALockedLineOpensByPayingOrByTwoAdViewsAndAShortPressChargesNothing()
    {
        Begin();
        GameController.GainUserData().level = 12;
        UnlockProductLinePanel unlock = Singleton.GetInstance<PowerStationManager>().unlockLinePanel;
        NewHamsterShowing showing = unlock.newHamsterShowing;

        // line 1 costs 1000: it opens with its first wheel, its book entry and the new hamster
        SetMoney(1000);
        ScrollToLine(1);
        Line(1).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
        unlock.btn.OnPointerClick(Tap());
        Assert.Equal(new BigInteger(0), GameController.GetMoney());
        Assert.Equal(1, GameController.GetProductLineLevel(1));
        Assert.Equal(1, GameController.GetProductLineWheelCount(1));
        Assert.True(Line(1).line_on);
        Assert.Equal(1, GameController.GainUserData().hamsterIntroductionLevelList[0]);
        Assert.True(showing.gameObject.activeSelf);
        Player.RunSeconds(1.5f);
        Assert.False(unlock.gameObject.activeSelf);
        Assert.Equal("升级", Line(1).GetComponentInChildren<ProductLineUIEvent>().selfText.text);
        showing.OnPointerClick(Tap());
        for (int i = 2; i <= 5; i++)
        {
            SetMoney(long.Parse(GameAlgorithm.ProductLineUnlockCost(i).ToString()));
            ScrollToLine(i);
            Line(i).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
            unlock.btn.OnPointerClick(Tap());
            Player.RunSeconds(0.5f);
            showing.OnPointerClick(Tap());
        }

        // with six lines open the costs are x1.5 (MutilPowerDataList): line 6 costs 1.5e8, as its
        // label shows, and its button is grey short of it; presses made short of it (the money
        // spent while the panel is open) charge nothing, and the price does not grow with them
        SetMoney(100000000);
        ScrollToLine(6);
        Line(6).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
        Assert.Equal("150.0M", unlock.txt_cost.text);
        Assert.False(unlock.btn.interactable);
        unlock.closer.GetComponent<Button>().OnPointerClick(Tap());
        Player.RunSeconds(0.5f);
        SetMoney(150000000);
        Line(6).GetComponentInChildren<ProductLineUIEvent>().OnPointerClick(Tap());
        SetMoney(100000000);
        unlock.btn.OnPointerClick(Tap());
        unlock.btn.OnPointerClick(Tap());
        Assert.Equal(0, GameController.GetProductLineLevel(6));
        Assert.Equal(new BigInteger(100000000), GameController.GetMoney());
        SetMoney(150000000);
        unlock.btn.OnPointerClick(Tap());
        Assert.Equal(1, GameController.GetProductLineLevel(6));
        Assert.Equal(new BigInteger(0), GameController.GetMoney());
        Player.RunSeconds(1.5f);
        showing.OnPointerClick(Tap());

        // line 7 (level 14) two levels ahead: two ad views open it for nothing
        ADUnlock ad = Line(7).GetComponentInChildren<ADUnlock>();
        Assert.Equal("0/2", ad.txt_state.text);
        ad.btn.OnPointerClick(Tap());
        Assert.Equal("1/2", ad.txt_state.text);
        ad.btn.OnPointerClick(Tap());
        Player.Step();
        Assert.Equal(1, GameController.GetProductLineLevel(7));
        Assert.True(ad == null);
        Assert.Equal(new BigInteger(0), GameController.GetMoney());

        // the line upgrade's label and charge carry the x1.5 too, and the 10% off of the book's
        // opened entries 2 and 5: 26 less 2, times 1.5; so do the next five levels' (290 less 29,
        // times 1.5), which the 300 left does not pay: their button is grey
        ScrollToLine(0);
        SetMoney(36 + 300);
        ProductLineUpgrade panel = OpenUpgrade(0);
        Assert.Equal("$36", panel.cost.text);
        Press(panel.btn_levelup);
        Assert.Equal(2, GameController.GetProductLineLevel(0));
        Assert.Equal(new BigInteger(300), GameController.GetMoney());
        Assert.Equal("$391", panel.costWithFive.text);
        Assert.False(panel.btn_levelUpWithFive.interactable);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TheStorageUpgradeRaisesProfitAndBeltSpeedAndShortMoneyBuysNothing()
    {
        Begin();
        SetMoney(10);
        StorageUpgradeUIEvent storageOpener = Object.FindObjectOfType<StorageUpgradeUIEvent>();
        StorageUpgrade storagePanel = storageOpener.st_upgrade;
        storageOpener.OnPointerClick(Tap());
        Button storageButton = storagePanel.rect.Find("LevelupButton").GetComponent<Button>();
        Press(storageButton);
        BuyWheel(0, 1);
        ProductLineUpgrade panel = OpenUpgrade(0);
        Press(panel.btn_levelup);
        Press(panel.btn_levelUpWithFive);
        Assert.Equal(0, GameController.GetStorageLevel());
        Assert.Equal(1, GameController.GetProductLineWheelCount(0));
        Assert.Equal(1, GameController.GetProductLineLevel(0));
        Assert.Equal(new BigInteger(10), GameController.GetMoney());

        // level 0 to 1 costs 500, less the book's 20%
        SetMoney(400);
        Config.moreAccount = 20;
        Press(storageButton);
        Assert.Equal(1, GameController.GetStorageLevel());
        Assert.Equal(new BigInteger(0), GameController.GetMoney());
        Assert.Equal("等级:2", storagePanel.txt_level.text);
        Assert.Equal("$ 200", storagePanel.profit_left.text);
        Assert.Equal(new BigInteger(200), GameAlgorithm.GetStorageLevelProfit(GameController.GetStorageLevel()));
        Assert.Equal(1.01f, ConveyorAnimation.levelSpeedScale);
        Assert.Equal("101%", storagePanel.conveyorSpeed_left.text);
        Assert.Equal(0, Player.ErrorCount);
    }
}
