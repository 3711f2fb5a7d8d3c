using System;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
using Object = UnityEngine.Object;

public class DailyTests : IDisposable
{
    static DateTime clock = new DateTime(2025, 3, 1, 2, 0, 0, DateTimeKind.Utc);
    readonly GameSession session;
    readonly ITestOutputHelper output;

    public DailyTests(ITestOutputHelper output)
    {
        this.output = output;
        clock = new DateTime(2025, 3, 1, 2, 0, 0, DateTimeKind.Utc);
        session = GameSession.Start();
    }

    public void Dispose()
    {
        session.Dispose();
    }

    static void WaitWebTime()
    {
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        while (!(Config.webTicks > 0) && DateTime.UtcNow < end)
        {
            Player.Step();
            Thread.Sleep(1);
        }
        Assert.True(Config.webTicks > 0);
    }

    static Button CanvasButton(string path)
    {
        return Object.FindObjectOfType<Canvas_Main_Ctrl>().transform.Find(path).GetComponent<Button>();
    }

    [Fact]
    public void Explore()
    {
        WaitWebTime();
        output.WriteLine("web " + Config.webTimeStr + " errors " + Player.ErrorCount);
        UIDiamondPanel panel = ADS.Instance._uiDiamondPanel;
        CanvasButton("LeftFunctionEntrance/DiamondEnvelopes").onClick.Invoke();
        Player.RunSeconds(1f);
        output.WriteLine("errors " + Player.ErrorCount + " " + Player.LastException);
        Button ads = panel.transform.Find("PanelInfoL/AdsButton").GetComponent<Button>();
        output.WriteLine("req " + panel.transform.Find("RequestWebView").gameObject.activeSelf + " ads " + ads.interactable);
        ads.onClick.Invoke();
        output.WriteLine("diamonds " + GameController.GetDiamond() + " count " + ADS.Instance._userData.diamondGainCount + " cd " + ADS.Instance._userData.diamondADSCD);
        Player.RunSeconds(2f);
        output.WriteLine("cd " + ADS.Instance._userData.diamondADSCD + " " + ADS.Instance.timeStr + " errors " + Player.ErrorCount + " " + Player.LastException);
        panel.transform.Find("Panel/ToggleInfo/DianondL").GetComponent<Button>().onClick.Invoke();
        Player.RunSeconds(1f);
        output.WriteLine("errors " + Player.ErrorCount + " " + Player.LastException);
        LuckyTurnablePanel wheel = panel.GetComponentInChildren<LuckyTurnablePanel>();
        Button spin = wheel.transform.Find("AdsButton").GetComponent<Button>();
        output.WriteLine("spin " + spin.interactable + " count " + GameAlgorithm.LuckyTurnableUseData.currentDayCount);
        spin.onClick.Invoke();
        Player.RunSeconds(4f);
        output.WriteLine("after spin errors " + Player.ErrorCount + " " + Player.LastException + " reward " + wheel.transform.Find("GetRewardObj").gameObject.activeSelf + " " + wheel.transform.Find("GetRewardObj/rewardTxt").GetComponent<Text>().text);
        wheel.transform.Find("GetRewardObj/CloseButton").GetComponent<Button>().onClick.Invoke();
        output.WriteLine("diamonds " + GameController.GetDiamond() + " money " + GameController.GetMoney() + " count " + GameAlgorithm.LuckyTurnableUseData.currentDayCount + " cd " + GameAlgorithm.LuckyTurnableUseData.CdTime);
        panel.transform.Find("Panel/CloseButton").GetComponent<Button>().onClick.Invoke();
        Player.RunSeconds(1f);

        CanvasButton("Topbar_BG/Diamond/AddButton").onClick.Invoke();
        Player.RunSeconds(1f);
        UINoEnoughDiamondTipPanel tip = ADS.Instance._uiNoEnoughDiamondTipPanel;
        output.WriteLine("tip " + tip.gameObject.activeSelf + " errors " + Player.ErrorCount + " " + Player.LastException);
        tip.transform.Find("PanelInfo/Entrance_SignIn/Button").GetComponent<Button>().onClick.Invoke();
        Player.RunSeconds(1f);
        output.WriteLine("signin " + ADS.Instance._uISignIn_Task_AchievementPanel.gameObject.activeSelf + " errors " + Player.ErrorCount + " " + Player.LastException);
        UISignIn_Task_AchievementPanel signPanel = ADS.Instance._uISignIn_Task_AchievementPanel;
        Transform view = signPanel.transform.Find("PanelInfo/Scroll View/Viewport/Content/SignInView");
        output.WriteLine("req " + signPanel.transform.Find("RequestWebView").gameObject.activeSelf + " single " + view.Find("Button_Single").gameObject.activeSelf + " double " + view.Find("Button_Double").gameObject.activeSelf);
        int d0 = GameController.GetDiamond();
        view.Find("Button_Double").GetComponent<Button>().onClick.Invoke();
        output.WriteLine("paid " + (GameController.GetDiamond() - d0) + " index " + ADS.Instance._userData.signInIndex + " str " + ADS.Instance._userData.signTimeStr);
        view.Find("ItemList/Day1").GetComponent<Button>().onClick.Invoke();
        output.WriteLine("paid " + (GameController.GetDiamond() - d0) + " index " + ADS.Instance._userData.signInIndex);
        Toggle taskTab = signPanel.transform.Find("PanelInfo/ToggleInfo/TaskToggle").GetComponent<Toggle>();
        taskTab.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
        Player.RunSeconds(2f);
        output.WriteLine("errors " + Player.ErrorCount + " " + Player.LastException);
        foreach (TaskViewCell cell in signPanel.GetComponentsInChildren<TaskViewCell>())
        {
            output.WriteLine(cell.transform.Find("BG/Text").GetComponent<Text>().text + " " + cell.transform.Find("BG/Slider/Text").GetComponent<Text>().text + " " + cell.transform.Find("BG/Button").GetComponent<Button>().interactable);
        }
    }
}
