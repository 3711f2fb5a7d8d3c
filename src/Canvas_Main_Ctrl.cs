/*
 * Drives the main screen's top bar and left-side entrance buttons. Click handlers play a sound and
 * open panels, while badge dots, a buff countdown label and a capacity warning button are kept in
 * step with game state. Awake resolves every child by path and hooks listeners. Start runs a fixed
 * sequence of date checks, then starts several methods that queue themselves again on the game
 * controller's logic scheduler, each re-evaluating one badge or timer per call. Server seconds in
 * Config.webTicks decide the day for sign-in, diamond and lucky-wheel state, the device clock
 * decides it for the Hallow event and PK data, and badge state reaches other panels through shared
 * CEventObj instances dispatched by event name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
using CommonWorkFlow;
using DG.Tweening;

/// <summary>
/// Attached to the main canvas. Every child it reads is located by a fixed path under its own
/// transform, so the prefab hierarchy must match the strings used in Awake.
/// </summary>
public class Canvas_Main_Ctrl : MonoBehaviour
{

    private Text diamondCountText;
    private Button addDiamondButton;
    private Button capacityWarningButton;
    private Transform HallowTopShadeBg;

    private Button settingButton;
    private Button signIn_Task_AchievementButton;
    private Button hamster_IntroductionButton;
    private Button diamondEnvelopesButton;
    private Button HallowShopMissionBtn;
    private Button pkGameEntranceButton;

    private GameObject redPoint_SignIn_Task_Achievement;
    private GameObject redPoint_Introduction;
    private GameObject redPoint_Diamond;
    private GameObject redPoint_Task;
    private GameObject redPointAdmin;
    private GameObject HallowBtnRedPoint;
    private GameObject pkGameEntranceRedPoint;

    /// <summary>
    /// Assigned in the Inspector. originAddImageSprite holds the add button's starting sprite so
    /// the button can be put back to it.
    /// </summary>
    public Sprite redAddImageSprite;
    private Sprite originAddImageSprite;

    /// <summary>
    /// Set in Awake from the width of the LeftFunctionEntrance rect, truncated to an int, and
    /// public so other code can read it.
    /// </summary>
    public int leftFunctionWidth;

    /// <summary>
    /// Stays true until AutoShowSignInPanel first runs with a known server day, which is the only
    /// call that may open the sign-in panel by itself.
    /// </summary>
    private bool isAutoShow = true;

    /// <summary>
    /// These event objects are created once and reused. Each dispatch mutates the same instance, so
    /// listeners always see the latest values, not a snapshot.
    /// </summary>
    CEventObj CheckHasRedPoinObjAdmin = new CEventObj();
    CEventObj CheckHasRedTaskHas = new CEventObj();
    CEventObj HallowRedPointCeObj = new CEventObj();
    CEventObj CheckHasRedSign = new CEventObj();
    CEventObj CheckHasRedIntro = new CEventObj();

    private Text timeText;
    private GameObject BuffDurationObj;
    CEventObj BuffCeObj = new CEventObj();

    /// <summary>
    /// Seconds left before the cross-extension view hides itself. Close_DownTime_View counts it
    /// down and HideCrossExtension_View puts it back to 8.
    /// </summary>
    private int downTime = 8;
    /// <summary>
    /// Holds the date two days after the Hallow start date, in the same year-month-day pattern used
    /// to store that start date. CountHallowLastDay writes it.
    /// </summary>
    public string EndHallowTime;
    /// <summary>
    /// Set only when the capacity warning shows and passed to the warning panel on click. It keeps
    /// the last label until another warning replaces it.
    /// </summary>
    string warningState = string.Empty;

    private bool isCanOpenDiamond;
    private bool isCanOpenLuck;

    /// <summary>
    /// Guards the cross-extension view so only one is shown at a time. cor_downTimeView is the
    /// coroutine that will hide it.
    /// </summary>
    private bool isShowCrossExtension;
    Coroutine cor_downTimeView;
    CrossExtenstionPosition _crossExtenstionPosition;

    BaseBuff buffLow;
    BaseBuff buffOver;

    /// <summary>
    /// Kept as fields between calls of ShowOrHideCapaticyWarningButton, which overwrites both
    /// before comparing them.
    /// </summary>
    BigInteger batteryConsume;
    BigInteger hamsterOutputCount;
    /// <summary>
    /// Hours:minutes:seconds text of the PK cooldown, rebuilt each second by LoopPkIntervalTime and
    /// public for other UI to read.
    /// </summary>
    public string pkIntervalTimeStr = string.Empty;
    private TimeSpan pk_TimeSpan;
    /// <summary>
    /// Results of the latest Hallow badge check, sent to listeners as two separate flags.
    /// </summary>
    private bool HallowShopIsCanBuy;
    private bool HalloMisionIsCanBuy;

    void Awake()
    {
        // transform.Find returns null when a path is missing, so any renamed child makes the
        // GetComponent chain below throw a NullReferenceException here in Awake.
        leftFunctionWidth = (int)transform.Find("LeftFunctionEntrance").GetComponent<RectTransform>().rect.width;
        
        diamondCountText = transform.Find("Topbar_BG/Diamond/Count").GetComponent<Text>();
        addDiamondButton = transform.Find("Topbar_BG/Diamond/AddButton").GetComponent<Button>();
        capacityWarningButton = transform.Find("Topbar_BG/CapacityWarningButton").GetComponent<Button>();
        HallowTopShadeBg = transform.Find("Shade/bg");
        // Captured before any badge logic runs, so ShowOrHideRedPoint_Diamond always has the
        // starting sprite to restore.
        originAddImageSprite = addDiamondButton.image.sprite;
        addDiamondButton.onClick.AddListener(OnAddDiamondButtonClick);
        capacityWarningButton.onClick.AddListener(OnCapacityWarningButtonClick);

        settingButton = transform.Find("LeftFunctionEntrance/Setting").GetComponent<Button>();
        diamondEnvelopesButton = transform.Find("LeftFunctionEntrance/DiamondEnvelopes").GetComponent<Button>();
        signIn_Task_AchievementButton = transform.Find("LeftFunctionEntrance/SignIn_Task_Achievement").GetComponent<Button>();
        hamster_IntroductionButton = transform.Find("LeftFunctionEntrance/Hamster_Introduction").GetComponent<Button>();
        HallowShopMissionBtn = transform.Find("LeftFunctionEntrance/HallowShopMissionBtn").GetComponent<Button>();
        pkGameEntranceButton = transform.Find("LeftFunctionEntrance/PKGameEntranceButton").GetComponent<Button>();
        pkGameEntranceRedPoint = pkGameEntranceButton.transform.Find("Image/RedPoint").gameObject;

        BuffDurationObj = transform.Find("Topbar_BG/BuffDuration").gameObject;
        timeText = transform.Find("Topbar_BG/BuffDuration/Text").GetComponent<Text>();

        HallowBtnRedPoint = transform.Find("LeftFunctionEntrance/HallowShopMissionBtn/RedPoint").gameObject;
        redPoint_Diamond = diamondEnvelopesButton.transform.Find("RedPoint").gameObject;
        redPoint_SignIn_Task_Achievement = signIn_Task_AchievementButton.transform.Find("RedPoint").gameObject;
        redPoint_Task = signIn_Task_AchievementButton.transform.Find("RedPointTask").gameObject;
        redPoint_Introduction = hamster_IntroductionButton.transform.Find("RedPoint").gameObject;
        redPointAdmin = hamster_IntroductionButton.transform.Find("RedPointAdmin").gameObject;

        settingButton.onClick.AddListener(OnSettingButtonClick);
        signIn_Task_AchievementButton.onClick.AddListener(OnSignIn_Task_AchievementButtonClick);
        hamster_IntroductionButton.onClick.AddListener(OnHamster_IntroductionButtonClick);
        diamondEnvelopesButton.onClick.AddListener(OnDiamondEnvelopesButtonClick);
        HallowShopMissionBtn.onClick.AddListener(OnOpenHallowShopMissionBtnClick);
        pkGameEntranceButton.onClick.AddListener(OnPKgameEntranceButtonClick);

        // The buff label starts hidden. UpdateTime shows it only while a capacity buff has time
        // left.
        GameController._instance.OpenCloseGameObject(BuffDurationObj.gameObject, false);

        // Two listeners on the common-flow monitor: one rebuilds the task progress table, one
        // re-checks the capacity warning when a buff is added.
        CommonFlowEventMonitor._ins.AddDBKeyEventListener("CleanTaskPlayerIndex", CleanTaskPlayerIndex);
        CommonFlowEventMonitor._ins.AddDBEventListener("CapacityAddBaseBuff", CapacityAddBaseBuff);
    }

    void Start()
    {
        // CountHallowLastDay must run before the LastDay test below, because it recomputes LastDay
        // from the stored start date. The Hallow badge loop starts only while the event is still
        // running.
        UpdateDiamondCount();
        AutoShowSignInPanel();
        SignInRedPointObjSign(false);
        GainPreviousSignInState();
        LoopCheckTaskHasReadPoint();
        LoopCheckHasRedPointAdmin();
        CountHallowLastDay();
        if (GameAlgorithm.hallowData.LastDay < GameAlgorithm.HallowArguments.ArgumentsLastDay)
        {
            LoopCheckHallowShopMissionPanelRedPoint();
        }
        LoopCheckCanMoveRect();
        LoopCheckIsUnlockPkGame();
        ShowOrHideRedPoint_HamsterIntroduction();
        CountPkIsNewDay();
        CheckPKGameRedPoint();
        LoopPkIntervalTime();
    }

    /// <summary>
    /// Polls once per scheduler tick until the player reaches level 1, then slides the three left
    /// buttons into view, cancels its own schedule key and evaluates the diamond badge for the
    /// first time.
    /// </summary>
    void LoopCheckCanMoveRect()
    {
        if (GameController.GainUserData().level >= 1)
        {
            MoveRectBtn();
            GameController._instance.mLogicScheduler.UnSchedule("LoopCheckCanMoveRect");
            ShowOrHideRedPoint_Diamond();
        }
        else
        {
            GameController._instance.mLogicScheduler.Schedule(LoopCheckCanMoveRect, 1, "LoopCheckCanMoveRect");
        }
    }

    /// <summary>
    /// Polls until some production line reaches level 2, then slides the PK button in once and logs
    /// a show event. After the unlock it does not queue itself again.
    /// </summary>
    void LoopCheckIsUnlockPkGame()
    {
        if(GameController.GetMaxProductLineLevel() >= 2)
        {
            RectTransform rect = pkGameEntranceButton.GetComponent<RectTransform>();
            // The x position is tweened from 1299 to 999 over one second. The OnUpdate callback
            // copies it into anchoredPosition each frame and leaves y unchanged. InOutBack
            // overshoots slightly at both ends.
            float xR = 1299;
            DOTween.To(() =>xR,x=>xR = x,xR-300,1).OnUpdate(()=>
            {
                rect.anchoredPosition = new Vector2(xR, rect.anchoredPosition.y);
            }).SetEase(Ease.InOutBack);
            SDKSupervisorDemo.NewDesignEvent("pk_entrance_show");
        }
        else
        {
            GameController._instance.mLogicScheduler.Schedule(LoopCheckIsUnlockPkGame, 1, "LoopCheckIsUnlockPkGame");
        }
    }

    /// <summary>
    /// Moves all three left buttons together from x -82.5 to 67.5, a 150-unit shift over one
    /// second, by tweening one local float and writing it to each rect.
    /// </summary>
    void MoveRectBtn()
    {
        RectTransform diamondRect = diamondEnvelopesButton.GetComponent<RectTransform>();
        RectTransform introductionRect = hamster_IntroductionButton.GetComponent<RectTransform>();
        RectTransform signInRect = signIn_Task_AchievementButton.GetComponent<RectTransform>();
        float x = -82.5f;

        DOTween.To(() => x, d => x = d, 67.5f, 1).OnUpdate(() =>
        {
            diamondRect.anchoredPosition = new Vector2(x, diamondRect.anchoredPosition.y);
            introductionRect.anchoredPosition = new Vector2(x, introductionRect.anchoredPosition.y);
            signInRect.anchoredPosition = new Vector2(x, signInRect.anchoredPosition.y);
        }).SetEase(Ease.InOutBack);
    }

    public void UpdateDiamondCount()
    {
        // Reads the stored diamond total and writes it as plain integer text. Other code calls
        // this after any change to the diamond count.
        diamondCountText.text = GameController.GainUserData_DiamondCount().ToString();
    }

    private void OnAddDiamondButtonClick()
    {
        SoundManager.MSoundManager.PlaySound("se", 1f);
        ADS.Instance._uiNoEnoughDiamondTipPanel.OnShow();
    }

    private void OnCapacityWarningButtonClick()
    {
        SoundManager.MSoundManager.PlaySound("se", 1f);
        ADS.Instance.uICapacityWarningPanel.OnShow(warningState);
    }
    private void OnSettingButtonClick()
    {
        SoundManager.MSoundManager.PlaySound("se", 1f);
        ADS.Instance._uiSettingPanel_New.OnShow();
    }

    private void OnSignIn_Task_AchievementButtonClick()
    {
        SoundManager.MSoundManager.PlaySound("se", 1f);
        ADS.Instance._uISignIn_Task_AchievementPanel.OpenOnShow();

        // Re-sends the sign-in badge object with whatever state it last held, so listeners refresh
        // after the panel opens.
        CEventMonitor<CEventObj>.DisPatchEvent("SetRedPointUISignIn_Task", CheckHasRedSign);
    }

    private void OnHamster_IntroductionButtonClick()
    {
        SoundManager.MSoundManager.PlaySound("se", 1f);
        ADS.Instance._uIHamster_IntroductionPanel.OpenOnshow();
    }

    private void OnDiamondEnvelopesButtonClick()
    {
        SoundManager.MSoundManager.PlaySound("se", 1f);
        ADS.Instance._uiDiamondPanel.Open();
    }

    private void OnPKgameEntranceButtonClick()
    {
        SoundManager.MSoundManager.PlaySound("se", 1f);
        SDKSupervisorDemo.NewDesignEvent("pk_entrance_click");
        // Opens the PK panel only through an event, with no payload, so the panel must be
        // listening under this name.
        CEventMonitor<CEventObj>.DisPatchEvent("OnUIPKGamePanelShow", null);
    }

    private void OnOpenHallowShopMissionBtnClick()
    {
        SDKSupervisorDemo.NewDesignEvent("halloween_click");
        SoundManager.MSoundManager.PlaySound("se", 1f);
        ADS.Instance.HallowShopMissionPanel.OpenPanel();
    }

    /// <summary>
    /// True shows both the shade background and the Hallow entrance button, false hides both.
    /// CountHallowLastDay passes false once the event has run its length.
    /// </summary>
    public void CloseHallowEnterBtn(bool isOpen)
    {
        HallowTopShadeBg.gameObject.SetActive(isOpen);
        HallowShopMissionBtn.gameObject.SetActive(isOpen); 
    }

    /// <summary>
    /// Computes how many days the Hallow event has been running and resets daily counters when that
    /// number changes. The start date is stamped with the device date the first time it is empty,
    /// then parsed back with Convert.ToDateTime, which gives midnight of that day.
    /// </summary>
    public void CountHallowLastDay()
    {
        DateTime BegTime = new DateTime();
        if (GameAlgorithm.hallowData.StartTimeDate == string.Empty)
        {
            SDKSupervisorDemo.NewDesignEvent("halloween_shop_show");
            GameAlgorithm.hallowData.StartTimeDate = DateTime.Now.ToString("yyyy年MM月dd日");
        }

        BegTime = Convert.ToDateTime(GameAlgorithm.hallowData.StartTimeDate);
        DateTime EndTime = DateTime.Now;
        // Two days after the start date, formatted with the same pattern as the stored start date.
        EndHallowTime = BegTime.AddDays(2).ToString("yyyy年MM月dd日");

        TimeSpan beginSpan = new TimeSpan(BegTime.Ticks);
        TimeSpan endSpan = new TimeSpan(EndTime.Ticks);

        // Duration makes the span positive whichever date is later. With a start date of the 1st
        // and a current time of the 3rd at 10:00, the span is 2 days 10 hours, so Days is 2.
        TimeSpan elapsed = beginSpan.Subtract(endSpan).Duration();

        // elapsed is the absolute distance between the start date and now, in whole days. When that
        // count changes, the three monster counters and mission slots are reset for the new day.
        if (elapsed.Days != GameAlgorithm.hallowData.LastDay)
        {
            for (int i = 0; i < 3; i++)
            {
                GameAlgorithm.hallowData.TotalMonsterNum[i] = 0;
                GameAlgorithm.hallowData.TodayMonsterNum[i] = 0;
                GameAlgorithm.HallowMissionItemDataList[i] = new HallowMission() { Index = 0, CurrtntInt_taskGoal = 0, isMax = false };
            }
        }
        // Stored after the comparison so the next call only resets the counters when the day count
        // moves again.
        GameAlgorithm.hallowData.LastDay = elapsed.Days;

        if (GameAlgorithm.hallowData.LastDay >= GameAlgorithm.HallowArguments.ArgumentsLastDay)
        {
            CloseHallowEnterBtn(false);
        }
        else
        {
            // While the event runs, the creatures fly (HallowRandomEvent).
            CommonFlowEventMonitor._ins.DispatchDBEvent("OpenHallowItemFly");
        }
    }
    /// <summary>
    /// Uses the device date, not server time. On the first run it stores today's date and zeroes
    /// the play-day counter. On a later date it dispatches ResetPkGameData and then stores the new
    /// date, so the reset fires once per calendar change.
    /// </summary>
    public void CountPkIsNewDay()
    {
        string timeStr = DateTime.Now.ToString("yyyy年MM月dd日");
        if (GameController.GainUserData().PkGameTimeStr == string.Empty)
        {
            GameController.GainUserData().PkGameTimeStr = timeStr;
            GameController.GainUserData().PkPlayDayNum = 0;
        }
        else
        {
            if (!GameController.GainUserData().PkGameTimeStr.Equals(timeStr))
            {
                CEventMonitor<CEventObj>.DisPatchEvent("ResetPkGameData", null);
                GameController.GainUserData().PkGameTimeStr = timeStr;
            }
        }
    }

    /// <summary>
    /// Lights the diamond badge when either the diamond reward or the lucky wheel is available.
    /// Nothing happens below level 1. A first pass rules out each source by cooldown or by no
    /// remaining uses, and only if one survives are the two helpers run to check the server day and
    /// ad availability.
    /// </summary>
    public void ShowOrHideRedPoint_Diamond()
    {
        if (GameController.GainUserData().level < 1)
            return;
        // Diamond is ruled out when its ad cooldown is running or no gains remain today.
        if (GameController.GainUserData().diamondADSCD > 0 || GameController.GainUserData().diamondGainCount <= 0)
            isCanOpenDiamond = false;
        else
            isCanOpenDiamond = true;

        if (GameAlgorithm.LuckyTurnableUseData.CdTime > 0 || GameAlgorithm.LuckyTurnableUseData.currentDayCount <= 0)
            isCanOpenLuck = false;
        else
            isCanOpenLuck = true;

        if (!isCanOpenDiamond && !isCanOpenLuck)
        {
            redPoint_Diamond.SetActive(false);
            addDiamondButton.image.sprite = originAddImageSprite;
        }
        else
        {
            diamondPanelRedPoint();
            LuckPanelRedPoint();
            if (isCanOpenDiamond || isCanOpenLuck)
            {
                redPoint_Diamond.SetActive(true);
                addDiamondButton.image.sprite = originAddImageSprite;
            }
            else
            {
                redPoint_Diamond.SetActive(false);
                addDiamondButton.image.sprite = originAddImageSprite;
            }
        }
    }

    /// <summary>
    /// Refines isCanOpenDiamond only when it is already true. Without server time it becomes false.
    /// On a server day different from diamondTimeStr the daily count is treated as fresh, so only
    /// ad availability matters. On the same day a remaining count is also required.
    /// </summary>
    void diamondPanelRedPoint()
    {
        if (isCanOpenDiamond)
        {
            if (Config.webTicks > 0 && Config.webTimeStr != string.Empty)
            {
                // webTicks is multiplied by 10,000,000, the number of DateTime ticks in a second,
                // so it is read as whole seconds since DateTime's zero point.
                DateTime serverTime = new DateTime(Config.webTicks * 10000000);
                string timeStr = serverTime.ToString("yyyy/MM/dd");
                // Seconds left until server midnight, written as a side effect. At 18:30:00 this
                // is 86400 - 66600 = 19800.
                Config.beijing_Diamond = 86400 - (serverTime.Hour * (60 * 60) + serverTime.Minute * 60 + serverTime.Second);
                if (timeStr != GameController.GainUserData().diamondTimeStr)
                {
                    if (SDKSupervisorDemo._ins.HasVideoADS)
                        isCanOpenDiamond = true;
                    else
                        isCanOpenDiamond = false;
                }
                else
                {
                    if (GameController.GainUserData().diamondGainCount > 0)
                    {
                        if (SDKSupervisorDemo._ins.HasVideoADS)
                            isCanOpenDiamond = true;
                        else
                            isCanOpenDiamond = false;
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
    /// Same checks as diamondPanelRedPoint, applied to the lucky wheel. It compares against the
    /// wheel's own stored day string and writes the seconds left until server midnight into the
    /// wheel data.
    /// </summary>
    void LuckPanelRedPoint()
    {
        if (isCanOpenLuck)
        {
            if (Config.webTicks > 0 && Config.webTimeStr != string.Empty)
            {
                DateTime serverTime = new DateTime(Config.webTicks * 10000000);
                string timeStr = serverTime.ToString("yyyy/MM/dd");
                GameAlgorithm.LuckyTurnableUseData.TurnableBeijingTime = 86400 - (serverTime.Hour * (60 * 60) + serverTime.Minute * 60 + serverTime.Second);
                if (timeStr != GameAlgorithm.LuckyTurnableUseData.CurrentDayTimeStr)
                {
                    if (SDKSupervisorDemo._ins.HasVideoADS)
                        isCanOpenLuck = true;
                    else
                        isCanOpenLuck = false;
                }
                else
                {
                    if (GameAlgorithm.LuckyTurnableUseData.currentDayCount > 0)
                    {
                        if (SDKSupervisorDemo._ins.HasVideoADS)
                            isCanOpenLuck = true;
                        else
                            isCanOpenLuck = false;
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

    /// <summary>
    /// 用于判断是否每日首次进入游戏时自动打开签到面板
    /// </summary>
    public void AutoShowSignInPanel()
    {
        // The badge is cleared first. Below level 1 the method returns before isAutoShow changes,
        // so the automatic open can still happen in a later call once the player reaches that
        // level.
        SignInRedPointObjSign(false);
        if (GameController.GainUserData().level < 1)
            return;
        // Without server time nothing else happens and isAutoShow stays true, so the first call
        // that does have server time can still open the panel.
        if (Config.webTicks > 0 && Config.webTimeStr != string.Empty)
        {
            DateTime serverTime = new DateTime(Config.webTicks * 10000000);
            string timeStr = serverTime.ToString("yyyy/MM/dd");
            Config.beijing_Diamond = 86400 - (serverTime.Hour * (60 * 60) + serverTime.Minute * 60 + serverTime.Second);
            if (isAutoShow)
            {
                // The panel opens only when the stored sign-in day differs from the server day, so
                // the automatic open happens at most once per server day per run of this object.
                if (timeStr != GameController.GainUserData().signTimeStr)
                {
                    ADS.Instance._uISignIn_Task_AchievementPanel.OpenOnShow();
                }
            }

            if (!isAutoShow)
            {
                if (timeStr != GameController.GainUserData().signTimeStr)
                {
                    SignInRedPointObjSign(true);
                }
                else
                {
                    SignInRedPointObjSign(false);
                }
            }
            // isAutoShow is true only until the first call that knows the server day. That call
            // may open the sign-in panel, and every later call only sets the badge.
            isAutoShow = false;
        }
    }

    /// <summary>
    /// Same day comparison as AutoShowSignInPanel but never opens the panel. It only sets the
    /// badge, and without server time the badge stays off.
    /// </summary>
    public void ShowOrHideRedPoint_SignIn()
    {
        SignInRedPointObjSign(false);
        if (Config.webTicks > 0 && Config.webTimeStr != string.Empty)
        {
            DateTime serverTime = new DateTime(Config.webTicks * 10000000);
            string timeStr = serverTime.ToString("yyyy/MM/dd");
            Config.beijing_Diamond = 86400 - (serverTime.Hour * (60 * 60) + serverTime.Minute * 60 + serverTime.Second);
            if (timeStr != GameController.GainUserData().signTimeStr)
            {
                SignInRedPointObjSign(true);
            }
            else
            {
                SignInRedPointObjSign(false);
            }
        }
        else
        {
            SignInRedPointObjSign(false);
        }
    }
    /// <summary>
    /// Updates both the visible dot and the shared event object. The redPointType string tells
    /// listeners which badge the dispatch describes, since the same event name also carries the
    /// task badge.
    /// </summary>
    public void SignInRedPointObjSign(bool active)
    {
        redPoint_SignIn_Task_Achievement.SetActive(active);
        CheckHasRedSign.isShowObj = active;
        CheckHasRedSign.redPointType = "redPointSingle";
        CEventMonitor<CEventObj>.DisPatchEvent("SetRedPointUISignIn_Task", CheckHasRedSign);
    }

    public void ShowOrHideRedPoint_HamsterIntroduction()
    {
        // the book's buttons follow the diamonds as its red point does
        ADS.Instance._uIHamster_IntroductionPanel.UpdateAllHamsterItemButton();
        // The dot and the event flag always take the same value from the panel's diamond check.
        if (ADS.Instance._uIHamster_IntroductionPanel.isEnoughDiamondToUpgradeHamsterItem())
        {
            redPoint_Introduction.SetActive(true);
            CheckHasRedIntro.isShowObj = true;
        }
        else
        {
            redPoint_Introduction.SetActive(false);
            CheckHasRedIntro.isShowObj = false;
        }
        CheckHasRedIntro.redPointType = "HamsterIntroduction";
        CEventMonitor<CEventObj>.DisPatchEvent("SetRedPointUIHamster_Introduction", CheckHasRedIntro);
    }

    /// <summary>
    /// 每日签到相关
    /// </summary>
    public void GainPreviousSignInState()
    {
        if (Config.webTicks > 0 && Config.webTimeStr != string.Empty)
        {
            DateTime serverTime = new DateTime(Config.webTicks * 10000000);
            string timeStr = serverTime.ToString("yyyy/MM/dd");
            Config.beijing_Diamond = 86400 - (serverTime.Hour * (60 * 60) + serverTime.Minute * 60 + serverTime.Second);
            if (timeStr != GameController.GainUserData().currentDayTime)
            {
                GameController.GainUserData().currentDayTime = timeStr;
                if (GameController.GainUserData().isSignPrevious != string.Empty)
                {
                    if (GameController.GainUserData().isSignPrevious != "Signed")
                    {
                        SDKSupervisorDemo.NewDesignEvent("Sign_play_Unsigned");
                    }
                    else
                    {
                        GameController.GainUserData().isSignPrevious = "UnSign";
                    }
                }
                else
                {
                    GameController.GainUserData().isSignPrevious = "UnSign";
                }
            }
        }
    }

    /// <summary>
    /// Shows the floating cross-extension view at most once at a time, with a 40% chance per call.
    /// When shown, it starts a coroutine that hides the view after downTime one-second steps.
    /// </summary>
    public void ShowCrossExtension_View(int x, int y, CrossExtenstionPosition crossPosition)
    {
        if (isShowCrossExtension)
        {
            return;
        }
        else
        {
            _crossExtenstionPosition = crossPosition;
            float random = UnityEngine.Random.Range(0f, 1f);
            if (random < 0.4)
            {
                isShowCrossExtension = true;
                // The view is placed 150 units left of the screen's horizontal centre and 550
                // units below its top edge, in screen pixels.
                SDKSupervisorDemo._ins.ShowFloatView(Screen.width / 2 - 150, Screen.height - 550, false, crossPosition);
                cor_downTimeView = StartCoroutine(Close_DownTime_View());
            }
        }
    }

    /// <summary>
    /// Clears the flag before stopping the countdown, which also ends the coroutine's while loop
    /// when this is called from inside it. downTime is reset so the next view gets the full 8
    /// steps.
    /// </summary>
    public void HideCrossExtension_View()
    {
        if (!isShowCrossExtension)
            return;
        isShowCrossExtension = false;
        StopCoroutine(cor_downTimeView);
        downTime = 8;
        SDKSupervisorDemo._ins.HideFloatView(_crossExtenstionPosition);
    }

    IEnumerator Close_DownTime_View()
    {
        // Loops only while the view is shown. When downTime reaches 0, HideCrossExtension_View
        // stops this coroutine and resets the counter.
        while (isShowCrossExtension)
        {
            yield return new WaitForSeconds(1 * Time.timeScale);
            downTime--;
            if (downTime <= 0)
            {
                HideCrossExtension_View();
            }
        }
    }

    /// <summary>
    /// LowCapacity is checked first, so when both buffs have time left the label shows the
    /// LowCapacity text and duration. With no active buff the label is hidden.
    /// </summary>
    public void UpdateTime()
    {
        buffLow = GameAlgorithm.BaseBuffDic[BaseBuffType.LowCapacity.ToString()];
        buffOver = GameAlgorithm.BaseBuffDic[BaseBuffType.OverCapacity.ToString()];
        if (buffLow.Duration > 0)
        {
            GameController._instance.OpenCloseGameObject(BuffDurationObj.gameObject, true);
            SetTimeText("无限电量", (int)buffLow.Duration);
        }
        else if (buffOver.Duration > 0)
        {
            SetTimeText("双倍容量", (int)buffOver.Duration);
            GameController._instance.OpenCloseGameObject(BuffDurationObj.gameObject, true);
        }
        else
        {
            GameController._instance.OpenCloseGameObject(BuffDurationObj.gameObject, false);
        }
    }

    /// <summary>
    /// Formats seconds as minutes:seconds, both zero-padded. The hour part is not shown: 3725
    /// seconds gives 3725 % 3600 = 125, then 125 / 60 = 2 minutes, and 3725 % 60 = 5, so the result
    /// is 02:05.
    /// </summary>
    private void SetTimeText(string buffType, int Duration)
    {
        int min = Duration % (60 * 60) / 60;
        int second = Duration % (60) % 60;
        timeText.text = buffType + " : "
            + string.Format("{0}:{1}", min.ToString("00"), second.ToString("00"));
    }

    /// <summary>
    /// 处理容量道具Buff的倒计时逻辑处理
    /// </summary>
    public void LoopReduceBuffTime()
    {
        if (GameAlgorithm.CapacityBuffCdTime > 0)
        {
            GameAlgorithm.CapacityBuffCdTime--;
            if (GameAlgorithm.CapacityBuffCdTime < 0)
            {
                GameAlgorithm.CapacityBuffCdTime = 0;
            }
        }
        else
        {
            // Iterates by position, so BaseBuffTypeStrArray must hold at least as many keys as the
            // dictionary has entries, and each of those keys must be present in it.
            for (int i = 0; i < GameAlgorithm.BaseBuffDic.Count; i++)
            {
                var buff = GameAlgorithm.BaseBuffDic[GameAlgorithm.BaseBuffTypeStrArray[i]];
                if (buff.Duration > 0)
                {
                    buff.Duration -= 1;
                    if (buff.Duration <= 0)
                    {
                        GameAlgorithm.CapacityBuffCdTime = 120;
                        GameAlgorithm.BaseBuffDic[GameAlgorithm.BaseBuffTypeStrArray[i]] = buff;
                        BuffCeObj.baseBuff = buff;
                        CEventMonitor<CEventObj>.DisPatchEvent("CapacityRemoveBaseBuff", BuffCeObj);
                        ShowOrHideCapaticyWarningButton();
                    }
                }
                // Each buff is stored back under its key after the change, whether or not it
                // expired.
                GameAlgorithm.BaseBuffDic[GameAlgorithm.BaseBuffTypeStrArray[i]] = buff;
            }
        }
        UpdateTime();
        GameController._instance.mLogicScheduler.Schedule(LoopReduceBuffTime, 1, "ReduceBuffTime");
    }

    /// <summary>
    /// Applies offline seconds to the buff cooldown only, clamped at zero. A cooldown of 120 with
    /// 300 offline seconds becomes 0. Buff durations are not reduced here.
    /// </summary>
    public void CapacityBuffReduceOfflineTime(int offlineTime)
    {
        if (GameAlgorithm.CapacityBuffCdTime > 0)
        {
            GameAlgorithm.CapacityBuffCdTime -= offlineTime;
            if (GameAlgorithm.CapacityBuffCdTime < 0)
            {
                GameAlgorithm.CapacityBuffCdTime = 0;
            }
        }
        ShowOrHideCapaticyWarningButton();
    }

    void CapacityAddBaseBuff(string keyName, CEventObj CEventObj)
    {
        ShowOrHideCapaticyWarningButton();
    }

    /// <summary>
    /// Below level 3 the button is left as it is. Any active LowCapacity or OverCapacity buff hides
    /// the button. Otherwise battery consumption is compared with hamster output, and the button
    /// shows only when one exceeds the other by more than 20%.
    /// </summary>
    public void ShowOrHideCapaticyWarningButton()
    {
        if (GameController.GainUserData().level < 3)
        {
            return;
        }

        BaseBuff buffLow = GameAlgorithm.BaseBuffDic[BaseBuffType.LowCapacity.ToString()];

        if (buffLow.Duration <= 0)
        {
            BaseBuff buffOver = GameAlgorithm.BaseBuffDic[BaseBuffType.OverCapacity.ToString()];
            if (buffOver.Duration <= 0)
            {
                batteryConsume = GameAlgorithm.BatteryConsume();
                hamsterOutputCount = GameAlgorithm.HamsterOutPutSpeed();

                if (batteryConsume > hamsterOutputCount)
                {
                    // Both sides are scaled instead of divided, so any ratio above 1.2 warns.
                    // Consumption 121 against output 100 shows the warning.
                    if (batteryConsume * 10 > hamsterOutputCount * 12)
                    {
                        GameController._instance.OpenCloseGameObject(capacityWarningButton.gameObject, true);
                        warningState = "产能不足";
                    }
                    else
                    {
                        GameController._instance.OpenCloseGameObject(capacityWarningButton.gameObject, false);
                    }
                }
                else if (batteryConsume < hamsterOutputCount)
                {
                    // This mirrors the shortage branch. Output 121 against consumption 100 is
                    // above 1.2, so the surplus warning shows.
                    if (hamsterOutputCount * 10 > batteryConsume * 12)
                    {
                        GameController._instance.OpenCloseGameObject(capacityWarningButton.gameObject, true);
                        warningState = "产能过剩";
                    }
                    else
                    {
                        GameController._instance.OpenCloseGameObject(capacityWarningButton.gameObject, false);
                    }
                }
                else
                {
                    GameController._instance.OpenCloseGameObject(capacityWarningButton.gameObject, false);
                }
            }
            else
            {
                GameController._instance.OpenCloseGameObject(capacityWarningButton.gameObject, false);
            }
        }
        else
        {
            GameController._instance.OpenCloseGameObject(capacityWarningButton.gameObject, false);
        }
    }

    /// <summary>
    /// Lights the task badge when any task has reached its current goal and is not maxed. It stops
    /// at the first such task. The badge is forced off without server time. It queues itself again
    /// every call.
    /// </summary>
    void LoopCheckTaskHasReadPoint()
    {
        bool isHaves = false;

        for (int i = 0; i < GameAlgorithm.TaskCellDataStringKey.Count; i++)
        {
            string taskKey = GameAlgorithm.TaskCellDataStringKey[i];
            TaskPlayerDataIndex playerTask = GameAlgorithm.TaskPlayerDataIndex[taskKey];
            int taskProgress = playerTask.CurrtntInt_taskGoal;

            int taskGoal = 0;
            // When the player's stage index is past the end of the goal list, the last goal is
            // used instead. With three goals and DataIndex 5, the check 2 < 5 holds, so entry 2 is
            // read.
            if (GameAlgorithm.WorldTaskCellDataDir[taskKey].Count - 1 < playerTask.DataIndex)
            {
                taskGoal = GameAlgorithm.WorldTaskCellDataDir[taskKey][GameAlgorithm.WorldTaskCellDataDir[taskKey].Count - 1].int_taskGoal;
            }
            else
            {
                taskGoal = GameAlgorithm.WorldTaskCellDataDir[taskKey][playerTask.DataIndex].int_taskGoal;
            }

            if (taskProgress >= taskGoal && !playerTask.isMax)
            {
                isHaves = true;
                break;
            }

            isHaves = false;
        }

        if (Config.webTicks <= 0)
        {
            isHaves = false;
        }

        // The dot and the event flag change only when the result differs from the dot's current
        // state, but the event is dispatched on every tick.
        if (isHaves != redPoint_Task.activeSelf)
        {
            redPoint_Task.SetActive(isHaves);
            CheckHasRedTaskHas.isShowObj = isHaves;
        }
        CheckHasRedTaskHas.redPointType = "redPointTask";
        CEventMonitor<CEventObj>.DisPatchEvent("SetRedPointUISignIn_Task", CheckHasRedTaskHas);

        GameController._instance.mLogicScheduler.Schedule(LoopCheckTaskHasReadPoint, 1, "LoopCheckTaskHasReadPoint");
    }

    /// <summary>
    /// Sets the Hallow button badge when any unbought shop item is affordable with the current
    /// candy, or any unfinished mission has enough monsters for its current stage. It then sends
    /// both flags to the Hallow panel and queues itself again. Start begins this loop only while
    /// the event is still running.
    /// </summary>
    void LoopCheckHallowShopMissionPanelRedPoint()
    {
        HallowShopIsCanBuy = false;
        HalloMisionIsCanBuy = false;
        for (int i = 0; i < GameAlgorithm.HallowGoodsInfoList.Count; i++)
        {
            HallowGoodsInfo HallowInfo = GameAlgorithm.HallowGoodsInfoList[i];

            // ShopItemIsAlreadyBuy is indexed by the item's Id, not by its list position.
            if (GameAlgorithm.hallowData.currentCandyNum >= HallowInfo.Price && GameAlgorithm.hallowData.ShopItemIsAlreadyBuy[HallowInfo.Id] == false)
            {
                CommonFlowEventMonitor._ins.DispatchDBEvent("CloseOpenMissionShopRedPoint", HallowRedPointCeObj);
                HallowShopIsCanBuy = true;
                break;
            }
        }

        for (int i = 0; i < GameAlgorithm.HallowMissionItemDataList.Count; i++)
        {
            HallowMission MissionInfo = GameAlgorithm.HallowMissionItemDataList[i];

            if (MissionInfo.isMax == false)
            {
                // The mission info list holds MissionLength stages per mission row, so row i, stage
                // Index lives at i*MissionLength+Index. Row 1, stage 2 maps to entry 7.
                HallowMissionInfo missionStage = GameAlgorithm.HallowMissionInfoList[i * ADS.Instance.HallowShopMissionPanel.MissionLength + MissionInfo.Index];
                float monsterNum = GameAlgorithm.hallowData.TotalMonsterNum[i];
                int maxNum = missionStage.MissionTargetNum;
                if (monsterNum >= maxNum)
                {
                    HalloMisionIsCanBuy = true;
                    break;
                }
            }
        }

        if (HallowShopIsCanBuy || HalloMisionIsCanBuy)
        {
            GameController._instance.OpenCloseGameObject(HallowBtnRedPoint, true);
        }
        else
        {
            GameController._instance.OpenCloseGameObject(HallowBtnRedPoint, false);
        }

        HallowRedPointCeObj.isOpenHallowMissionRedPoint = HalloMisionIsCanBuy;
        HallowRedPointCeObj.isOpenHallowShopRedPoint = HallowShopIsCanBuy;
        CommonFlowEventMonitor._ins.DispatchDBEvent("CloseOpenMissionShopRedPoint", HallowRedPointCeObj);
        GameController._instance.mLogicScheduler.Schedule(LoopCheckHallowShopMissionPanelRedPoint, 1, "LoopCheckHallowShopMissionPanelRedPoint");
    }

    /// <summary>
    /// Lights the admin dot when the player can pay the diamond upgrade cost and the admin index
    /// has not reached the last config entry. With 10 configs, indices 0 to 8 qualify. The result
    /// goes out on the hamster introduction event name with its own redPointType.
    /// </summary>
    void LoopCheckHasRedPointAdmin()
    {
        int TempBuyAdminDiamondCost = GameAlgorithm.cacualteCost().lvupDiamondCost;
        if (GameController.GainUserData().diamondCount >= TempBuyAdminDiamondCost && GameController.GainUserData().AdminPlayerIndex <= GameAlgorithm.WorldAdminConfigs.Count - 2)
        {
            redPointAdmin.SetActive(true);
            CheckHasRedPoinObjAdmin.isShowObj = true;
        }
        else
        {
            redPointAdmin.SetActive(false);
            CheckHasRedPoinObjAdmin.isShowObj = false;
        }
        CheckHasRedPoinObjAdmin.redPointType = "redPointAdmin";
        CEventMonitor<CEventObj>.DisPatchEvent("SetRedPointUIHamster_Introduction", CheckHasRedPoinObjAdmin);
        GameController._instance.mLogicScheduler.Schedule(LoopCheckHasRedPointAdmin, 1, "LoopCheckHasRedPointAdmin");
    }

    /// <summary>
    /// Rebuilds the task progress table for every key in TaskCellDataStringKey, each at stage 0
    /// with zero progress. Clear runs first so each key is added to an empty collection.
    /// </summary>
    public void CleanTaskPlayerIndex(string keyName, CEventObj CEventObj)
    {
        GameAlgorithm.TaskPlayerDataIndex.Clear();
        for (int i = 0; i < GameAlgorithm.TaskCellDataStringKey.Count; i++)
        {
            string taskKey = GameAlgorithm.TaskCellDataStringKey[i];
            GameAlgorithm.TaskPlayerDataIndex.Add(taskKey, new TaskPlayerDataIndex() { DataIndex = 0, CurrtntInt_taskGoal = 0 });
        }
    }

    /// <summary>
    /// Decides the PK badge every tick. With free plays left, the badge shows only when the
    /// cooldown is over. With no free plays but ad-granted plays still allowed, a video ad must
    /// also be available. Otherwise the badge is hidden.
    /// </summary>
    public void CheckPKGameRedPoint()
    {
        if(GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes > 0)
        {
            if (GameAlgorithm.pkUserHamsterData.intervalTime > 0)
            {
                pkGameEntranceRedPoint.SetActive(false);
            }
            else
            {
                pkGameEntranceRedPoint.SetActive(true);
            }
        }
        else if(GameAlgorithm.pkUserHamsterData.dailyCanAddPKRemainTimes > 0 )
        {
            if (SDKSupervisorDemo._ins.HasVideoADS)
            {
                if (GameAlgorithm.pkUserHamsterData.intervalTime > 0)
                {
                    pkGameEntranceRedPoint.SetActive(false);
                }
                else
                {
                    pkGameEntranceRedPoint.SetActive(true);
                }
            }
            else
            {
                pkGameEntranceRedPoint.SetActive(false);
            }
        }
        else
        {
            pkGameEntranceRedPoint.SetActive(false);
        }
        GameController._instance.mLogicScheduler.Schedule(CheckPKGameRedPoint, 1, "CheckPKGameRedPoint");
    }

    /// <summary>
    /// Counts the PK cooldown down by one per call and queues itself again while time remains. At
    /// zero it clamps the value, refreshes the badge and stops queuing, so the countdown only
    /// resumes if something calls this again.
    /// </summary>
    public void LoopPkIntervalTime()
    {
        GameAlgorithm.pkUserHamsterData.intervalTime--;
        if(GameAlgorithm.pkUserHamsterData.intervalTime <= 0)
        {
            GameAlgorithm.pkUserHamsterData.intervalTime = 0;
            CheckPKGameRedPoint();
        }
        else
        {
            pk_TimeSpan = TimeSpan.FromSeconds(GameAlgorithm.pkUserHamsterData.intervalTime);
            // Hours include whole days and no field is zero-padded. 90061 seconds is 1 day, 1
            // hour, 1 minute and 1 second, giving 25:1:1.
            pkIntervalTimeStr = (pk_TimeSpan.Days * 24 + pk_TimeSpan.Hours) + ":" + pk_TimeSpan.Minutes + ":" + pk_TimeSpan.Seconds;
            GameController._instance.mLogicScheduler.Schedule(LoopPkIntervalTime, 1, "LoopPkIntervalTime");
        }
    }
}
