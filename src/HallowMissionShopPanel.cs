/*
 * Runs a popup with two tabs, shop and missions, for a candy currency, plus a reward popup and an
 * intro popup inside it. Awake finds every child by path and wires the buttons. Start builds one
 * shop row per goods entry and three mission rows, then listens for the "ShopItemBuy" and
 * "MissilonLevelUp" events. A purchase is checked against the candy balance, applied, and its row
 * moved to the end. A mission step stores CurrentInfo and rewardNum and opens the reward popup,
 * whose two buttons pay that reward once or twice, while CheckMissionAds polls video-ad
 * availability through the logic scheduler.
 */
using System.Collections.Generic;
using CommonWorkFlow;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HallowMissionShopPanel : NormalPanel
{
    private RectTransform selfRectTr;
    private Transform bgItem;
    /// <summary>
    /// Rows in goods-list order; the list index stays tied to its goods entry even after a bought
    /// row moves to the end of the layout.
    /// </summary>
    private List<HallowShopItem> shopItemList = new List<HallowShopItem>();
    /// <summary>
    /// One row per mission type 0 to 2, by list index; sibling order in the layout can differ once
    /// finished types are moved to the end.
    /// </summary>
    private List<HallowMissionItem> MissionList = new List<HallowMissionItem>();
    /// <summary>
    /// Steps per mission type; also the stride into HallowMissionInfoList and the cap for a type's
    /// Index.
    /// </summary>
    public int MissionLength = 5;
    private Transform ShopContent;//商店content
    private Transform MissionContent;//任务content
    private Transform HallowMissionAdsPanelTr;//任务广告面板
    private GameObject ShopRedPoint;
    private GameObject MissionRedPoint;
    private GameObject IntroduPanel;
    // 低亮颜色和高亮颜色
    private Color lightColorBtn = new Color(0.98f, 0.77f, 0.35f);
    private Color darkColorBtn = Color.gray;

    private Button CloseButton;//关闭按钮
    private Button MissionBtn;//任务按钮
    private Button ShopBtn;//商店按钮
    private Button AdsCloseButton;//关闭广告面板
    private Button AdsMissionBtn;//看视频按钮
    private Button IntroCloseButton;//介绍面板关闭按钮
    private Button IntroduceBtn;//有疑问按钮

    //Text

    private Text CurrentCandy_Txt;//当前拥有的糖果数
    private Text LastDayTip_Txt;//活动剩余天数
    private Text AdsReward_Txt;//完成任务奖励数
    private Text Task_Tip_Txt;//完成任务，领取对应的糖果
    private Image Bg_Img;
    private Image AdsBg_Img;

    /// <summary>
    /// The tab ChangeContent last showed; ClosePanel picks its analytics event from it and sends
    /// none while it is still empty.
    /// </summary>
    private string _conentTag = string.Empty;
    private ScrollRect MissionScrollView;
    private ScrollRect ShopScrollView;
    private RectTransform ShopContentRect;

    private void Awake()
    {
        selfRectTr = GetComponent<RectTransform>();
        bgItem = transform.Find("bg");
        CloseButton = transform.Find("bg/CloseButton").GetComponent<Button>();
        MissionContent = transform.Find("bg/MissionScrollView/Viewport/Content");
        CurrentCandy_Txt = transform.Find("bg/CurrentCandy_Txt").GetComponent<Text>();
        LastDayTip_Txt = transform.Find("bg/Tip_Txt").GetComponent<Text>();
        Bg_Img = transform.Find("bg/Bg_Img").GetComponent<Image>();
        MissionBtn = transform.Find("bg/MissionBtn").GetComponent<Button>();
        ShopBtn = transform.Find("bg/ShopBtn").GetComponent<Button>();
        CloseButton = transform.Find("bg/CloseButton").GetComponent<Button>();
        MissionScrollView = transform.Find("bg/MissionScrollView").GetComponent<ScrollRect>();
        ShopScrollView = transform.Find("bg/ShopScrollView").GetComponent<ScrollRect>();
        ShopContent = transform.Find("bg/ShopScrollView/Viewport/Content");
        ShopGridLayout = ShopContent.GetComponent<GridLayoutGroup>();
        ShopContentRect = ShopContent.GetComponent<RectTransform>();
        Task_Tip_Txt = transform.Find("bg/Task_Tip_Txt").GetComponent<Text>();
        MissionRedPoint = transform.Find("bg/MissionBtn/RedPoint").gameObject;
        ShopRedPoint = transform.Find("bg/ShopBtn/RedPoint").gameObject;

        HallowMissionAdsPanelTr = transform.Find("bg/HallowMissionAdsPanel");
        AdsReward_Txt = transform.Find("bg/HallowMissionAdsPanel/bg/Reward_Txt").GetComponent<Text>();
        AdsBg_Img = transform.Find("bg/HallowMissionAdsPanel/bg/Bg_Img").GetComponent<Image>();
        AdsCloseButton = transform.Find("bg/HallowMissionAdsPanel/bg/CloseButton").GetComponent<Button>();
        AdsMissionBtn = transform.Find("bg/HallowMissionAdsPanel/bg/MissionBtn").GetComponent<Button>();

        IntroCloseButton = transform.Find("IntroduPanel/CloseButton").GetComponent<Button>();
        IntroduPanel = transform.Find("IntroduPanel").gameObject;
        IntroduceBtn = transform.Find("bg/IntroduceBtn").GetComponent<Button>();
        IntroCloseButton.onClick.AddListener(() =>
        {
            CloseIntroPanel();
        });
        IntroduceBtn.onClick.AddListener(() =>
        {
            OpenIntroPanel();
        });
        //点击商店
        ShopBtn.onClick.AddListener(() =>
        {
            SoundManager.MSoundManager.PlaySound("se");
            SDKSupervisorDemo.NewDesignEvent("halloween_shop_click");
            ChangeContent("Shop");
        });
        //点击任务
        MissionBtn.onClick.AddListener(() =>
        {
            SoundManager.MSoundManager.PlaySound("se");
            SDKSupervisorDemo.NewDesignEvent("halloween_task_show");
            ChangeContent("Misson");
        });
        //点击视频
        AdsMissionBtn.onClick.AddListener(() =>
       	{
           	SoundManager.MSoundManager.PlaySound("se");
           	DoubleReward();
       	});
        //关闭广告选择面板按钮（refuse）
        AdsCloseButton.onClick.AddListener(() =>
        {
            SoundManager.MSoundManager.PlaySound("se");
            // Refusing the video still pays the base reward once, under the same source tag as the
            // doubled path.
            SDKSupervisorDemo.NewDesignEvent("halloween_task_close" + CurrentInfo.Id);
            GameController.AddHallowCoin(rewardNum, "sugar_shop");
            UpdateShopUiInfo();
            CloseAdsPanel();
        });

        CloseButton.onClick.AddListener(ClosePanel);
        //启动游戏初始化红点信息
        OpenShopMissionRedPoint(false, false);
        GameController._instance.OpenCloseGameObject(IntroduPanel, false);
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("CloseOpenMissionShopRedPoint", CloseOpenMissionShopRedPoint);
    }
    void Start()
    {
        InitShopItem();//初始化商店信息
        InitMissionItem();//初始化任务信息
        // Content stays hidden until OpenPanel, and the reward popup until a mission step opens
        // it.
        bgItem.gameObject.SetActive(false);
        HallowMissionAdsPanelTr.gameObject.SetActive(false);
        // Listeners are added only after the rows exist, because ShopItemBuy indexes shopItemList.
        CommonFlowEventMonitor._ins.AddDBEventListener("ShopItemBuy", ShopItemBuy);
        CommonFlowEventMonitor._ins.AddDBEventListener("MissilonLevelUp", MissilonLevelUp);  
    }

    //商店部分
    GridLayoutGroup ShopGridLayout;
    public HallowShopItem ShopItemPrefabs;
    public HallowMissionItem MissionPrefabs;
    public void InitShopItem()//初始化商品信息
    {
        for (int i = 0; i < GameAlgorithm.HallowGoodsInfoList.Count; i++)
        {
            HallowShopItem go = Instantiate(ShopItemPrefabs, ShopContent);
            go.InitCell(GameAlgorithm.HallowGoodsInfoList[i]);
            shopItemList.Add(go);
        }
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateCellInfo");
        // Bought rows move to the end in ascending order, so they keep their relative order: with
        // four items and 1 and 3 bought, the layout becomes 0, 2, 1, 3. ShopItemIsAlreadyBuy is
        // read with the same index as the row.
        for (int i = 0; i < shopItemList.Count; i++)
        {
            if (GameAlgorithm.hallowData.ShopItemIsAlreadyBuy[i] == true)
			{
                shopItemList[i].transform.SetAsLastSibling();
            }
        }
    }

    //购买商品
    private void ShopItemBuy(string keyName, CEventObj CEventObj)
    {
        // The goods entry is found by ShopitemId, but the row and the bought flag are looked up by
        // its Id, so each entry's Id is expected to equal its position in the list.
        HallowGoodsInfo hallowgoodsInfo = GameAlgorithm.HallowGoodsInfoList[CEventObj.ShopitemId];
        // With too few candies nothing happens here; otherwise the buff is granted before the
        // price is taken.
        if (GameController.EnoughHallowCoin(hallowgoodsInfo.Price))
        {
            GameController.AddHallowBuffProdufit(hallowgoodsInfo);
            GameController.SubHallowCoin(hallowgoodsInfo.Price);
            SDKSupervisorDemo.NewDesignEvent("halloween_shop_goodsBuy" + hallowgoodsInfo.Id);
            shopItemList[hallowgoodsInfo.Id].transform.SetAsLastSibling();
            GameAlgorithm.hallowData.ShopItemIsAlreadyBuy[hallowgoodsInfo.Id] = true;
            CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateCellInfo");
            UpdateShopUiInfo();
        }
    }
    public void UpdateShopUiInfo()
    {
        CurrentCandy_Txt.text = "拥有糖果: " + GameController.GetCurrentHallowCoin();
    }

    //任务部分
    public void InitMissionItem()//初始化任务信息
    {

        // Exactly three rows are built, types 0, 1 and 2, so HallowMissionItemDataList needs at
        // least three entries.
        for (int i = 0; i < 3; i++)
        {
            HallowMissionItem go = Instantiate(MissionPrefabs, MissionContent);
            go.InitCell(i);
            go.UpdateCell();
            MissionList.Add(go);
        }
        for (int i = 0; i < MissionList.Count; i++)
        {
            // Finished types move to the end of the layout, in type order.
            if (GameAlgorithm.HallowMissionItemDataList[i].isMax == true)
			{
                MissionList[i].transform.SetAsLastSibling();
            }
        }
        UpdateMissilonCell();
    }
    /// <summary>
    /// Set by MissilonLevelUp and read by both reward-popup buttons, so each payout uses the last
    /// mission step.
    /// </summary>
    HallowMissionInfo CurrentInfo;
    int rewardNum;
    private void MissilonLevelUp(string keyName, CEventObj CEventObj)
    {
        HallowMission missionProgress = GameAlgorithm.HallowMissionItemDataList[CEventObj.MissionType];

        // Each task type owns MissionLength consecutive entries in HallowMissionInfoList, as
        // HallowMissionItem shows them. For example, type 1 at Index 2 reads entry 1*5+2 = 7.
        CurrentInfo = GameAlgorithm.HallowMissionInfoList[CEventObj.MissionType * MissionLength + missionProgress.Index];
        // The reward is read at the current Index before it advances: at Index 4 with
        // MissionLength 5, Index then becomes 5 and the type is marked max.
        rewardNum = CurrentInfo.RewardNum;
        missionProgress.Index += 1;
        if (missionProgress.Index >= MissionLength)
        {
            missionProgress.Index = MissionLength;
            missionProgress.isMax = true;
        }
        AdsReward_Txt.text = rewardNum + "糖果";
        SDKSupervisorDemo.NewDesignEvent("halloween_task_click" + CurrentInfo.Id);
        // The updated progress is stored back in the list before the popup opens.
        GameAlgorithm.HallowMissionItemDataList[CEventObj.MissionType] = missionProgress;
        OpenAdsPanel();
    }
    public void UpdateMissilonCell()
    {
        for (int i = 0; i < MissionList.Count; i++)
        {
            MissionList[i].UpdateCell();
        }
    }
    Tweener adsPanelTween;
    /// <summary>
    /// 打开广告面板
    /// </summary>
    public void OpenAdsPanel()
    {
        HallowMissionAdsPanelTr.gameObject.SetActive(true);
        HallowMissionAdsPanelTr.transform.localScale = Vector2.zero;
        // The popup starts at scale 0 and grows with an elastic ease; polling and the
        // ad-button-shown log begin only when the grow finishes.
        adsPanelTween = HallowMissionAdsPanelTr.DOScale(1, 0.5f).SetEase(Ease.OutElastic).OnComplete(()=> {
         	CheckMissionAds();
          	SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励","halloween_task" });
        });
    }
    public void CheckMissionAds()
    {
        // With a video ready the button is enabled and the null material restores the default UI
        // material; otherwise the button is greyed and disabled.
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            AdsMissionBtn.interactable = true;
            AdsMissionBtn.image.material = null;
        }
        else
        {
            ImageGrey.OnImageGrey(AdsMissionBtn.image);
            AdsMissionBtn.interactable = false;
        }
        // Each run asks the scheduler to run it again under the name CheckMissionAds, so polling
        // ends only through UnSchedule with that name.
        GameController._instance.mLogicScheduler.Schedule(CheckMissionAds, 1, "CheckMissionAds");
    }
    public void CloseAdsPanel()//关闭广告面板
    {
        // The panel is turned off before the shrink tween runs, so the scale-down is never seen,
        // but its OnComplete still stops the polling and refreshes the rows. A grow tween still
        // running is killed, or its end would start the polling again.
        adsPanelTween.Kill();
        HallowMissionAdsPanelTr.gameObject.SetActive(false);
        // When isClosing is true, the method returns before the shrink is set up, so that tween's
        // OnComplete never runs.
        if (isClosing)
        {
            return;
        }
        HallowMissionAdsPanelTr.DOScale(0, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
        {
            GameController._instance.mLogicScheduler.UnSchedule("CheckMissionAds");
            UpdateMissilonCell();
        });
    }
    public void DoubleReward()
    {
	    SDKSupervisorDemo.NewDesignEvent("halloween_task_double" + CurrentInfo.Id);
        // Polling is stopped here too, so it stops even when CloseAdsPanel returns early.
        GameController._instance.mLogicScheduler.UnSchedule("CheckMissionAds");
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] {
                    GameController.GetUiLevel().ToString(),"video","多倍奖励","halloween_task" });
        // Pays twice the stored reward, so 30 becomes 60, with no separate base payment on this
        // path.
        GameController.AddHallowCoin(rewardNum * 2, "sugar_shop");
        UpdateShopUiInfo();
        UpdateMissilonCell();
        CloseAdsPanel();
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] {
                    GameController.GetUiLevel().ToString(),"video", "多倍奖励","halloween_task" });
        SDKSupervisorDemo.NewDesignEvent("halloween_task_ad_callback" + CurrentInfo.Id);
    }

    public 	void OpenIntroPanel()
   	{
      	// The intro grows from scale 0 with an elastic ease, as the reward popup does.
      	IntroduPanel.transform.localScale = Vector2.zero;
      	IntroduPanel.SetActive(true);
      	IntroduPanel.transform.DOScale(1, 0.5f).SetEase(Ease.OutElastic);
   	}
    public void CloseIntroPanel()
    {
        // The intro is deactivated only after its 0.2 s shrink finishes.
        IntroduPanel.transform.DOScale(0, 0.2f).SetEase(Ease.Linear).OnComplete(()=> { 
        IntroduPanel.SetActive(false);
        });
    }
    public void ChangeContent(string conentTag)
    {
        _conentTag = conentTag;
        // Tags must match exactly, including the "Misson" spelling the callers use; any other tag
        // just stores the tag and refreshes.
        switch (conentTag)
        {
            case "Shop":
                {
                    MissionScrollView.gameObject.SetActive(false);
                    ShopScrollView.gameObject.SetActive(true);
                    MissionBtn.image.color = darkColorBtn;
                    ShopBtn.image.color = lightColorBtn;
                    Task_Tip_Txt.gameObject.SetActive(false);
                    // Switching to the shop scrolls its list back to the start position.
                    ShopContentRect.anchoredPosition = Vector2.zero;
                    break;
                }
            case "Misson":
                {
                    MissionScrollView.gameObject.SetActive(true);
                    ShopScrollView.gameObject.SetActive(false);
                    MissionBtn.image.color = lightColorBtn;
                    ShopBtn.image.color = darkColorBtn;
                    Task_Tip_Txt.gameObject.SetActive(true);
                    break;
                }
        }
        // Every switch refreshes the candy text, the mission rows and the cells, whichever tab is
        // shown.
        UpdateShopUiInfo();
        UpdateMissilonCell();
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateCellInfo");
    }

    public void OpenPanel()
    {
        bgItem.gameObject.SetActive(true);
        // Raises the open-window count; ClosePanel lowers it by one after its close animation.
        GameController.WindowsCount(1);
        // Moves the panel down by Config.cameraSizeOffset for showing; ClosePanel parks it at
        // (5000, 5000).
        transform.position = -Vector2.up * Config.cameraSizeOffset;
        selfRectTr.transform.localScale = Vector2.zero;
        selfRectTr.gameObject.SetActive(true);
        NormalUIShow.Show(selfRectTr).SetEase(Ease.OutElastic);
        // The intro opens automatically only until the first-open flag has been set to true.
        if (!GameController._instance.isFirstOpenHallowPanel())
        {
            OpenIntroPanel();
            GameController._instance.SetIsFirstOpenHallowPanel(true);
        }
        // The panel always opens on the shop tab.
        ChangeContent("Shop");
        LastDayTip_Txt.text = "活动时间：" + GameAlgorithm.hallowData.StartTimeDate + "~" + ADS.Instance._canvas_Main_Ctrl.EndHallowTime + "\n活动期间，抓到蝙蝠，南瓜头，幽灵，可获得糖果，糖果可用于兑换奖励！";
        CommonFlowEventMonitor._ins.DispatchDBEvent("UpdateCellInfo");
    }
    public void ClosePanel()
    {
        switch (_conentTag)
        {
            case "Shop":
                SDKSupervisorDemo.NewDesignEvent("halloween_shop_close");
                break;
            case "Misson":
                SDKSupervisorDemo.NewDesignEvent("halloween_task_close");
                break;

        }
        SoundManager.MSoundManager.PlaySound("se");
        // Hiding, the window-count decrement and the move away all run only in the close
        // animation's callback.
        ClosePanelAnimation(delegate
        {
            bgItem.gameObject.SetActive(false);
            GameController.WindowsCount(-1);
            selfRectTr.gameObject.SetActive(false);
            transform.position = Vector2.one * 5000;
        });
    }

    private void OpenShopMissionRedPoint(bool isOpenShop, bool isOpenMission)
    {
        GameController._instance.OpenCloseGameObject(ShopRedPoint, isOpenShop);
        GameController._instance.OpenCloseGameObject(MissionRedPoint, isOpenMission);
    }

    public void CloseOpenMissionShopRedPoint(string key, CEventObj eventObj)
    {
        // The event carries the wanted visibility of both red dots.
        OpenShopMissionRedPoint(eventObj.isOpenHallowShopRedPoint, eventObj.isOpenHallowMissionRedPoint);
    }
}
