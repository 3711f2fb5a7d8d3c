/*
 * Runs a two-tab reward window. One tab lets the player watch a video ad for a weighted-random
 * diamond award, limited by a daily count and a cooldown; the other tab hosts a
 * LuckyTurnablePanel. Open picks the starting tab from two availability flags, ChangeContent
 * toggles the tab objects and runs OnShow or opens the turntable, and OnCloseButtonClick undoes
 * Open in its close-animation callback. The daily count, cooldown and countdown text sit in
 * ADS.Instance and its _userData, which OnShow, OnADSButtonClick and the per-frame
 * UpdateAdsButtonState read and write. Server time from Config.webTicks decides the day rollover,
 * and a red-point check reschedules itself through mLogicScheduler until the window closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using CommonWorkFlow.HexColor;

public class UIDiamondPanel : NormalPanel
{
    private Button closeButton;
    private Button adsButton;
    private Button checkWebSureButton;

    private Button RewardAdsButton;
    private Button CloseRewardObjButton;

    private Text timeText;
    private Text descriptText;
    private Text rewardTxt;

    private GameObject buttonState;
    private GameObject requestWebObj;
    private GameObject checkWebObj;

    private GameObject RedPointDiamondObj;
    private GameObject RedPointLuckyObj;

    private Text buttonText;
    private Image buttonImage;
    private RectTransform CrossExtensionPoint;

    /// <summary>
    /// Sum of every slotChance in _diamondEnvelopesDataList, computed once in Awake.
    /// RequireDiamondCount draws below it, so the list must already be loaded when Awake runs.
    /// </summary>
    private float totalWeigth;
    private Animation _buttonAnimation;

    private Button DianondLBtn;
    private Button LuckyRBtn;

    private bool isLoadingWebRequest;
    private LuckyTurnablePanel luckTurnablePanel;

    private GameObject PanelInfoLObj;
    private GameObject BGToggleL;
    private GameObject BGToggleR;

    private GameObject GetRewardObj;

    private GameObject GrafLuck;
    private GameObject GrafDianomd;

    private int awardCount;
    /// <summary>
    /// Written to diamondADSCD after a claim that still leaves chances. It is public, so Unity
    /// serializes it and an Inspector value replaces the 300.
    /// </summary>
    public int totalCDTime = 300;
    private string timeStr;
    private TimeSpan ts;

    /// <summary>
    /// Set by CheckLuckDiamondRedPointTipStage and read by Open to choose the starting tab.
    /// </summary>
    bool isCanOpenDiamond = false;
    bool isCanOpenLuck = false;

    /// <summary>
    /// Passed to ShowCrossExtension_View each time OnShow finds server time.
    /// </summary>
    CrossExtenstionPosition _crossExtenstionPosition = CrossExtenstionPosition.diamond;

    /// <summary>
    /// Name last passed to ChangeContent; the close callback reads it to choose which close event
    /// to send.
    /// </summary>
    string _currentTagName = string.Empty;

    /// <summary>
    /// Caches children by fixed hierarchy paths. If any child is renamed or moved, transform.Find
    /// returns null and Awake throws on the following member access, so the prefab layout and these
    /// strings must change together.
    /// </summary>
    void Awake()
    {
        PanelInfoLObj = transform.Find("PanelInfoL").gameObject;

        closeButton = transform.Find("Panel/CloseButton").GetComponent<Button>();
        adsButton = transform.Find("PanelInfoL/AdsButton").GetComponent<Button>();
        CrossExtensionPoint = transform.Find("PanelInfoL/CrossExtensionPoint").GetComponent<RectTransform>();
        timeText = adsButton.transform.Find("TimeText").GetComponent<Text>();
        buttonState = adsButton.transform.Find("ButtonState").gameObject;
        buttonText = buttonState.transform.Find("Text").GetComponent<Text>();
        buttonImage = buttonState.transform.Find("Image").GetComponent<Image>();
        descriptText = transform.Find("PanelInfoL/DecriptsText").GetComponent<Text>();
        _buttonAnimation = adsButton.GetComponent<Animation>();

        requestWebObj = transform.Find("RequestWebView").gameObject;
        checkWebObj = requestWebObj.transform.Find("CheckWeb").gameObject;
        checkWebSureButton = checkWebObj.transform.Find("Button").GetComponent<Button>();

        DianondLBtn = transform.Find("Panel/ToggleInfo/DianondL").GetComponent<Button>();
        LuckyRBtn = transform.Find("Panel/ToggleInfo/LuckyR").GetComponent<Button>();

        GrafLuck = LuckyRBtn.transform.Find("Graf").gameObject;
        GrafDianomd = DianondLBtn.transform.Find("Graf").gameObject;

        // RedPointLuckyObj is the dot under DianondL and RedPointDiamondObj the one under LuckyR,
        // matching which tab each of those buttons opens.
        RedPointLuckyObj = transform.Find("Panel/ToggleInfo/DianondL/RedPoint").gameObject;
        RedPointDiamondObj = transform.Find("Panel/ToggleInfo/LuckyR/RedPoint").gameObject;

        BGToggleL = transform.Find("Panel/ToggleInfo/DianondL/BGToggle").gameObject;
        BGToggleR = transform.Find("Panel/ToggleInfo/LuckyR/BGToggle").gameObject;

        luckTurnablePanel = transform.Find("PanelInfoR").GetComponent<LuckyTurnablePanel>();

        // The confirm button on the no-server-time notice closes the window through the same path
        // as the close button, then sends its own event.
        checkWebSureButton.onClick.AddListener(() => {
            MSoundManager.PlaySound("se", 1);
            OnCloseButtonClick();
            SDKSupervisorDemo.NewDesignEvent("diamondBonus_btn_closeWithChance");
        });
        closeButton.onClick.AddListener(OnCloseButtonClick);

        adsButton.onClick.AddListener(OnADSButtonClick);

        // The button at DianondL switches to the Luck tab and the button at LuckyR switches to the
        // Diamond tab.
        DianondLBtn.onClick.AddListener(OnClickLuck);
        LuckyRBtn.onClick.AddListener(OnclickDiamond);

        // With an empty list the total stays 0, and RequireDiamondCount then returns 0.
        for (int i = 0; i < GameAlgorithm._diamondEnvelopesDataList.data.Count; i++)
        {
            totalWeigth += GameAlgorithm._diamondEnvelopesDataList.data[i].slotChance;
        }
    }

    /// <summary>
    /// Starts by showing the loading overlay. If server time is known, it rolls the daily count
    /// over, hides the overlay and shows the cross-extension view. If server time is not known, the
    /// overlay stays up with the CheckWeb notice, whose button is the way out.
    /// </summary>
    public void OnShow()
    {

        SDKSupervisorDemo.NewDesignEvent("diamondBonus_btn_click");
        SDKSupervisorDemo.NewDesignEvent("diamondBonus_window_appear");

        SDKSupervisorDemo._ins.log2TT("gt_ad_button_show",
            new string[] { "lev", "ad_type", "ad_position_type", "ad_position" },
            new string[] { GameController.GetUiLevel().ToString(), "video", "获取钻石", "diamond_Slot" });

        checkWebObj.SetActive(false);
        requestWebObj.SetActive(true);
        isLoadingWebRequest = true;

        // Server time counts as known only when webTicks is positive and webTimeStr is not empty.
        if (Config.webTicks > 0 && Config.webTimeStr != string.Empty)
        {
            // webTicks is read as whole seconds, since one second is 10,000,000 DateTime ticks of
            // 100 ns.
            DateTime now = new DateTime(Config.webTicks * 10000000);
            string time = now.ToString("yyyy/MM/dd");
            // Seconds left until midnight of the server day. Example: at 22:30:00 this is 86400 -
            // (79200 + 1800 + 0) = 5400.
            Config.beijing_Diamond = 24 * 60 * 60 -
                (now.Hour * 3600 + now.Minute * 60 + now.Second);

            // A changed yyyy/MM/dd string means a new server day, so five chances are restored and
            // the day is stored. On the same day with no chances left, the countdown is started in
            // mode 1, the mode OnADSButtonClick also uses once the last chance is spent.
            if (time != ADS.Instance._userData.diamondTimeStr)
            {
                ADS.Instance._userData.diamondGainCount = 5;
                ADS.Instance._userData.diamondTimeStr = time;
            }
            else if (ADS.Instance._userData.diamondGainCount <= 0)
            {
                ADS.Instance.StartUpdateDiamondCDTimeText(1);
            }

            // Hides the label and icon at once; UpdateAdsButtonState re-evaluates the same state
            // every frame.
            if (ADS.Instance._userData.diamondADSCD > 0 || ADS.Instance._userData.diamondGainCount <= 0)
            {
                if (buttonState.activeSelf)
                {
                    buttonState.SetActive(false);
                }
            }

            if (ADS.Instance._userData.diamondADSCD > 0)
            {
                SDKSupervisorDemo.NewDesignEvent("diamondBonus_window_coldDown");
            }
            if (ADS.Instance._userData.diamondGainCount <= 0)
            {
                SDKSupervisorDemo.NewDesignEvent("diamondBonus_window_noChance");
            }

            requestWebObj.SetActive(false);
            isLoadingWebRequest = false;
            // Placement uses CrossExtensionPoint's world x and its rect height, both truncated to
            // int. The close callback hides the view again.
            ADS.Instance._canvas_Main_Ctrl.ShowCrossExtension_View((int)CrossExtensionPoint.position.x, (int)CrossExtensionPoint.rect.height, _crossExtenstionPosition);
        }
        else
        {
            checkWebObj.SetActive(true);
        }

        // Replaces any award text left by an earlier claim each time the tab is shown.
        descriptText.text = "拆开红包，随机获得10~100钻";

    }

    /// <summary>
    /// The award is granted directly after the logging calls in this method. Nothing here waits for
    /// an ad-finished callback. The two guards repeat the states in which UpdateAdsButtonState
    /// disables the button.
    /// </summary>
    void OnADSButtonClick()
    {
        if (ADS.Instance._userData.diamondGainCount <= 0)
        {
            return;
        }

        if (ADS.Instance._userData.diamondADSCD > 0)
        {
            return;
        }
        MSoundManager.PlaySound("se", 1);

        SDKSupervisorDemo._ins.log2TT("gt_ad_button_click",
            new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" },
            new string[] { GameController.GetUiLevel().ToString(), "video", "获取钻石", "diamond_Slot", "0", "0" });

        SDKSupervisorDemo.NewDesignEvent("diamondBonus_adsBtn_click");

        SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "获取钻石", "diamond_Slot", "0", "0" });

        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end",
            new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" },
            new string[] { GameController.GetUiLevel().ToString(), "video", "获取钻石", "diamond_Slot", "0", "0" });

        // Spending the last chance starts the mode 1 countdown without setting a cooldown.
        // Otherwise diamondADSCD gets totalCDTime and the mode 0 countdown starts. Example: 2 left
        // becomes 1, so diamondADSCD becomes 300 with the default value.
        ADS.Instance._userData.diamondGainCount--;

        if (ADS.Instance._userData.diamondGainCount <= 0)
        {
            ADS.Instance.StartUpdateDiamondCDTimeText(1);
        }
        else
        {
            ADS.Instance._userData.diamondADSCD = totalCDTime;
            ADS.Instance.StartUpdateDiamondCDTimeText(0);
        }

        // The award is drawn and added before the description and any event below, so they all
        // report this award.
        awardCount = RequireDiamondCount();
        GameController.AddDiamond(awardCount);

        descriptText.text = "获得钻石:" + awardCount;

        ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_Diamond();

        ADS.Instance.PlayAnimation_Gather(2);

        SDKSupervisorDemo.NewDesignEvent("diamondBonus_ads_end:2");
        SDKSupervisorDemo.NewDesignEvent("diamondBonus_diamond_get:2");
        // The suffix is derived from the remaining count. For example, 4 chances left gives
        // diamondBonus_open_1.
        SDKSupervisorDemo.NewDesignEvent("diamondBonus_open_" + (5 - ADS.Instance._userData.diamondGainCount));

        // Only awards above zero send a per-amount event, so a 0 from RequireDiamondCount sends
        // none.
        if (awardCount > 0 && awardCount <= 30)
        {
            SDKSupervisorDemo.NewDesignEvent("diamondBonus_num_" + awardCount);
        }
        if (awardCount > 30 && awardCount <= 70)
        {
            SDKSupervisorDemo.NewDesignEvent("diamondBonus_num_" + awardCount);
        }
        if (awardCount > 70 && awardCount <= 7000000)
        {
            SDKSupervisorDemo.NewDesignEvent("diamondBonus_num_" + awardCount);
        }

        SDKSupervisorDemo._ins.log2TT("gt_get_coins",
            new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" },
            new string[] { GameController.GetUiLevel().ToString(), "钻石", "diamond_Slot", awardCount.ToString(), "0", GameController.GainUserData().diamondCount.ToString(), "0" });
    }

    /// <summary>
    /// The button is driven by polling shared state each frame rather than by events.
    /// </summary>
    void Update()
    {
        UpdateAdsButtonState();
    }

    /// <summary>
    /// 计时是否结束
    /// </summary>
    private void UpdateAdsButtonState()
    {
        // Three states follow. With chances and no cooldown, the button is ready, or greyed when
        // no video ad is available. With chances and a running cooldown, timeStr is shown. With no
        // chances, timeStr1 is shown.
        buttonText.text = "试试手气";
        buttonText.color = HexColor.HexToColor("FED15CFF");

        if (ADS.Instance._userData.diamondGainCount > 0)
        {
            if (ADS.Instance._userData.diamondADSCD <= 0)
            {

                if (!buttonState.activeSelf)
                {
                    buttonState.SetActive(true);
                }

                timeText.text = string.Empty;

                if (SDKSupervisorDemo._ins.HasVideoADS)
                {
                    // The interactable flag also serves as a marker, so greying and un-greying run
                    // once per change of state, not every frame. Setting the three materials to
                    // null is how this branch restores the button's look.
                    if (!adsButton.interactable)
                    {
                        adsButton.interactable = true;
                        adsButton.image.material = null;
                        buttonImage.material = null;
                        buttonText.material = null;
                    }
                    if (!_buttonAnimation.isPlaying)
                    {
                        _buttonAnimation.Play();
                    }
                }
                else
                {
                    if (adsButton.interactable)
                    {
                        // This branch greys buttonImage and buttonText as well as the button,
                        // while the cooldown branches below grey only adsButton.image.
                        UIUtility.OnImageGrey(buttonImage);
                        UIUtility.OnTextGrey(buttonText);
                        adsButton.interactable = false;
                        UIUtility.OnImageGrey(adsButton.image);

                    }
                    if (_buttonAnimation.isPlaying)
                    {
                        _buttonAnimation.Stop();

                    }

                    // Stop leaves the button at whatever scale the animation had reached, so the
                    // scale is set back to one here.
                    if (_buttonAnimation.transform.localScale != Vector3.one)
                        _buttonAnimation.transform.localScale = Vector3.one;


                }


            }
            else
            {
                timeText.text = ADS.Instance.timeStr;

                if (_buttonAnimation.isPlaying)
                {
                    _buttonAnimation.Stop();
                }

                if (_buttonAnimation.transform.localScale != Vector3.one)
                    _buttonAnimation.transform.localScale = Vector3.one;

                if (buttonState.activeSelf)
                {
                    buttonState.SetActive(false);
                }

                if (adsButton.interactable)
                {
                    adsButton.interactable = false;
                    UIUtility.OnImageGrey(adsButton.image);

                }
            }
        }
        else
        {
            timeText.text = ADS.Instance.timeStr1;
            if (_buttonAnimation.isPlaying)
            {
                _buttonAnimation.Stop();
            }

            if (_buttonAnimation.transform.localScale != Vector3.one)
                _buttonAnimation.transform.localScale = Vector3.one;

            if (buttonState.activeSelf)
            {
                buttonState.SetActive(false);
            }

            if (adsButton.interactable)
            {
                adsButton.interactable = false;
                UIUtility.OnImageGrey(adsButton.image);

            }
        }
    }

    /// <summary>
    /// Weighted pick: a float is drawn in [0, totalWeigth], and cumulative slotChance is added up
    /// until the draw falls below it. An int is then drawn in that entry's min..max; the +1 is
    /// there because the int overload of Random.Range excludes its upper bound. Example: weights
    /// 50, 30, 20 with a draw of 65 pass 50 and stop at 80, the second entry. If no entry matches,
    /// as with an empty list or a draw equal to the total, the method returns 0.
    /// </summary>
    private int RequireDiamondCount()
    {
        float random = UnityEngine.Random.Range(0, totalWeigth);
        float maxWeigth = 0;
        int numDiamond = 0;
        for (int i = 0; i < GameAlgorithm._diamondEnvelopesDataList.data.Count; i++)
        {
            maxWeigth += GameAlgorithm._diamondEnvelopesDataList.data[i].slotChance;
            if (random < maxWeigth)
            {
                numDiamond = UnityEngine.Random.Range(GameAlgorithm._diamondEnvelopesDataList.data[i].diamondNumMin, GameAlgorithm._diamondEnvelopesDataList.data[i].diamondNumMax + 1);
                return numDiamond;
            }
        }
        return numDiamond;
    }

    public void OpenLuckyPanel()
    {
        luckTurnablePanel.OpenPanel();
    }

    /// <summary>
    /// Moves the panel back to the origin and refreshes the availability flags before choosing a
    /// tab. The Luck tab is chosen only when the turntable is available and the diamond ad is not;
    /// in every other case the Diamond tab opens and OnShow runs.
    /// </summary>
    public void Open()
    {
        GameController.WindowsCount(1);
        transform.localPosition = Vector2.zero;
        PlayPanelAnimation(null);
        CheckLuckDiamondRedPointTipStage();
        if (isCanOpenLuck && !isCanOpenDiamond)
        {
            ChangeContent("Luck");
        }
        else
        {
            ChangeContent("Diamond");
        }
    }
    /// <summary>
    /// conStr Diamond Or Luck
    /// </summary>
    public void ChangeContent(string conStr = "Diamond")
    {
        // The tag is stored even when the name matches no case. Nothing is toggled then, and a
        // later close sends the Diamond close event.
        _currentTagName = conStr;
        switch (conStr)
        {
            case "Diamond":
                {
                    GameController._instance.OpenCloseGameObject(PanelInfoLObj, true);
                    GameController._instance.OpenCloseGameObject(luckTurnablePanel.gameObject, false);
                    GameController._instance.OpenCloseGameObject(BGToggleL, false);
                    GameController._instance.OpenCloseGameObject(BGToggleR, true);
                    GameController._instance.OpenCloseGameObject(GrafLuck, true);
                    GameController._instance.OpenCloseGameObject(GrafDianomd, false);
                    // OnShow runs on every switch to this tab, so the analytics calls in it repeat
                    // each time.
                    OnShow();
                }
                break;
            case "Luck":
                {
                    GameController._instance.OpenCloseGameObject(PanelInfoLObj, false);
                    GameController._instance.OpenCloseGameObject(luckTurnablePanel.gameObject, true);
                    GameController._instance.OpenCloseGameObject(BGToggleL, true);
                    GameController._instance.OpenCloseGameObject(BGToggleR, false);
                    GameController._instance.OpenCloseGameObject(GrafLuck, false);
                    GameController._instance.OpenCloseGameObject(GrafDianomd, true);
                    OpenLuckyPanel();
                }
                break;
        }
    }

    /// <summary>
    /// Tab switches and closing are ignored while IsStartPrizeDraw is true. CheckToggleStage
    /// additionally disables both tab buttons in that state.
    /// </summary>
    void OnClickLuck()
    {
        if (luckTurnablePanel.IsStartPrizeDraw)
        {
            return;
        }
        ChangeContent("Luck");
        MSoundManager.PlaySound("se", 1);
        SDKSupervisorDemo.NewDesignEvent("diamondDraw_show");
    }

    void OnclickDiamond()
    {
        if (luckTurnablePanel.IsStartPrizeDraw)
        {
            return;
        }
        ChangeContent("Diamond");
        MSoundManager.PlaySound("se", 1);
    }

    /// <summary>
    /// The panel moves to (5000, 5000) right away, before the close animation starts, and Open sets
    /// it back to zero.
    /// </summary>
    public void OnCloseButtonClick()
    {
        if (luckTurnablePanel.IsStartPrizeDraw)
        {
            return;
        }
        transform.localPosition = Vector2.one * 5000;

        MSoundManager.PlaySound("se", 1);

        ClosePanelAnimation(() => {
            // The window count is lowered in the callback, which balances the increase in Open.
            GameController.WindowsCount(-1);
            ADS.Instance._canvas_Main_Ctrl.HideCrossExtension_View();
            if (_currentTagName.Equals("Luck"))
            {
                SDKSupervisorDemo.NewDesignEvent("diamondDraw_close");
            }
            else
            {
                SDKSupervisorDemo.NewDesignEvent("diamondBonus_close_click");

                // A close while a chance is ready is split into two events by whether a video ad
                // was available.
                if (ADS.Instance._userData.diamondADSCD <= 0 && ADS.Instance._userData.diamondGainCount > 0)
                {
                    if (SDKSupervisorDemo._ins.HasVideoADS)
                    {
                        SDKSupervisorDemo.NewDesignEvent("diamondBonus_window_closeWithChance1");
                    }
                    else
                    {
                        SDKSupervisorDemo.NewDesignEvent("diamondBonus_window_closeWithChance2");
                    }
                }
            }

            ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_Diamond();
            // Unscheduling by key stops the self-rescheduling red-point check that Open started;
            // the turntable's loop is stopped the same way.
            GameController._instance.mLogicScheduler.UnSchedule("LoopTurntableButton");
            GameController._instance.mLogicScheduler.UnSchedule("CheckLuckDiamondRedPointTipStage");
        });
    }

    /// <summary>
    /// Disabling the Button components stops the tabs from taking clicks during a draw. This only
    /// takes effect when something calls this method again after the draw state changes.
    /// </summary>
    public void CheckToggleStage()
    {
        DianondLBtn.enabled = !luckTurnablePanel.IsStartPrizeDraw;
        LuckyRBtn.enabled = !luckTurnablePanel.IsStartPrizeDraw;
    }


    /// <summary>
    /// Both red points are hidden first and are shown again only through the flags, so a tab that
    /// becomes unavailable loses its dot on the next run.
    /// </summary>
    public void CheckLuckDiamondRedPointTipStage()
    {
        if (GameController.GainUserData().diamondADSCD > 0)
        {
            isCanOpenDiamond = false;
        }
        else
        {
            isCanOpenDiamond = true;
        }
        if (GameAlgorithm.LuckyTurnableUseData.CdTime > 0)
        {
            isCanOpenLuck = false;
        }
        else
        {
            isCanOpenLuck = true;
        }
        GameController._instance.OpenCloseGameObject(RedPointDiamondObj, false);
        GameController._instance.OpenCloseGameObject(RedPointLuckyObj, false);
        if (!isCanOpenDiamond && !isCanOpenLuck)
        {
            RedPointDiamondObj.SetActive(false);
            RedPointLuckyObj.SetActive(false);
        }
        else
        {
            // The first pass only checks the cooldown. These calls further require server time,
            // a count left or a new server day, and an available video ad.
            diamondPanelRedPoint();
            LuckPanelRedPoint();
            GameController._instance.OpenCloseGameObject(RedPointDiamondObj, isCanOpenDiamond);
            GameController._instance.OpenCloseGameObject(RedPointLuckyObj, isCanOpenLuck);
        }
       
        // Reschedules on every call, including the first one from Open, so the check keeps running
        // until the close callback removes this key.
        GameController._instance.mLogicScheduler.Schedule(CheckLuckDiamondRedPointTipStage, 1f, "CheckLuckDiamondRedPointTipStage");
    }

    /// <summary>
    /// Only narrows a true flag; a false flag is never turned back to true. Without server time the
    /// tab counts as unavailable. On a new server day it counts as available whenever a video ad
    /// exists, even though the count itself is reset only in OnShow. Also refreshes
    /// Config.beijing_Diamond the same way OnShow does.
    /// </summary>
    private void diamondPanelRedPoint()
    {
        if (isCanOpenDiamond)
        {
            if (Config.webTicks > 0 && Config.webTimeStr != string.Empty)
            {
                DateTime now = new DateTime(Config.webTicks * 10000000);
                string time = now.ToString("yyyy/MM/dd");
                Config.beijing_Diamond = 24 * 60 * 60 -
                    (now.Hour * 3600 + now.Minute * 60 + now.Second);
                if (time != GameController.GainUserData().diamondTimeStr)
                {
                    if (SDKSupervisorDemo._ins.HasVideoADS)
                    {
                        isCanOpenDiamond = true;
                    }
                    else
                    {
                        isCanOpenDiamond = false;
                    }
                }
                else
                {
                    if (GameController.GainUserData().diamondGainCount > 0)
                    {
                        if (SDKSupervisorDemo._ins.HasVideoADS)
                        {
                            isCanOpenDiamond = true;
                        }
                        else
                        {
                            isCanOpenDiamond = false;
                        }
                    }
                    else
                    {
                        isCanOpenDiamond = false;
                    }
                }
            }
            else
            {
                isCanOpenDiamond = false;
            }
        }
    }

    /// <summary>
    /// Runs the same checks as diamondPanelRedPoint against LuckyTurnableUseData: its day string
    /// and currentDayCount. It also stores the seconds left in the server day in
    /// TurnableBeijingTime.
    /// </summary>
    private void LuckPanelRedPoint()
    {
        if (isCanOpenLuck)
        {
            if (Config.webTicks > 0 && Config.webTimeStr != string.Empty)
            {
                DateTime now = new DateTime(Config.webTicks * 10000000);
                string time = now.ToString("yyyy/MM/dd");
                GameAlgorithm.LuckyTurnableUseData.TurnableBeijingTime = 24 * 60 * 60 -
                    (now.Hour * 3600 + now.Minute * 60 + now.Second);

                if (time != GameAlgorithm.LuckyTurnableUseData.CurrentDayTimeStr)
                {
                    if (SDKSupervisorDemo._ins.HasVideoADS)
                    {
                        isCanOpenLuck = true;
                    }
                    else
                    {
                        isCanOpenLuck = false;
                    }
                }
                else
                {
                    if (GameAlgorithm.LuckyTurnableUseData.currentDayCount > 0)
                    {
                        if (SDKSupervisorDemo._ins.HasVideoADS)
                        {
                            isCanOpenLuck = true;
                        }
                        else
                        {
                            isCanOpenLuck = false;
                        }
                    }
                    else
                    {
                        isCanOpenLuck = false;
                    }
                }
            }
            else
            {
                isCanOpenLuck = false;
            }
        }
    }

    private void OnVideoAdCallback()
    {
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end",
            new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" },
            new string[] { GameController.GetUiLevel().ToString(), "video", "获取钻石", "diamond_Slot", "0", "0" });

        ADS.Instance._userData.diamondGainCount--;

        if (ADS.Instance._userData.diamondGainCount <= 0)
        {
            ADS.Instance.StartUpdateDiamondCDTimeText(1);
        }
        else
        {
            ADS.Instance._userData.diamondADSCD = totalCDTime;
            ADS.Instance.StartUpdateDiamondCDTimeText(0);
        }

        awardCount = RequireDiamondCount();
        GameController.AddDiamond(awardCount);

        descriptText.text = "获得钻石:" + awardCount;

        ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_Diamond();

        ADS.Instance.PlayAnimation_Gather(2);

        SDKSupervisorDemo.NewDesignEvent("diamondBonus_ads_end:2");
        SDKSupervisorDemo.NewDesignEvent("diamondBonus_diamond_get:2");
        SDKSupervisorDemo.NewDesignEvent("diamondBonus_open_" + (5 - ADS.Instance._userData.diamondGainCount));

        if (awardCount > 0 && awardCount <= 30)
        {
            SDKSupervisorDemo.NewDesignEvent("diamondBonus_num_" + awardCount);
        }
        if (awardCount > 30 && awardCount <= 70)
        {
            SDKSupervisorDemo.NewDesignEvent("diamondBonus_num_" + awardCount);
        }
        if (awardCount > 70 && awardCount <= 100)
        {
            SDKSupervisorDemo.NewDesignEvent("diamondBonus_num_" + awardCount);
        }

        SDKSupervisorDemo._ins.log2TT("gt_get_coins",
            new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" },
            new string[] { GameController.GetUiLevel().ToString(), "钻石", "diamond_Slot", awardCount.ToString(), "0", GameController.GainUserData().diamondCount.ToString(), "0" });
    }
}
