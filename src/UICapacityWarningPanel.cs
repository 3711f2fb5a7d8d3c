/*
 * Drives a pop-up that warns the player when battery production and sales are out of balance and
 * offers a one-minute capacity buff for watching a video ad. OnShow stores the stage string and
 * picks the matching buff from GameAlgorithm.BaseBuffDic. It then fills the texts and starts a
 * self-rescheduling check that keeps the ad button and cooldown display current. ClickWatchAds and
 * the mask click both stop that check by its scheduler name and hide the panel. The stage string
 * stored by OnShow decides which buff ClickWatchAds sets and dispatches.
 */
using CommonWorkFlow;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 电池生产系统提示面板UI控制脚本
/// 该脚本包含提示文本、增益按钮及增益提示文本的文字内容和展示方式
/// </summary>
public class UICapacityWarningPanel : MonoBehaviour
{
    /// <summary>
    /// Each UI reference is found once in Awake by a fixed child path under this object's
    /// transform, so renaming those children in the prefab changes what these fields find.
    /// </summary>
    private Text BuffDescriptText;                          // 说明文本
    private Text BuffTitle;                                 // 按钮文本
    private Text BuffTips;                                  // 提示文本
    private Text AdsBtnTitle;                               // 广告按钮文本
    private Text cdTimeText;                                // 冷却文本
    private Button BuffAdsBtn;                              // 广告按钮
    private Image BuffAdsCDImg;                             // 冷却进度条
    private GameController _gamecontroller;                 // 游戏控制器

    // 弹窗表现增益类型
    private BaseBuff buffOver;                              // 溢出增益
    /// <summary>
    /// Only assigned in OnShow, so ClickWatchAds depends on OnShow having run for the same stage
    /// first.
    /// </summary>
    private BaseBuff buffLow;                               // 不足增益

    /// <summary>
    /// Holds one of the two Chinese stage strings compared in the switches below; any other value
    /// makes those switches do nothing.
    /// </summary>
    private string _currentStage;                           // 当前阶段

    // 状态文本表现
    private string StrOverCapacity = "当前电池生产速度远大于销售速度，请升级电池储存区";
    private string StrLowCapacity = "当前电池销售速度远大于生产速度，请升级生产线上的仓鼠或解锁新的生产线";
    private string StrBuffTipOver = "一分钟内获得双倍电池容量?";
    private string StrBuffTipLow = "一分钟内不消耗电量生产电池?";

    /// <summary>
    /// One event object is reused for every dispatch, and its baseBuff field is overwritten before
    /// each one.
    /// </summary>
    private CEventObj ceObj = new CEventObj();              // 传入baseBuff

    // 初始化
    private void Awake()
    {
        BuffDescriptText = transform.Find("PanelInfoBuffBtn/BG/Image/DescriptText").GetComponent<Text>();
        BuffTitle = transform.Find("PanelInfoBuffBtn/Text").GetComponent<Text>();
        BuffTips = transform.Find("PanelInfoBuffBtn/BuffTips").GetComponent<Text>();
        BuffAdsBtn = transform.Find("PanelInfoBuffBtn/BuffAdsBtn").GetComponent<Button>();
        AdsBtnTitle = transform.Find("PanelInfoBuffBtn/BuffAdsBtn/title").GetComponent<Text>();
        BuffAdsCDImg = transform.Find("PanelInfoBuffBtn/BuffAdsCDBtn").GetComponent<Image>();
        cdTimeText = BuffAdsCDImg.transform.Find("time").GetComponent<Text>();

        // The cooldown overlay is greyed once here, and later only shown or hidden by the loop
        // check.
        ImageGrey.OnImageGrey(BuffAdsCDImg);

        _gamecontroller = GameController._instance;

        // 加入监听
        BuffAdsBtn.onClick.AddListener(ClickWatchAds);
    }

    /// <summary>
    /// 展示提示面板
    /// </summary>
    /// <param name="state">当前阶段</param>
    public void OnShow(string state)
    {
        this.gameObject.SetActive(true);
        // Stored before the switch, so even an unmatched stage is remembered, but then no text is
        // set and the loop check is not started.
        _currentStage = state;

        // 根据阶段展示文字
        switch (state)
        {
            case "产能不足":
                buffLow = GameAlgorithm.BaseBuffDic[BaseBuffType.LowCapacity.ToString()];

                // The "show" analytics event is only logged when the shared capacity cooldown has
                // run out and this buff has no time left, that is, when the offer can actually be
                // taken.
                if (GameAlgorithm.CapacityBuffCdTime <= 0 && buffLow.Duration <= 0)
                {
                    SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" },
                    new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "capacityBuff_Infinite" });
                    SDKSupervisorDemo.NewDesignEvent("capacityBuff_infinite_show");
                }

                // The stage string itself becomes the visible title text.
                openBuffPanelInfo(state, StrLowCapacity, StrBuffTipLow);
                break;
            case "产能过剩":
                buffOver = GameAlgorithm.BaseBuffDic[BaseBuffType.OverCapacity.ToString()];

                if (GameAlgorithm.CapacityBuffCdTime <= 0 && buffOver.Duration <= 0)
                {
                    SDKSupervisorDemo.NewDesignEvent("capacityBuff_doubleBattery_show");
                    SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" },
                    new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "capacityBuff_DoubleBattery" });
                }

                openBuffPanelInfo(state, StrOverCapacity, StrBuffTipOver);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// 打开增益界面
    /// </summary>
    /// <param name="buffTitle">增益弹框标题,bufftype.toString</param>
    /// <param name="desStr">描述文字</param>
    /// <param name="tipStr">是否花费提示</param>
    private void openBuffPanelInfo(string buffTitle, string desStr, string tipStr)
    {
        BuffTitle.text = buffTitle;
        BuffDescriptText.text = desStr;
        BuffTips.text = tipStr;

        LoopCheckCapacityBuffAdsAdsBtn();
    }

    /// <summary>
    /// 循环检查增益广告按钮
    /// </summary>
    public void LoopCheckCapacityBuffAdsAdsBtn()
    {
        // 检查广告按钮是否可用
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            // Any stage other than the low-capacity one gets the double-capacity label, including
            // an unset stage.
            AdsBtnTitle.text = _currentStage == "产能不足" ? "无限电量" : "双倍容量";
            _gamecontroller.CloseOpenButton(true, BuffAdsBtn, BuffAdsBtn.image);
       
        }
        else
        {
            // When no video ad is loaded, the button is switched off and shows a loading label
            // until a later tick finds an ad.
            _gamecontroller.CloseOpenButton(false, BuffAdsBtn, BuffAdsBtn.image);
            AdsBtnTitle.text = "加载中...";
        }

        if (GameAlgorithm.CapacityBuffCdTime > 0)
        {
            // Example: a cooldown of 125 gives 125 % 3600 / 60 = 2 minutes and 125 % 60 = 5
            // seconds, shown as "02:05". Whole hours are dropped, so 3725 also shows "02:05".
            int totalM = GameAlgorithm.CapacityBuffCdTime % (60 * 60) / 60;
            int totalS = GameAlgorithm.CapacityBuffCdTime % 60 % 60;

            cdTimeText.text = string.Format("{0}:{1}", totalM.ToString("00"), totalS.ToString("00"));
        }

        // The overlay shows only while the cooldown is positive, so when it reaches zero the timer
        // text stays at its last value but is hidden.
        _gamecontroller.OpenCloseGameObject(BuffAdsCDImg.gameObject, GameAlgorithm.CapacityBuffCdTime > 0);

        // Re-queues this method 0.3 seconds later under a fixed name. The loop keeps polling until
        // one of the two close paths unschedules that same name.
        _gamecontroller.mLogicScheduler.Schedule(LoopCheckCapacityBuffAdsAdsBtn, 0.3f, "LoopCheckCapacityBuffAdsAdsBtn");
    }

    /// <summary>
    /// 点击观看广告按钮--增益相关
    /// </summary>
    public void ClickWatchAds()
    {
        // The sound plays for every click, even when the stage matches neither case.
        CommonWorkFlow.SoundManager.MSoundManager.PlaySound("se", 1f);

        switch (_currentStage)
        {
            case "产能不足":                
                SDKSupervisorDemo.NewDesignEvent("capacityBuff_infinite_click");
                SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" },
                    new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "capacityBuff_Infinite" });
                // The last two entries are passed as "0". The first four match the analytics
                // fields logged just above.
                SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "capacityBuff_Infinite", "0", "0" });

                break;
            case "产能过剩":                
                SDKSupervisorDemo.NewDesignEvent("capacityBuff_doubleBattery_click");
                SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" },
                    new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "capacityBuff_DoubleBattery" });
                SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "capacityBuff_DoubleBattery", "0", "0" });

                break;
            default:
                break;
        }

        // A separate switch grants the buff after the click events have been logged for the same
        // stage.
        switch (_currentStage)
        {
            case "产能不足":
                // Sets 60 seconds, matching the "within one minute" tip text, then stores the buff
                // back under the same key so readers of the dictionary see the new duration.
                buffLow.Duration = 60;
                GameAlgorithm.BaseBuffDic[BaseBuffType.LowCapacity.ToString()] = buffLow;
                ceObj.baseBuff = buffLow;
                // Listeners of "CapacityAddBaseBuff" receive the buff through ceObj.
                CommonFlowEventMonitor._ins.DispatchDBEvent("CapacityAddBaseBuff", ceObj);

                SDKSupervisorDemo.NewDesignEvent("capacityBuff_infinite_click_callback");
                SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" },
                    new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "capacityBuff_Infinite" });
                // A pair of get and cost item events is logged with identical values, so the
                // granted buff counts as both gained and used.
                SDKSupervisorDemo._ins.log2TT("gt_get_items", new string[] { "lev", "item_type", "item_name", "method", "item_num" },
                    new string[] { GameController.GetUiLevel().ToString(), "随机事件道具", "无限电量", "随机出现", "1" });
                SDKSupervisorDemo._ins.log2TT("gt_cost_items", new string[] { "lev", "item_type", "item_name", "method", "item_num" },
                    new string[] { GameController.GetUiLevel().ToString(), "随机事件道具", "无限电量", "随机出现", "1" });
                break;
            case "产能过剩":
                // Same steps as the low-capacity branch, using the over-capacity key and item
                // name.
                buffOver.Duration = 60;
                GameAlgorithm.BaseBuffDic[BaseBuffType.OverCapacity.ToString()] = buffOver;
                ceObj.baseBuff = buffOver;
                CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("CapacityAddBaseBuff", ceObj);

                SDKSupervisorDemo.NewDesignEvent("capacityBuff_doubleBattery_click_callback");
                SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" },
                    new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "capacityBuff_DoubleBattery" });
                SDKSupervisorDemo._ins.log2TT("gt_get_items", new string[] { "lev", "item_type", "item_name", "method", "item_num" },
                    new string[] { GameController.GetUiLevel().ToString(), "随机事件道具", "双倍电池容量", "随机出现", "1" });
                SDKSupervisorDemo._ins.log2TT("gt_cost_items", new string[] { "lev", "item_type", "item_name", "method", "item_num" },
                    new string[] { GameController.GetUiLevel().ToString(), "随机事件道具", "双倍电池容量", "随机出现", "1" });
                break;
            default:
                break;
        }

        // 停止循环
        _gamecontroller.mLogicScheduler.UnSchedule("LoopCheckCapacityBuffAdsAdsBtn");
        // 弹窗关闭
        this.gameObject.SetActive(false);
        // 显示广告按钮
        ADS.Instance._canvas_Main_Ctrl.ShowOrHideCapaticyWarningButton();
    }

    /// <summary>
    /// 点击遮罩层关闭弹框
    /// </summary>
    public void OnCapacityWarningMaskTriggerClick()
    {
        CommonWorkFlow.SoundManager.MSoundManager.PlaySound("se", 1f);
        // Closing through the mask grants no buff and logs nothing. It only stops the loop and
        // hides the panel, so the next OnShow starts fresh.
        _gamecontroller.mLogicScheduler.UnSchedule("LoopCheckCapacityBuffAdsAdsBtn");
        this.gameObject.SetActive(false);
    }
}
