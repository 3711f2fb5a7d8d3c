using System;
using System.Text.Json.Nodes;
using DalmeRex;
using UnityEngine;
using Xunit;

// The save (UserData through FileUtility), the configuration sets and the tables in src/Resources,
// driven through GameController.Awake, GameController.SaveUserData and GameAlgorithm's formulas.
public class SaveAndConfigTests : IDisposable
{
    readonly GameSession session = GameSession.Bare();

    public void Dispose()
    {
        session.Dispose();
    }

    // GameController.Awake alone, without the host's scenes (so the table set can be chosen): a
    // new process's statics (GameSession's reset), then the SDK object and GameController.
    static void Boot(int configSet)
    {
        Player.Reset();
        GameSession.ResetGameStatics();
        new GameObject("SDK").AddComponent<SDKSupervisorDemo>();
        GameObject go = new GameObject("GameController");
        go.SetActive(false);
        go.AddComponent<GameController>().LoadConfigIndex = configSet;
        go.SetActive(true);
        Assert.Null(Player.LastException);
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
    public void ASaveFromBeforeTheAdCountsAndTheConditionsStarts()
    {
        Boot(0);
        GameController.SetGuideType(GuideType.FlowGuideComplete);
        Player.Quit();
        JsonObject save = JsonNode.Parse(PlayerPrefs.GetString("userData")).AsObject();
        save.Remove("line_adWatchedCount");
        save.Remove("condition");
        PlayerPrefs.SetString("userData", save.ToJsonString());

        Boot(0);

        // the lists are built as for a new player: an ad count for each of the 40 lines, and the
        // six conditions of a player below level 2
        Assert.Equal(0, GameController.GetUnlockLineWatchCount(39));
        Assert.True(GameController.GetConditionLevelup());
        Assert.False(GameController.GetConditionUnlockProductLine());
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
