using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;
using Object = UnityEngine.Object;

// The production chain (issue 9): hamsters turn the wheels, batteries fill the storage, carriers
// ride the delivery belt and pay; the wheel tap, the swipes, the line view and the flow guide.
public class ProductionTests : IDisposable
{
    readonly GameSession session = GameSession.Start();

    public void Dispose()
    {
        session.Dispose();
    }

    [Fact]
    public void AMinuteOfProductionPaysTheTablesProfitAsMoneyAndExperience()
    {
        session.PlayGuide();
        int turns = 0;
        Line(0).transform.Find("ProductItem_0").GetComponent<ProductItem>().onFinishOnce += () => turns++;
        BigInteger money = GameController.GetMoney(), exp = GameController.GetCurrentExp();

        Player.RunSeconds(60f);

        // every turn adds the line's profit; full batteries go to the storage, which sends them
        // out on carriers that pay money and experience past the belt's end
        BigInteger paid = GameController.GetMoney() - money;
        BigInteger produced = GameAlgorithm.LevelProfit(1, 0) * turns;
        Assert.InRange(turns, 20, (int)(60f / GameAlgorithm.WheelSpeed(1)));
        Assert.Equal(paid, GameController.GetCurrentExp() - exp);
        Assert.True(paid > 0 && paid <= produced, paid + " paid of " + produced);
        // still on its way: under one battery on the line, the storage's stock, one load a carrier
        BigInteger underway = GameAlgorithm.BatteryCapacity(1, 0) + GameController.GetStorageStock()
            + GameAlgorithm.GetStorageLevelProfit(0) * (Object.FindObjectsOfType<FinalGoods>().Length + 1);
        Assert.True(produced - paid < underway, produced - paid + " underway");
        Player.RunSeconds(0.2f);
        Assert.Equal(GameController.GetMoney().ToUnitDecimal(1), Object.FindObjectOfType<TextMoney>().GetComponent<Text>().text);

        // with line 1 open the game starts on it, out of line 0's view: line 0 turns all the same
        session.RestartPastTheTutorial(save =>
        {
            save.line_level[1] = 1;
            save.line_wheelCount[1] = 1;
        });
        Assert.False(Line(0)._inView);
        turns = 0;
        Line(0).transform.Find("ProductItem_0").GetComponent<ProductItem>().onFinishOnce += () => turns++;
        Player.RunSeconds(60f);
        Assert.InRange(turns, 20, (int)(60f / GameAlgorithm.WheelSpeed(1)));
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void AWheelTapDoublesItsSpeedForTheConfiguredTimeAndCountsTheTask()
    {
        session.PlayGuide();
        ClickWheel click = Line(0).GetComponentInChildren<ClickWheel>();
        float normal = GameAlgorithm.WheelSpeed(1) / Player.FrameTime, fast = GameAlgorithm.WheelSpeed(1, 2f) / Player.FrameTime;
        Assert.Equal(normal, click.Fps, 3);
        int taps = Task(ETaskType.speedUpNum);

        click.OnPointerClick(Tap());
        Player.RunSeconds(GameAlgorithm.GetWheelClickSpeedupDuration() - 0.1f);
        Assert.Equal(fast, click.Fps, 3);
        Player.RunSeconds(0.2f + GameAlgorithm.GetWheelClickSpeedupAttenuation());

        Assert.Equal(normal, click.Fps, 0);
        Assert.Equal(taps + 1, Task(ETaskType.speedUpNum));
    }

    [Fact]
    public void SwipesOnTheLeftConveyorAndTheDeliveryBeltSpeedThemUp()
    {
        session.PlayGuide();
        int left = GameController.GetLeftConveyorSlideCount(), top = GameController.GetTopConveyorSlideCount();
        // the conveyor's belt texture: 1.5 a second at storage level 0, 0.03 a frame
        Material belt = Line(0).GetComponentInChildren<UVScroll>().GetComponent<Image>().materialForRendering;
        Func<float> scrolled = () =>
        {
            float before = belt.GetTextureOffset("_MainTex").y;
            Player.Step();
            return Mathf.Repeat(before - belt.GetTextureOffset("_MainTex").y, 1f);
        };
        Assert.Equal(0.03f, scrolled(), 4);
        Swipe(Line(0).GetComponentInChildren<GestureConveyor>(), new Vector2(500f, 1000f), new Vector2(400f, 1000f));
        Assert.Equal(left + 1, GameController.GetLeftConveyorSlideCount());
        Player.Step();
        Assert.Equal(0.06f, scrolled(), 4);

        // a carrier that has landed on the belt rides it at the belt's speed
        Rigidbody2D carrier = null;
        GameSession.RunUntil(() =>
        {
            FinalGoods goods = Object.FindObjectOfType<FinalGoods>();
            carrier = goods != null ? goods.GetComponent<Rigidbody2D>() : null;
            return carrier != null && carrier.velocity.y == 0f;
        }, 30f);
        float speed = carrier.GetComponent<FinalGoods>().speed;
        Assert.Equal(speed * ConveyorAnimation.SpeedScale * ConveyorAnimation.levelSpeedScale, carrier.velocity.x, 3);
        Swipe(Object.FindObjectOfType<GestureDelivery>(), new Vector2(300f, 1500f), new Vector2(600f, 1500f));

        Assert.Equal(GameAlgorithm.GetHamalMoveSlideScale(), ConveyorAnimation.SpeedScale);
        Assert.Equal(speed * GameAlgorithm.GetHamalMoveSlideScale() * ConveyorAnimation.levelSpeedScale, carrier.velocity.x, 3);
        Assert.Equal(top + 1, GameController.GetTopConveyorSlideCount());
        Player.RunSeconds(GameAlgorithm.GetDeliverySpeedupDuration() + GameAlgorithm.GetDeliverSpeedupAttenuation() + 0.1f);
        Assert.False(ConveyorAnimation.speedUp);
        // five seconds after its speed-up the belt is back to its own speed
        Player.RunSeconds(5f);
        Player.Step();
        Assert.Equal(0.03f, scrolled(), 4);
        Assert.Equal(0, Player.ErrorCount);
    }

    [Fact]
    public void OnlyADragLedByItsSidewaysPartIsALeftSwipeAndOnlyOnceAPress()
    {
        int left = 0, down = 0;
        OperationalEvent.OnLeftward += () => left++;
        OperationalEvent.OnDownward += () => down++;

        Swipe(null, new Vector2(500f, 1000f), new Vector2(400f, 990f));
        Assert.Equal(1, left);
        // mostly down but short, and the down-left diagonal: neither leads by the threshold
        Swipe(null, new Vector2(500f, 1000f), new Vector2(490f, 960f));
        Swipe(null, new Vector2(500f, 1000f), new Vector2(450f, 950f));
        Assert.Equal(1, left);
        Assert.Equal(0, down);
        Swipe(null, new Vector2(500f, 1000f), new Vector2(490f, 900f));
        Assert.Equal(1, down);

        // a drag that goes on to the left after its swipe is still one swipe
        Player.MouseDown(new Vector2(500f, 1000f));
        for (int i = 1; i <= 3; i++)
        {
            Player.MouseDrag(new Vector2(500f - 60f * i, 1000f));
        }
        Player.MouseUp(new Vector2(320f, 1000f));
        Assert.Equal(2, left);
    }

    class ViewSpy : IOptimize
    {
        public readonly List<string> calls = new List<string>();
        public void InView() { calls.Add("in"); }
        public void OutView() { calls.Add("out"); }
    }

    [Fact]
    public void ScrollingKeepsFourLinesInViewAndTheListReachesEveryLine()
    {
        session.PlayGuide();
        // five open lines
        session.Restart(() =>
        {
            UserData save = FileUtility.Load<UserData>("userData");
            for (int i = 1; i < 5; i++)
            {
                save.line_level[i] = save.line_wheelCount[i] = 1;
            }
            FileUtility.Save(save, "userData");
        });
        PowerStationManager psm = Singleton.GetInstance<PowerStationManager>();
        GameOptimization view = Singleton.GetInstance<GameOptimization>();
        ViewSpy spy = new ViewSpy();
        view.AddOptimizeList(5, spy);

        // the view starts on the last open line; the player scrolls to the top, then to the fourth
        ScrollTo(0f);
        Assert.Equal(new[] { 0, 1, 2, 3 }, InView(psm));
        ScrollTo(3 * 620f + 10f);
        Assert.Equal(3, view.TopIndex);
        Assert.Equal(new[] { 3, 4, 5, 6 }, InView(psm));
        // one line back up: 2 comes in view, 6 leaves, 3 to 5 stay untouched
        ScrollTo(2 * 620f + 10f);
        Assert.Equal(2, view.TopIndex);
        Assert.Equal(new[] { 2, 3, 4, 5 }, InView(psm));
        Assert.Equal(new[] { "out", "in" }, spy.calls);

        // The sixth line opens (as UnlockProductLinePanel.OpenLine does): every line's profit
        // takes the next tier's multiplier. A discount hamster (HamsterIntroductionItem) reprices
        // every line's next cage.
        Assert.Equal(Scenes.LineCount, psm.productLineList.Count);
        string[] profits = Array.ConvertAll(new[] { 0, 1, 2, 3, 4 }, i => Line(i).ShowMoneyText);
        string[] costs = Array.ConvertAll(new[] { 0, 1, 2, 3, 4 }, i => Cage(i).cost.text);
        Line(5).OpenThisProductLine(true);
        psm.UpdateAllProductProfit();
        ADS.Instance._userData.hamsterIntroductionLevelList[2] = 1;
        GameController.UpdateHamsterIntroductionProfit();
        psm.UpdateAllWheelCost();
        for (int i = 0; i < 5; i++)
        {
            Assert.NotEqual(profits[i], Line(i).ShowMoneyText);
            Assert.Equal(GameAlgorithm.LevelProfit(1, i).ToUnitDecimal(), Line(i).ShowMoneyText);
            Assert.NotEqual(costs[i], Cage(i).cost.text);
            Assert.Equal(GameAlgorithm.WheelUnlockCost(1, i).ToUnitDecimal(), Cage(i).cost.text);
        }
        Assert.Equal(0, Player.ErrorCount);
    }

    // the line's second cage
    static ProductItem Cage(int line)
    {
        return Line(line).transform.Find("ProductItem_1").GetComponent<ProductItem>();
    }

    static int[] InView(PowerStationManager psm)
    {
        return psm.productLineList.FindAll(l => l._inView).ConvertAll(l => l.index).ToArray();
    }

    [Fact]
    public void TheFlowGuideLeadsFromTheFirstWheelThroughTheSlideAndThenTheGameSaves()
    {
        Guide guide = Singleton.GetInstance<Guide>();
        GuideTip tip = guide.finger.GetComponent<GuideTip>();
        GameSession.RunUntil(() => guide.finger.activeSelf, 30f);
        // the first hamster is at its wheel: the finger taps, the wheel waits, nothing is saved
        Assert.Equal(0, Guide.Step);
        int turns = 0;
        Line(0).transform.Find("ProductItem_0").GetComponent<ProductItem>().onFinishOnce += () => turns++;
        Player.RunSeconds(3f);
        Assert.Equal(0, turns);
        Assert.False(Singleton.GetInstance<PowerStationManager>().scr.vertical);
        Player.Pause(true);
        Player.Pause(false);
        Assert.False(FileUtility.Exist("userData"));

        Line(0).GetComponentInChildren<ClickWheel>().OnPointerClick(Tap());
        Assert.Equal(2, Guide.Step);
        Assert.False(guide.finger.activeSelf);
        Assert.True(Singleton.GetInstance<PowerStationManager>().scr.vertical);

        // the first batteries reach the storage: the finger shows the slide to the right
        GameSession.RunUntil(() => guide.finger.activeSelf, 60f);
        Assert.Equal("滑动", tip.txt.text);
        Assert.Equal(0, GameController.GetMoney());
        Swipe(Object.FindObjectOfType<GestureDelivery>(), new Vector2(300f, 1500f), new Vector2(600f, 1500f));

        Assert.Equal(4, Guide.Step);
        Assert.Equal(GuideType.FlowGuideComplete, GameController.GetGuideType());
        Assert.False(guide.finger.activeSelf);
        Player.Pause(true);
        Assert.True(FileUtility.Exist("userData"));
        Assert.Equal((int)GuideType.FlowGuideComplete, FileUtility.Load<UserData>("userData").guide);
        Assert.Equal(0, Player.ErrorCount);
    }
}
