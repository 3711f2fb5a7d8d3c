using System;
using System.Collections.Generic;
using System.Threading;
using DalmeRex;
using SimpleJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;
using Object = UnityEngine.Object;

// The Halloween event (issue 15): the creatures HallowRandomEvent sends while the event runs, the
// candy a catch pays, the missions that pay the stage they show, the candy shop's buffs, and the
// event's days across restarts.
public class HallowTests : IDisposable
{
    readonly GameSession session = GameSession.Start();

    public void Dispose()
    {
        session.Dispose();
    }

    static readonly string[] Creatures = { "shuiji_bianfu", "shuiji_gulu", "shuiji_nangua" };

    static Transform Canvas()
    {
        return Object.FindObjectOfType<Canvas_Main_Ctrl>().transform;
    }

    static GameObject RedPoint()
    {
        return Canvas().Find("LeftFunctionEntrance/HallowShopMissionBtn/RedPoint").gameObject;
    }

    static Transform Panel(string path)
    {
        return ADS.Instance.HallowShopMissionPanel.transform.Find(path);
    }

    static void Click(Transform t, string path)
    {
        t.Find(path).GetComponent<Button>().onClick.Invoke();
    }

    static HallowMission Mission(int type)
    {
        return GameAlgorithm.HallowMissionItemDataList[type];
    }

    // waits for the next creature, taps it and closes the reward panel; returns its type
    static int Catch()
    {
        HallowFlyItem fly = null;
        GameSession.RunUntil(() => (fly = Object.FindObjectOfType<HallowFlyItem>()) != null, 31f);
        int type = Array.FindIndex(Creatures, c => fly.transform.Find("item/" + c).gameObject.activeSelf);
        int candy = GameController.GetCurrentHallowCoin(), today = GameAlgorithm.hallowData.TodayMonsterNum[type];
        Click(fly.transform, "item");
        Transform reward = GameController._instance.ClickFlyRewardPanel.transform;
        Assert.True(reward.Find("bg").gameObject.activeSelf);
        Assert.Equal("获得10糖果", Label(reward, "bg/Reward_Txt"));
        Assert.Equal(candy + 10, GameController.GetCurrentHallowCoin());
        Assert.Equal(today + 1, GameAlgorithm.hallowData.TodayMonsterNum[type]);
        Player.Step();
        Assert.Null(Object.FindObjectOfType<HallowFlyItem>());
        Click(reward, "bg/CloseButton");
        return type;
    }

    // the game saves at most once a wall-clock second; quits, edits the Halloween save, starts again
    void Restart(Action<JsonArray> edit = null)
    {
        while (TimeUtility.GetCurrentTimeStamp() - GameController.GainUserData().lastTime < 1) Thread.Sleep(50);
        session.Restart(() =>
        {
            if (edit == null) return;
            JsonArray save = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(PlayerPrefs.GetString("SaveHallowData"));
            edit(save);
            PlayerPrefs.SetString("SaveHallowData", save.ToString());
        });
    }

    [Fact]
    public void ACaughtCreaturePaysCandyAndItsMissionPaysTheStageItShows()
    {
        // A bat's first stage sits at the same row whatever the stride; a ghost's or pumpkin's not.
        int type, caught = 0;
        do
        {
            type = Catch();
            caught++;
        }
        while (type == 0);
        Assert.Equal(1, GameAlgorithm.hallowData.TotalMonsterNum[type]);
        Player.RunSeconds(1.1f);
        Assert.True(RedPoint().activeSelf);

        // the first open shows the intro, the next ones not
        Click(Canvas(), "LeftFunctionEntrance/HallowShopMissionBtn");
        Assert.True(Panel("IntroduPanel").gameObject.activeSelf);
        Click(Panel("IntroduPanel"), "CloseButton");
        Click(Panel("bg"), "MissionBtn");
        Transform row = Panel("bg/MissionScrollView/Viewport/Content").GetChild(type);
        HallowMissionInfo stage = GameAlgorithm.HallowMissionInfoList[type * 5];
        Assert.Equal(stage.Des, Label(row, "ShopDex_Tex"));
        Assert.Equal("1 / 1", Label(row, "Schedule/num_Txt"));
        Assert.True(row.Find("Buy_Btn").GetComponent<Button>().interactable);

        // the claim offers the reward the row shows; the video doubles it
        string shown = Label(row, "Buy_Btn/Text");
        Click(row, "Buy_Btn");
        Assert.Equal(shown + "糖果", Label(Panel("bg"), "HallowMissionAdsPanel/bg/Reward_Txt"));
        Player.RunSeconds(0.6f);
        Click(Panel("bg"), "HallowMissionAdsPanel/bg/MissionBtn");
        Assert.Equal(10 * caught + 2 * int.Parse(shown), GameController.GetCurrentHallowCoin());
        Assert.Equal(1, Mission(type).Index);
        Assert.Equal(GameAlgorithm.HallowMissionInfoList[type * 5 + 1].RewardNum.ToString(), Label(row, "Buy_Btn/Text"));
        Assert.Equal("1 / 2", Label(row, "Schedule/num_Txt"));
        Assert.False(row.Find("Buy_Btn").GetComponent<Button>().interactable);

        // the red point stays only for a bat's mission still to claim
        Player.RunSeconds(1.1f);
        Assert.Equal(GameAlgorithm.hallowData.TotalMonsterNum[0] > 0, RedPoint().activeSelf);
        Click(Panel("bg"), "CloseButton");
        Player.RunSeconds(0.5f);
        Click(Canvas(), "LeftFunctionEntrance/HallowShopMissionBtn");
        Assert.False(Panel("IntroduPanel").gameObject.activeSelf);
        Assert.Equal(0, Player.ErrorCount);
    }

    class Payouts : IObserver
    {
        public readonly List<BigInteger> money = new List<BigInteger>(), exp = new List<BigInteger>();

        public void UniEventHandler(UniEventArgs arg)
        {
            if (!(arg.sender is FinalGoods)) return;
            (arg.eventType == UniEventType.CashCollect ? money : exp).Add((BigInteger)arg.content);
        }
    }

    [Fact]
    public void TheShopSellsAnAffordableItemOnceAndItsBuffAppliesToPayoutsAndCosts()
    {
        session.PlayGuide();
        Restart(save => ((JsonObject)save[0])["currentCandyNum"] = 130);
        Click(Canvas(), "LeftFunctionEntrance/HallowShopMissionBtn");
        Transform shop = Panel("bg/ShopScrollView/Viewport/Content");
        Button money = shop.GetChild(0).Find("Buy_Btn").GetComponent<Button>();
        Button exp = shop.GetChild(1).Find("Buy_Btn").GetComponent<Button>();
        Button discount = shop.GetChild(2).Find("Buy_Btn").GetComponent<Button>();
        Assert.True(money.interactable && exp.interactable && discount.interactable);

        money.onClick.Invoke();
        Assert.Equal(80, GameController.GetCurrentHallowCoin());
        Assert.False(money.interactable);
        Assert.True(money.transform.Find("Text_Finish").gameObject.activeSelf);
        discount.onClick.Invoke();
        Assert.Equal(0, GameController.GetCurrentHallowCoin());
        Assert.False(exp.interactable);
        Assert.Equal("拥有糖果: 0", Label(Panel("bg"), "CurrentCandy_Txt"));
        Assert.Equal(new bool[] { true, false, true }, GameAlgorithm.hallowData.ShopItemIsAlreadyBuy.ToArray());

        Payouts payouts = new Payouts();
        Observer.AddListener(payouts, UniEventType.CashCollect, UniEventType.OnUpdateExperience);
        GameSession.RunUntil(() => payouts.exp.Count > 0, 30f);
        // a carrier's load of 50 pays 55 money and 50 experience
        Assert.Equal(payouts.exp[0] + payouts.exp[0] / 10, payouts.money[0]);
        Observer.RemoveListener(payouts);

        // the first line's level 2 costs 26, less its 10%, 2
        GameSession.RunUntil(() => GameController.GetMoney() >= 26, 5f);
        BigInteger before = GameController.GetMoney();
        Press(OpenUpgrade(0).btn_levelup);
        Assert.Equal(2, GameController.GetProductLineLevel(0));
        Assert.Equal(before - 24, GameController.GetMoney());
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void TheEventCountsItsDaysResetsTheDailyCountsAndEndsAfterItsLastDay()
    {
        session.PlayGuide();
        int type = Catch();
        Click(Canvas(), "LeftFunctionEntrance/HallowShopMissionBtn");
        Click(Panel("bg"), "MissionBtn");
        Click(Panel("bg/MissionScrollView/Viewport/Content").GetChild(type), "Buy_Btn");
        // refused, the video's offer pays the stage's reward once
        Click(Panel("bg"), "HallowMissionAdsPanel/bg/CloseButton");
        Assert.Equal(20, GameController.GetCurrentHallowCoin());

        // the same day the counts, the candy and the mission's stage survive a restart
        Restart();
        Assert.Equal(0, GameAlgorithm.hallowData.LastDay);
        Assert.Equal(20, GameController.GetCurrentHallowCoin());
        Assert.Equal(1, GameAlgorithm.hallowData.TodayMonsterNum[type]);
        Assert.Equal(1, GameAlgorithm.hallowData.TotalMonsterNum[type]);
        Assert.Equal(1, Mission(type).Index);

        // with every type at today's cap no creature comes
        Restart(save => ((JsonArray)save[2]).ForEach(o => ((JsonObject)o)["TodayMonsterNum"] = 5));
        Player.RunSeconds(11f);
        Assert.Null(Object.FindObjectOfType<HallowFlyItem>());

        // the next day the counts and missions start again, the candy stays, the creatures come
        Restart(save => ((JsonObject)save[0])["StartTimeDate"] = DateTime.Now.AddDays(-1).ToString("yyyy年MM月dd日"));
        Assert.Equal(1, GameAlgorithm.hallowData.LastDay);
        Assert.Equal(new int[3], GameAlgorithm.hallowData.TodayMonsterNum.ToArray());
        Assert.Equal(new int[3], GameAlgorithm.hallowData.TotalMonsterNum.ToArray());
        Assert.Equal(0, Mission(type).Index);
        Assert.Equal(20, GameController.GetCurrentHallowCoin());
        Assert.True(Canvas().Find("LeftFunctionEntrance/HallowShopMissionBtn").gameObject.activeSelf);
        GameSession.RunUntil(() => Object.FindObjectOfType<HallowFlyItem>() != null, 11f);

        // after its third day the event's button hides and no creature comes
        Restart(save => ((JsonObject)save[0])["StartTimeDate"] = DateTime.Now.AddDays(-3).ToString("yyyy年MM月dd日"));
        Assert.Equal(3, GameAlgorithm.hallowData.LastDay);
        Assert.False(Canvas().Find("LeftFunctionEntrance/HallowShopMissionBtn").gameObject.activeSelf);
        Player.RunSeconds(11f);
        Assert.Null(Object.FindObjectOfType<HallowFlyItem>());
        Assert.Equal(0, Player.ErrorCount);
    }
}
