using System;
using System.IO;
using System.Reflection;
using DalmeRex;
using UnityEngine;
using Xunit;

// The save (UserData through FileUtility), the configuration sets and the tables in src/Resources,
// driven through GameController.Awake, GameController.SaveUserData and GameAlgorithm's formulas.
public class SaveAndConfigTests : IDisposable
{
    readonly string dataPath = Path.Combine(Path.GetTempPath(), "save-config-" + Guid.NewGuid().ToString("N"));

    public SaveAndConfigTests()
    {
        Player.Reset();
        Player.DataPath = dataPath;
    }

    public void Dispose()
    {
        Player.Reset();
        Directory.Delete(dataPath, true);
    }

    // GameController.Awake alone, without the host's scenes (so the table set can be chosen): a
    // new process's statics (GameSession's reset), then the SDK object and GameController.
    static void Boot(int configSet)
    {
        Player.Reset();
        typeof(GameSession).GetMethod("ResetGameStatics", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        new GameObject("SDK").AddComponent<SDKSupervisorDemo>();
        GameObject go = new GameObject("GameController");
        go.SetActive(false);
        go.AddComponent<GameController>().LoadConfigIndex = configSet;
        go.SetActive(true);
        Assert.Null(Player.LastException);
    }

    [Fact]
    public void NewPlayerStartsWithTheDefaultsTheCodeImplies()
    {
        Boot(0);

        Assert.True(Config.isLoginFirst && Config.mainScreen);
        Assert.Equal(GuideType.FlowGuide, GameController.GetGuideType());
        Assert.Equal(40, GameController.GetPlayerProductLine());
        Assert.Equal(1, GameController.GetProductLineLevel(0));
        Assert.Equal(1, GameController.GetProductLineWheelCount(0));
        Assert.Equal(0, GameController.GetProductLineLevel(1));
        Assert.Equal(1, GameController.GetMaxProductLineLevel());
        Assert.False(GameController.GetIsMute());
        Assert.True(GameController.GetIsVibrator());
        Assert.True(GameController.GetConditionLevelup());
        Assert.False(GameController.GetConditionUnlockProductLine());
        Assert.Equal(18, GameController.GainUserData().hamsterIntroductionLevelList.Count);
        Assert.Equal("cs", LocalizedText.CurrentLanguage);
        Assert.Equal("等级", LocalizedText.GetCurrentLanguageText("Level"));
        Assert.Equal("100", GameController.GetCurrentLevelupNeed().ToString());
        Assert.Equal(50, GameAlgorithm.GetProductLineLevelMax());
        Assert.True(GameController.IsOpenLvUpFiveLvButton());
        foreach (ETaskType type in Enum.GetValues(typeof(ETaskType)))
            Assert.Equal(0, GameAlgorithm.TaskPlayerDataIndex[type.ToString()].CurrtntInt_taskGoal);
        // one hamster a product line, keyed by line index; the book shows lines 1..18
        Assert.Equal("Maple", GameAlgorithm.hamsterName[18]);
        Assert.Equal(18, GameAlgorithm.hamsterIllustratedSpriteList.Count);
        Assert.Equal("book_1", GameAlgorithm.hamsterIllustratedSpriteList[1].name);
    }

    [Fact]
    public void TheSaveKeepsBigNumbersListsAndTheTableProgress()
    {
        Boot(0);
        GameController.SetGuideType(GuideType.FlowGuideComplete);
        Observer.Send(null, UniEventType.OnUpdateMoney, new BigInteger("123456789012345678901234567890"));
        Observer.Send(null, UniEventType.OnUpdateExperience, new BigInteger("9223372036854775808"));
        GameController.StorageStockIncrement(new BigInteger("98765432109876543210"));
        GameController.StorageLevelup();
        GameController.ConditionStorageUpComplete();
        GameController.ProductlineReset(0);
        TaskPlayerDataIndex task = GameAlgorithm.TaskPlayerDataIndex["levelupNum"];
        task.CurrtntInt_taskGoal = 3;
        GameAlgorithm.TaskPlayerDataIndex["levelupNum"] = task;
        Player.Quit();

        Boot(0);

        Assert.False(Config.isLoginFirst || Config.mainScreen);
        Assert.Equal("123456789012345678901234567890", GameController.GetMoney().ToString());
        Assert.Equal("9223372036854775808", GameController.GetCurrentExp().ToString());
        Assert.Equal("98765432109876543210", GameController.GetStorageStock().ToString());
        Assert.Equal(1, GameController.GetStorageLevel());
        Assert.True(GameController.GetConditionStorageUp());
        Assert.Equal(1, GameController.GetTotalResetCount());
        Assert.Equal(40, GameController.GetPlayerProductLine());
        Assert.True(GameController.GetSaveDataInterval() < 60);
        Assert.Equal(3, GameAlgorithm.TaskPlayerDataIndex["levelupNum"].CurrtntInt_taskGoal);
    }

    [Fact]
    public void LineCostsProfitsAndCapacitiesFollowTheTables()
    {
        Boot(0);

        // (A·L² + B·L + C) × the line's cost rate: A 1, B 5, C 20; rates 10^line
        Assert.Equal("26", GameAlgorithm.ProductLineLevelupCost(1, 0).ToString());
        Assert.Equal("17000", GameAlgorithm.ProductLineLevelupCost(10, 2).ToString());
        Assert.Equal(3, GameAlgorithm.CountProductlineLvUpNum(47));
        Assert.Equal("7694", GameAlgorithm.ProductLineCostWithFiveLevel(47, 0).ToString());
        // (WorthBase 10 + WorthFactory 5 × (L−1)) × 10^line; battery rows 50 + 25·(L−1), × 10^line
        Assert.Equal("2000", GameAlgorithm.LevelProfit(3, 2).ToString());
        Assert.Equal("1500", GameAlgorithm.BatteryCapacity(5, 1).ToString());
        Assert.Equal("200", GameAlgorithm.WheelUnlockCost(1, 0).ToString());
        Assert.Equal("500", GameAlgorithm.GetStorageLevelCost(0).ToString());
        Assert.Equal("90", GameAlgorithm.BatteryConsume().ToString());

        // a reset doubles the line's cost, profit and capacity (reset rates 1, 2, 4, 8)
        GameController.ProductlineReset(0);
        Assert.Equal("52", GameAlgorithm.ProductLineLevelupCost(1, 0).ToString());
        Assert.Equal("20", GameAlgorithm.LevelProfit(1, 0).ToString());
        Assert.Equal("100", GameAlgorithm.BatteryCapacity(1, 0).ToString());
    }

    [Fact]
    public void BookBonusesPowerTablesAndOfflineCapComeFromTheData()
    {
        Boot(0);

        // book levels 2, 1, 3 on the gold, exp and discount entries: 10 %, 5 %, 15 %
        GameController.GainUserData().hamsterIntroductionLevelList[0] = 2;
        GameController.GainUserData().hamsterIntroductionLevelList[1] = 1;
        GameController.GainUserData().hamsterIntroductionLevelList[2] = 3;
        GameController.UpdateHamsterIntroductionProfit();
        Assert.Equal(new[] { 10, 5, 15 }, new[] { Config.moreMoney, Config.moreExp, Config.moreAccount });
        Assert.Equal("170", GameAlgorithm.WheelUnlockCost(1, 0).ToString());

        Assert.Equal(1.5f, GameController.RenturnMutilPowerData(7).costTypeMulti);
        Assert.Null(GameController.RenturnMutilPowerData(40));

        // need 100 × whole minutes × 0.0165, capped at MaxOfflineProfitHours (2) plus the admin's 0 s
        Assert.Equal("16", GameController.GetOfflineProfit(600).ToString());
        Assert.Equal("198", GameController.GetOfflineProfit(100000).ToString());
    }

    [Fact]
    public void TableSetOneMigratesAVersion14Save()
    {
        Boot(1);
        Assert.Equal(30, GameAlgorithm.GetProductLineLevelMax());
        Assert.True(GameController.IsOpenUnlockWleelByProductlineLvUp());
        GameController.SetGuideType(GuideType.FlowGuideComplete);
        GameController.ProductLineLevelup(0, 44);
        GameController.GainUserData().VersionNum = 14;
        Player.Quit();

        Boot(1);

        // level 45 × 0.6 = 27; one wheel per 3 levels
        Assert.Equal(27, GameController.GetProductLineLevel(0));
        Assert.Equal(9, GameController.GetProductLineWheelCount(0));
        Assert.Equal(15, GameController.GainUserData().VersionNum);
    }
}
