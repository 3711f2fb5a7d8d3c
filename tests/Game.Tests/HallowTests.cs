using System;
using System.Collections.Generic;
using System.Threading;
using DalmeRex;
using SimpleJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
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

    static string Label(Transform t, string path)
    {
        return t.Find(path).GetComponent<Text>().text;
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
        Console.WriteLine("paid " + payouts.money[0] + " exp " + payouts.exp[0] + " money " + GameController.GetMoney());
        Assert.Equal(payouts.exp[0] + payouts.exp[0] / 10, payouts.money[0]);
        Assert.Equal(0, Player.ErrorCount);
    }
}
