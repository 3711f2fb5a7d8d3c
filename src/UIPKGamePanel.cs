/*
 * Drives the hamster race PK start screen, which shows the player's name, best time, win count and
 * remaining daily attempts next to a row of robot rivals, then hands race data to the race scene.
 * Awake resolves every child control, wires the buttons, subscribes to the "ResetPkGameData" and
 * "OnUIPKGamePanelShow" events and instantiates one robot item per GameAlgorithm.robotCount. Each
 * show event rebuilds the rival list if the stored one is empty, samples race speeds into the
 * shared hamsterObj, refreshes the labels and starts three once-per-second loops on
 * mLogicScheduler that restyle buttons. Rivals are drawn by weight from
 * GameAlgorithm.pkRobotHamsterJsonData, and each paid refresh narrows that pool to lower levels.
 * Attempt, refresh and name state lives in GameAlgorithm.pkUserHamsterData, which this panel both
 * reads and writes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using DG.Tweening;
using System;
using CommonWorkFlow;
using CommonWorkFlow.HexColor;
using CommonWorkFlow.SoundManager;

/// <summary>
/// 仓鼠PK界面
/// </summary>
public class UIPKGamePanel : NormalPanel
{
    #region 界面控件
    /// <summary>
    /// All controls below are resolved by child path in Awake, so renaming or moving a child object
    /// in the prefab makes the matching Find return null and the following GetComponent call throw.
    /// </summary>
    private Button closeButton;
    private Button replaceRobotButton;
    private Button beginGameButton;
    private Button increaseTimesButton;
    private Button changeNameButton;
    private Button gameNotesEntrance;

    private Text changeNameButtonText;
    private Text replaceRobotButtonText;
    private Image changeNameButtonImage;
    private Image replaceRobotButtonImage;
    private Transform robotParent;
    private Image playerIcon;
    private Text dailyPKTimesText;
    private Text playerNameText;
    private Text playerPersonalRecordText;
    private Text playerChampionText;
    private TimeSpan _timeSpan;
    private Animation increaseTimesButtonAnimation;
    private Animation beginGameButtonAnimation;
    private Text beginGameButtonText;
    private Text increasePKTimesButtonText;
    private Image increasePKTimesButtonImage;

    /// <summary>
    /// Name entry popup, opened on first show when no name is stored and again from the change-name
    /// button; titleText_Register is rewritten to tell the two cases apart.
    /// </summary>
    private GameObject registerNameObject;
    private Text titleText_Register;
    private InputField inputField_Register;
    private Button randomNameButton_Register;
    private Button sureButton_Register;
    private Button cancelButton_Register;

    /// <summary>
    /// Two-page rules popup: Info1 and Info2 are toggled with the description text, and
    /// gameNotesButton advances from page one to page two and then closes.
    /// </summary>
    private GameObject GameNotesPanel;
    private GameObject centerInfo1_Notes;
    private GameObject centerInfo2_Notes;
    private Text descriptText_Notes;
    private Text buttonText_Notes;
    private Button gameNotesButton;

    /// <summary>
    /// Template for the rival rows; CreateRobot clones it under robotParent once per robot, and
    /// UpdateUI fills the clones by index from GameAlgorithm.pkRobotHamsterData.
    /// </summary>
    public PK_RobotItem _pkRobotItemPre;
    /// <summary>
    /// Filled once in Awake and never resized, so its count is GameAlgorithm.robotCount; UpdateUI
    /// only fills the rows when the stored robot count equals this count.
    /// </summary>
    private List<PK_RobotItem> pkRobotItemList = new List<PK_RobotItem>();
    private GameOverRewardPanel rewardPanel;
    /// <summary>
    /// True while the stored name was empty at show time; set in OnUIPKGamePanelShow and read by
    /// OnChangeNameButtonClick to choose which analytics events to send.
    /// </summary>
    private bool isFirstName;
    /// <summary>
    /// Working pool for the weighted draw in CalculateWeight: a full copy of the JSON rows after
    /// RequireRobotHamster, or only the rows at or below the current level after
    /// RandomReduceRobotLevelList.
    /// </summary>
    private List<PKRobotHamsterJsonData> copyRobotJsonData = new List<PKRobotHamsterJsonData>();
    /// <summary>
    /// Scratch fields written by randomNameStr on each call and read only there.
    /// </summary>
    private string str1, str2, str3;
    /// <summary>
    /// Recomputed from copyRobotJsonData at the start of every CalculateWeight call, so it never
    /// carries over between draws.
    /// </summary>
    private int totalWeight;
    /// <summary>
    /// Scratch holder for the robot being built in CalculateWeight; each draw assigns a new
    /// instance before it is added to the list.
    /// </summary>
    private PKHamsterData robotData;
    // 仓鼠等级区间，用于判断等级能力
    private int levelRange = 4;

    /// <summary>
    /// Single event payload reused for every race start; GainRobotHamsterSpeed replaces its
    /// move-data list, and OnBeginGameClick dispatches it as is, so the race receives the speeds
    /// from the most recent sampling.
    /// </summary>
    private CEventObj hamsterObj = new CEventObj();
    #endregion

    #region 生命周期
    /// <summary>
    /// Must run before any show event arrives, because the event handlers use the controls found
    /// here and the robot rows created at the end.
    /// </summary>
    void Awake()
    {
        // RegisterNamePanel
        registerNameObject = transform.Find("RegisterNamePanel").gameObject;
        // The popup's controls are looked up relative to registerNameObject, so their paths start
        // inside RegisterNamePanel.
        titleText_Register = registerNameObject.transform.Find("RegisterInfo/TitleText").GetComponent<Text>();
        inputField_Register = registerNameObject.transform.Find("RegisterInfo/InputField").GetComponent<InputField>();
        randomNameButton_Register = registerNameObject.transform.Find("RegisterInfo/RandomNameButton").GetComponent<Button>();
        sureButton_Register = registerNameObject.transform.Find("RegisterInfo/SureButton").GetComponent<Button>();
        cancelButton_Register = registerNameObject.transform.Find("RegisterInfo/CancelButton").GetComponent<Button>();
        randomNameButton_Register.onClick.AddListener(() => 
        {
            MSoundManager.PlaySound("se", 1f);
            OnRandomNameButtonClick(); 
        });
        sureButton_Register.onClick.AddListener(OnSureButtonClick);
        cancelButton_Register.onClick.AddListener(OnCancelButtonClick);

        // GameNotesPanel
        GameNotesPanel = transform.Find("GameNotesPanel").gameObject;
        // Page objects and texts of the rules popup; OnGameNotesEntranceButtonClick,
        // OnSureButtonClick and OnGameNotesButtonClick all reset or swap these same four fields.
        centerInfo1_Notes = GameNotesPanel.transform.Find("NotesInfo/CenterInfo/Info1").gameObject;
        centerInfo2_Notes = GameNotesPanel.transform.Find("NotesInfo/CenterInfo/Info2").gameObject;
        descriptText_Notes = GameNotesPanel.transform.Find("NotesInfo/DescriptText").GetComponent<Text>();
        buttonText_Notes = GameNotesPanel.transform.Find("NotesInfo/GameNotesButton/Text").GetComponent<Text>();
        gameNotesButton = GameNotesPanel.transform.Find("NotesInfo/GameNotesButton").GetComponent<Button>();
        gameNotesButton.onClick.AddListener(() => 
        {
            MSoundManager.PlaySound("se", 1f);
            OnGameNotesButtonClick(); 
        });

        // MainPanel
        robotParent = transform.Find("PanelInfo/HamsterContent");
        // robotParent, found just above, is the container CreateRobot clones the rival rows into,
        // so it has to be assigned before CreateRobot runs at the end of Awake.
        dailyPKTimesText = transform.Find("PanelInfo/DailyPKTimes").GetComponent<Text>();
        closeButton = transform.Find("PanelInfo/CloseButton").GetComponent<Button>();
        replaceRobotButton = transform.Find("PanelInfo/ReplaceRobotButton").GetComponent<Button>();
        beginGameButton = transform.Find("PanelInfo/BeginGameButton").GetComponent<Button>();
        increaseTimesButton = transform.Find("PanelInfo/IncreasePKTimesButton").GetComponent<Button>();
        gameNotesEntrance = transform.Find("PanelInfo/GameNotesEntranceButton").GetComponent<Button>();
        changeNameButton = transform.Find("PanelInfo/HamsterContent/PK_PlayerItem/ChangeNameButton").GetComponent<Button>();

        // Label, icon and Animation lookups sit on the buttons' own children; CheckDailyPKTimes
        // stops these animations and resets scale to Vector3.one so a button is not left
        // mid-pulse.
        beginGameButtonText = beginGameButton.transform.Find("Text").GetComponent<Text>();
        increasePKTimesButtonText = increaseTimesButton.transform.Find("Text").GetComponent<Text>();
        increasePKTimesButtonImage = increaseTimesButton.transform.Find("Image").GetComponent<Image>();
        beginGameButtonAnimation = beginGameButton.GetComponent<Animation>();
        increaseTimesButtonAnimation = increaseTimesButton.GetComponent<Animation>();

        // playerItem
        playerIcon = transform.Find("PanelInfo/HamsterContent/PK_PlayerItem/Mask/Icon").GetComponent<Image>();
        // The player row lives inside HamsterContent next to the cloned robot rows, so its paths
        // share the robotParent prefix.
        playerNameText = transform.Find("PanelInfo/HamsterContent/PK_PlayerItem/NameText").GetComponent<Text>();
        playerPersonalRecordText = transform.Find("PanelInfo/HamsterContent/PK_PlayerItem/PersonalRecordText").GetComponent<Text>();
        playerChampionText = transform.Find("PanelInfo/HamsterContent/PK_PlayerItem/ChampionText").GetComponent<Text>();
        changeNameButtonText = changeNameButton.transform.Find("Text").GetComponent<Text>();
        replaceRobotButtonText = replaceRobotButton.transform.Find("Text").GetComponent<Text>();
        changeNameButtonImage = changeNameButton.transform.Find("Image").GetComponent<Image>();
        replaceRobotButtonImage = replaceRobotButton.transform.Find("Image").GetComponent<Image>();

        // MainPanel
        closeButton.onClick.AddListener(OnCloseButtonClick);
        // Each handler here plays its own click sound, except OnIncreaseTimesButtonClick, which
        // plays it only after both of its guards pass.
        replaceRobotButton.onClick.AddListener(OnReplaceRobotButtonClick);
        beginGameButton.onClick.AddListener(OnBeginGameClick);
        increaseTimesButton.onClick.AddListener(OnIncreaseTimesButtonClick);
        changeNameButton.onClick.AddListener(OnChangeNameButtonClick);
        gameNotesEntrance.onClick.AddListener(OnGameNotesEntranceButtonClick);

        // add Monitor
        CEventMonitor<CEventObj>.AddKeyEventListener("ResetPkGameData", ResetPkGameData);
        // Listeners are registered by key; the show event triggers the whole refresh cycle, while
        // the reset event only rebuilds data and does not refresh the labels.
        CEventMonitor<CEventObj>.AddKeyEventListener("OnUIPKGamePanelShow", OnUIPKGamePanelShow);

        // Looked up but not otherwise used in the code shown here.
        rewardPanel = transform.Find("GameOverRewardPanel").GetComponent<GameOverRewardPanel>();

        // Robot rows are created once here; later refreshes only overwrite their contents through
        // UpdateItemInfo.
        CreateRobot();
    }

    void Start()
    {
        // Sets the starting level cap to pk_ai_level of the last JSON row, which expects that list
        // to be non-empty; RequireRobotHamster and ResetPkGameData apply the same reset.
        levelRange = GameAlgorithm.pkRobotHamsterJsonData[GameAlgorithm.pkRobotHamsterJsonData.Count - 1].pk_ai_level;
    }

    /// <summary>
    /// 创建机器人
    /// </summary>
    private void CreateRobot()
    {
        // One row per configured robot; the rows keep list order, which UpdateUI relies on when it
        // matches row i to stored robot i.
        for (int i = 0; i < GameAlgorithm.robotCount; i++)
        {
            PK_RobotItem pKRobotItem = Instantiate(_pkRobotItemPre, robotParent);
            pkRobotItemList.Add(pKRobotItem);
        } 
    }
    #endregion

    #region Event Listener
    /// <summary>
    /// UI显示
    /// </summary>
    /// <param name="str"></param>
    /// <param name="obj"></param>
    private void OnUIPKGamePanelShow(string str, CEventObj obj)
    {
        // ampPlatform统计事件
        SDKSupervisorDemo.NewDesignEvent("pk_startPage_show");
        // Three ad-button impressions are logged on every show, one each for the rename, refresh
        // and add-attempt buttons, whether or not an ad is available.
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev","ad_type", "ad_position_type", "ad_position" }, 
            new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_nameAgain" });
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, 
            new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_refresh" });
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, 
            new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_increase" });

        // The panel is shown by moving it to the origin here, and hidden by moving it to (5000,
        // 5000) in the close callbacks, with WindowsCount adjusted by +1 and -1 to match.
        GameController.WindowsCount(1);
        PlayPanelAnimation(null);
        RequireRobotHamster();

        // Race speeds are sampled each time the panel is shown, and again after a rival refresh.
        GainRobotHamsterSpeed();
        // RequireRobotHamster has run above, so the robot list is filled before speeds are sampled
        // and before UpdateUI reads it.
        transform.position = Vector2.zero;
        // A stored empty name marks a player who has never registered; the name popup opens on top
        // of the main panel, and its cancel button closes the whole panel.
        if (GameAlgorithm.pkUserHamsterData.hamsterName.Equals(string.Empty))
        {
            // 如果昵称为空，弹出注册姓名面板
            isFirstName = true;
            titleText_Register.text = "创建PK角色";
            registerNameObject.SetActive(true);
            SDKSupervisorDemo.NewDesignEvent("pk_nameFirst_show");
        }
        else
        {
            isFirstName = false;
        }

        // UpdateUI runs once per show; the loop methods below then keep the button styles in step
        // with ad availability, attempt counts and the cooldown every second.
        UpdateUI();
        LoopIncreasePKTimesButtonState();
        CheckDailyPKTimes();
        LoopCheckChangeNameAdsButtonState();
        LoopDailyPKTimeButtonState();
    }

    /// <summary>
    /// 更新界面
    /// </summary>
    private void UpdateUI()
    {
        // A stored time of exactly 0 means no recorded race and shows the dashed placeholder; any
        // other value is formatted by ReturnPKPersonalRecordStr.
        float time = GameAlgorithm.pkUserHamsterData.personalRecordTime;
        if (time == 0)
        {
            playerPersonalRecordText.text = "个人记录：--:--:--";
        }
        else
        {
            playerPersonalRecordText.text = "个人记录：" + GameController._instance.ReturnPKPersonalRecordStr(time);
        }
        if (GameAlgorithm.pkUserHamsterData.hamsterName.Equals(string.Empty))
        {
            playerNameText.text = "XXX";
        }
        else
        {
            playerNameText.text = GameAlgorithm.pkUserHamsterData.hamsterName;
        }
        // The daily total is written as the literal 2, the same cap used by ResetPkGameData,
        // OnIncreaseTimesButtonClick and LoopIncreasePKTimesButtonState.
        playerChampionText.text = "夺冠次数：" + GameAlgorithm.pkUserHamsterData.championTimes.ToString();
        dailyPKTimesText.text = "今日剩余PK次数：" + GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes + "/" + 2;
        // The player icon is keyed by GetProductLineMax, while robot icons use random indices
        // chosen in CalculateWeight.
        playerIcon.sprite = GameAlgorithm.hamsterPKGameIconSpriteDic[GameController.GetProductLineMax()];

        // If a draw added fewer robots than there are rows, which happens when the weighted pool
        // is empty, the rows keep their old contents and only an error is logged.
        if (GameAlgorithm.pkRobotHamsterData.Count == pkRobotItemList.Count)
        {
            for (int i = 0; i < pkRobotItemList.Count; i++)
            {
                pkRobotItemList[i].UpdateItemInfo(GameAlgorithm.pkRobotHamsterData[i]);
            }
        }
        else
        {
            Debug.LogError("存储数据个数错误:" + GameAlgorithm.pkRobotHamsterData.Count);
        }
    }
    #endregion

    #region ButtonEvent
    /// <summary>
    /// 关闭按钮点击
    /// </summary>
    private void OnCloseButtonClick()
    {
        // The schedule keys are stopped in the callback, so the three loops keep running while the
        // close animation plays.
        MSoundManager.PlaySound("se", 1f);
        ClosePanelAnimation(() =>
        {
            // This key matches the name that LoopCheckChangeNameAdsButtonState schedules itself
            // under, which differs from the method name.
            GameController._instance.mLogicScheduler.UnSchedule("LoopCheckAdsButtonState");
            GameController._instance.mLogicScheduler.UnSchedule("LoopIncreasePKTimesButtonState");
            GameController._instance.mLogicScheduler.UnSchedule("LoopDailyPKTimeButtonState");
            GameController.WindowsCount(-1);
            transform.position = Vector2.one * 5000;
            SDKSupervisorDemo.NewDesignEvent("pk_startPage_close");
        });
    }

    /// <summary>
    /// 替换机器人按钮点击
    /// </summary>
    private void OnReplaceRobotButtonClick()
    {
        // ampPlatform 统计事件
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" },
                       new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_refresh", "0", "0" });
        // The click event's suffix is the refresh count before this click adds one, while the ad
        // event below reports the count after it.
        SDKSupervisorDemo.NewDesignEvent("pk_startPage_refresh_click:" + GameAlgorithm.pkUserHamsterData.dailyChangeRobotTimes);

        MSoundManager.PlaySound("se", 1f);
        SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_refresh", "0", "0" });

        // Counted per day and reset to 0 by ResetPkGameData; nothing in this panel caps it.
        GameAlgorithm.pkUserHamsterData.dailyChangeRobotTimes += 1;
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" },
            new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_refresh", "0" });
        SDKSupervisorDemo.NewDesignEvent("pk_startPage_refresh_ad:" + GameAlgorithm.pkUserHamsterData.dailyChangeRobotTimes);

        // Order matters: the list is redrawn at a lower level cap first, then speeds are resampled
        // from the new robots, then the rows are redrawn.
        RandomReduceRobotLevelList();
        GainRobotHamsterSpeed();
        UpdateUI();
    }

    /// <summary>
    /// 开始游戏按钮点击
    /// </summary>
    private void OnBeginGameClick()
    {
        // No attempts left means the click only plays the sound; CheckDailyPKTimes also disables
        // the button in that state.
        MSoundManager.PlaySound("se", 1f);  
        if (GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes <= 0)
        {
            return;
        }

        // Attempt counts change inside the close callback. Further clicks during the animation
        // pass the remaining-attempts check, but ClosePanelAnimation ignores them while it runs.
        ClosePanelAnimation(() =>
        {            
            // The first-participation flag is cleared before the guide event is logged, so that
            // event fires only once per user.
            if (GameController.GainUserData().isFirstParticipatePKGame)
            {
                GameController.GainUserData().isFirstParticipatePKGame = false;
                SDKSupervisorDemo._ins.log2TT("gt_guide", new string[] { "lev", "guide_id", "guide_name" }, new string[] { GameController.GetUiLevel().ToString(), "109", "pk_begin" });
            }
            // The attempt is spent only after the close animation finishes, so an aborted or
            // ignored animation costs nothing.
            GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes--;
            GameAlgorithm.pkUserHamsterData.dailyHadPKTimes ++ ;
            dailyPKTimesText.text = "今日剩余PK次数：" + GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes + "/" + 2;          
            GameController.WindowsCount(-1);
            transform.position = Vector2.one * 5000;
            // hamsterObj carries the move data prepared in GainRobotHamsterSpeed when the panel
            // was shown or the rivals were refreshed.
            CEventMonitor<CEventObj>.DisPatchEvent("OnPKGameSceneShow", hamsterObj);
            SDKSupervisorDemo.NewDesignEvent("pk_startPage_begin_click:" + GameAlgorithm.pkUserHamsterData.dailyHadPKTimes);
            ADS.Instance._canvas_Main_Ctrl.CheckPKGameRedPoint();
            Config.isInPkGameRoot = true;
        });
    }

    /// <summary>
    /// 增加挑战次数按钮
    /// </summary>
    private void OnIncreaseTimesButtonClick()
    {
        // Two caps guard this action: the per-day allowance of extra attempts, and a maximum of 2
        // remaining. At 2 remaining, or with the allowance used up, the click is ignored without a
        // sound.
        if (GameAlgorithm.pkUserHamsterData.dailyCanAddPKRemainTimes <= 0)
        {
            return;
        }
        if (GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes >= 2)
        {
            return;
        }
        // ampPlatform 统计事件
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" },
                       new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_increase", "0", "0" });
        SDKSupervisorDemo.NewDesignEvent("pk_startPage_increase_click:" + GameAlgorithm.pkUserHamsterData.dailyHadPKTimes);

        MSoundManager.PlaySound("se", 1f);
        SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_increase", "0", "0" });
     
        // The allowance drops before the remaining attempts rise; with allowance 3 and 1
        // remaining, one click leaves allowance 2 and 2 remaining, after which the 2-remaining
        // guard blocks further clicks.
        GameAlgorithm.pkUserHamsterData.dailyCanAddPKRemainTimes--;
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" },
           new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_increase", "0" });
        SDKSupervisorDemo.NewDesignEvent("pk_startPage_increase_ad:" + GameAlgorithm.pkUserHamsterData.dailyHadPKTimes);      

        GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes++;
        dailyPKTimesText.text = "今日剩余PK次数：" + GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes + "/" + 2;
        // The start button and red point are refreshed here, because the add-attempt loop only
        // restyles this button on its next one-second tick.
        CheckDailyPKTimes();
        ADS.Instance._canvas_Main_Ctrl.CheckPKGameRedPoint();
    }

    /// <summary>
    /// 改变名字按钮
    /// </summary>
    private void OnChangeNameButtonClick()
    {
        // ampPlatform 统计事件
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" },
                     new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_nameAgain", "0", "0" });

        // Both branches send the same event, so the isFirstName split has no effect on analytics
        // here.
        MSoundManager.PlaySound("se", 1f);
        if (isFirstName)
        {
            SDKSupervisorDemo.NewDesignEvent("pk_startPage_nameAgain_click");
        }
        else
        {
            SDKSupervisorDemo.NewDesignEvent("pk_startPage_nameAgain_click");
        }
        SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_nameAgain", "0", "0" });

        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" },
           new string[] { GameController.GetUiLevel().ToString(), "video", "使用功能", "pk_startPage_nameAgain", "0" });

        // The popup opens prefilled with the current name, so confirming without edits stores the
        // same name again.
        titleText_Register.text = "修改姓名";
        registerNameObject.SetActive(true);
        if (!isFirstName)
        {
            SDKSupervisorDemo.NewDesignEvent("pk_nameAgain_show");
        }
        inputField_Register.text = GameAlgorithm.pkUserHamsterData.hamsterName;
        SDKSupervisorDemo.NewDesignEvent("pk_startPage_nameAgain_ad");
    }

    /// <summary>
    /// 游戏规则入口
    /// </summary>
    private void OnGameNotesEntranceButtonClick()
    {
        // Always opens on page one, whatever page was shown last, by resetting both page objects,
        // the button text and the description.
        MSoundManager.PlaySound("se", 1f);

        centerInfo1_Notes.SetActive(true);
        centerInfo2_Notes.SetActive(false);
        buttonText_Notes.text = "下一步";
        descriptText_Notes.text = "1、游戏规则\n派出你的仓鼠，与其他玩家赛跑PK，根据比赛名次获得<color=#48E2FFFF><size=45>钻石</size></color>奖励！";
        GameNotesPanel.SetActive(true);
        SDKSupervisorDemo.NewDesignEvent("pk_startPage_guide_click");
    }

    /// <summary>
    /// 随机名字
    /// </summary>
    private void OnRandomNameButtonClick()
    {
        // The event name depends on whether a name is stored yet, which tells first registration
        // apart from renaming.
        if (GameAlgorithm.pkUserHamsterData.hamsterName.Equals(string.Empty))
        {
            SDKSupervisorDemo.NewDesignEvent("pk_nameFirst_random");
        }
        else
        {
            SDKSupervisorDemo.NewDesignEvent("pk_nameAgain_random");
        }

        // A draw equal to the name shown in the player row is rejected and redrawn by recursion,
        // so the suggestion differs from the displayed name.
        string randdomStr = randomNameStr();
        if (playerNameText.text.Equals(randdomStr))
        {
            OnRandomNameButtonClick();
        }
        else
        {
            inputField_Register.text = randdomStr;
        }
    }

    /// <summary>
    /// 随机名字字符串
    /// </summary>
    /// <returns></returns>
    private string randomNameStr()
    {
        // The name is one entry from each of the first three lists joined in order; each integer
        // Random.Range excludes its upper bound, so indices run from 0 to Count - 1.
        int randomNumber = UnityEngine.Random.Range(0, GameAlgorithm.PkRandomNameList[0].Count);
        str1 = GameAlgorithm.PkRandomNameList[0][randomNumber];
        randomNumber = UnityEngine.Random.Range(0, GameAlgorithm.PkRandomNameList[1].Count);
        str2 = GameAlgorithm.PkRandomNameList[1][randomNumber];
        randomNumber = UnityEngine.Random.Range(0, GameAlgorithm.PkRandomNameList[2].Count);
        str3 = GameAlgorithm.PkRandomNameList[2][randomNumber];
        return str1 + str2 + str3;
    }

    /// <summary>
    /// 确定按钮
    /// </summary>
    private void OnSureButtonClick()
    {
        // An empty input does nothing and the popup stays open, so a name cannot be cleared from
        // here.
        MSoundManager.PlaySound("se", 1f);
        if (inputField_Register.text != null && inputField_Register.text != string.Empty)
        {
            registerNameObject.SetActive(false);

            // This check reads the stored name before it is overwritten below; on first
            // registration it opens rules page one right after the popup closes.
            if (GameAlgorithm.pkUserHamsterData.hamsterName.Equals(string.Empty))
            {
                SDKSupervisorDemo.NewDesignEvent("pk_nameFirst_click");
                centerInfo1_Notes.SetActive(true);
                centerInfo2_Notes.SetActive(false);
                buttonText_Notes.text = "下一步";
                descriptText_Notes.text = "1、游戏规则\n派出你的仓鼠，与其他玩家赛跑PK，根据比赛名次获得<color=#48E2FFFF><size=45>钻石</size></color>奖励！";
                GameNotesPanel.SetActive(true);
                SDKSupervisorDemo.NewDesignEvent("pk_guide_1_show");
            }
            else
            {
                SDKSupervisorDemo.NewDesignEvent("pk_nameAgain_click");
            }
            // The stored name and the row label are both set from the input, so they agree without
            // calling UpdateUI.
            GameAlgorithm.pkUserHamsterData.hamsterName = inputField_Register.text;
            playerNameText.text = inputField_Register.text;
        }
    }

    /// <summary>
    /// 取消按钮
    /// </summary>
    private void OnCancelButtonClick()
    {
        // With no stored name, cancelling closes the whole panel rather than just the popup,
        // because the screen is not used without a name.
        MSoundManager.PlaySound("se", 1f);
        if (GameAlgorithm.pkUserHamsterData.hamsterName.Equals(string.Empty))
        {
            ClosePanelAnimation(() =>
            {
                transform.position = Vector2.one * 5000;
                GameController.WindowsCount(-1);
            });
        }
        else
        {
            registerNameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 游戏说明按钮
    /// </summary>
    private void OnGameNotesButtonClick()
    {
        // Page two's active state acts as the step marker: if it is hidden, the button moves to
        // page two, and if it is shown, the button closes the popup and hides page two for next
        // time.
        if (centerInfo2_Notes.activeSelf == false)
        {
            centerInfo2_Notes.SetActive(true);
            buttonText_Notes.text = "我知道啦";
            descriptText_Notes.text = "2、操作说明\n点击屏幕，保持浮标处于<color=#ADD251FF><size=45>绿色</size></color>区域，能使你的仓鼠速度达到最快！";
            centerInfo1_Notes.SetActive(false);
            SDKSupervisorDemo.NewDesignEvent("pk_guide_1_click");
        }
        else
        {
            GameNotesPanel.SetActive(false);
            centerInfo2_Notes.SetActive(false);
            SDKSupervisorDemo.NewDesignEvent("pk_guide_2_click");
        }
    }
    #endregion

    #region 数据
    /// <summary>
    /// 请求机器仓鼠
    /// </summary>
    private void RequireRobotHamster()
    {
        // The pool is rebuilt as a full copy on every call, which undoes any narrowing from
        // RandomReduceRobotLevelList for later draws.
        copyRobotJsonData = new List<PKRobotHamsterJsonData>();
        for (int i = 0; i < GameAlgorithm.pkRobotHamsterJsonData.Count; i++)
        {
            copyRobotJsonData.Add(GameAlgorithm.pkRobotHamsterJsonData[i]);
        }
        // Robots are generated only when no stored list exists or it is empty, so reshowing the
        // panel keeps the same rivals until a refresh, a reset or NormalUpdateRobatList clears
        // them.
        if (GameAlgorithm.pkRobotHamsterData == null || GameAlgorithm.pkRobotHamsterData.Count <= 0)
        {
            GameAlgorithm.pkRobotHamsterData = new List<PKHamsterData>();
            // The level cap returns to the highest configured level whenever a fresh set is
            // generated, so refresh narrowing starts over.
            levelRange = GameAlgorithm.pkRobotHamsterJsonData[GameAlgorithm.pkRobotHamsterJsonData.Count-1].pk_ai_level;
            for (int i = 0; i < GameAlgorithm.robotCount; i++)
            {
                CalculateWeight();
            }
        }
    }

    /// <summary>
    /// 计算权重
    /// </summary>
    private void CalculateWeight()
    {
        // Each call performs one weighted draw over copyRobotJsonData and adds at most one robot,
        // so callers loop robotCount times to fill the list.
        totalWeight = 0;
        for (int i = 0; i < copyRobotJsonData.Count; i++)
        {
            totalWeight += copyRobotJsonData[i].pk_ai_weight;
        }
        // The integer Random.Range excludes its max, so this draws from 0 to totalWeight - 1.
        // With weights 3, 5 and 2 (total 10), a draw of 0 to 2 picks the first row, 3 to 7 the
        // second and 8 to 9 the third.
        int randoWeight = UnityEngine.Random.Range(0, totalWeight);
        int runningWeight = 0;

        for (int j = 0; j < copyRobotJsonData.Count; j++)
        {
            runningWeight += copyRobotJsonData[j].pk_ai_weight;

            // This is a cumulative-weight pick: the first row whose running sum exceeds the draw
            // is chosen. If copyRobotJsonData is empty, totalWeight stays 0, the loop never runs
            // and no robot is added.
            if (randoWeight < runningWeight)
            {
                robotData = new PKHamsterData();
                robotData.hamsterID = copyRobotJsonData[j].pk_ai_id;
                robotData.pk_ai_level = copyRobotJsonData[j].pk_ai_level;
                robotData.hamsterName = randomNameStr();
                // The float Random.Range includes both ends, so adding 1f widens the span: a floor
                // of 30 and a ceiling of 40 give a time from 30 to 41.
                robotData.personalRecordTime = UnityEngine.Random.Range(copyRobotJsonData[j].pk_ai_time_floor, copyRobotJsonData[j].pk_ai_time_ceil + 1f);
                // The icon index is drawn from 0 to Count - 1 of the icon dictionary, on its own
                // and separate from the row's id or level.
                robotData.icon_SpriteArrayIndex = UnityEngine.Random.Range(0, GameAlgorithm.hamsterPKGameIconSpriteDic.Count);
                robotData.pk_ai_speed_floor = copyRobotJsonData[j].pk_ai_speed_floor;
                robotData.pk_ai_speed_ceil = copyRobotJsonData[j].pk_ai_speed_ceil;                

                GameAlgorithm.pkRobotHamsterData.Add(robotData);
                break;
            }
        }
    }

    /// <summary>
    /// 依条件随机降级仓鼠表
    /// </summary>
    public void RandomReduceRobotLevelList()
    {
        // levelRange goes down by one on every refresh and is never clamped itself; only the local
        // copy used for filtering is held at 2 or higher.
        levelRange--;
        int level = levelRange;
        // 等级最低取2
        level = level >= 2 ? level : 2;
        // Both lists are replaced, not cleared, so the old robot list object is dropped and the
        // new one starts empty before the draws below.
        copyRobotJsonData = new List<PKRobotHamsterJsonData>();
        GameAlgorithm.pkRobotHamsterData = new List<PKHamsterData>();
        // Only rows at or below the cap stay in the pool. If the last row's level is 4, refreshes
        // use caps 3, 2, 2, and so on; if no row qualifies, the draws add nothing.
        for (int i = 0; i < GameAlgorithm.pkRobotHamsterJsonData.Count; i++)
        {
            if (GameAlgorithm.pkRobotHamsterJsonData[i].pk_ai_level <= level)
            {
                copyRobotJsonData.Add(GameAlgorithm.pkRobotHamsterJsonData[i]);
            }
        }
        // The draws come from the narrowed pool because CalculateWeight reads copyRobotJsonData,
        // not the full JSON list.
        for (int i = 0; i < GameAlgorithm.robotCount; i++)
        {
            CalculateWeight();
        }
    }

    /// <summary>
    /// 正常更新仓鼠列表
    /// </summary>
    public void NormalUpdateRobatList()
    {
        // Clearing the stored list makes RequireRobotHamster see it as empty and generate a fresh
        // set at the top level cap.
        GameAlgorithm.pkRobotHamsterData.Clear();
        copyRobotJsonData.Clear();
        RequireRobotHamster();
    }

    /// <summary>
    /// 收到机器仓鼠速度
    /// </summary>
    private void GainRobotHamsterSpeed()
    {
        // A new list is assigned on each call, so a race started later receives only the entries
        // from this pass.
        hamsterObj.pkHamsterDataList = new List<PKHamsterMoveData>();
        // PKHamsterMoveData is a struct: each Add stores a copy, so every entry keeps the values
        // its own pass wrote.
        PKHamsterMoveData pkHamsterData = new PKHamsterMoveData();
        // The player goes in the slot whose index equals robotCount, and robots fill the other
        // slots in stored order; with robotCount 3, slots 0 to 2 are robots and slot 3 is the
        // player.
        int playerIndex = GameAlgorithm.robotCount;
        int robotIndex = 0;
        // The race always has at most four slots; the player slot is skipped if robotCount is 4 or
        // more.
        for (int i = 0; i < 4; i++)
        {
            if (playerIndex == i)
            {
                pkHamsterData.isPlayer = true;
            }
            else
            {
                // Stops filling once the stored robots run out, so an underfilled robot list
                // yields a shorter list and can leave out the player entry.
                if (robotIndex >= GameAlgorithm.pkRobotHamsterData.Count)
                {
                    break;
                }
                pkHamsterData.isPlayer = false;
                pkHamsterData.hamsterID = GameAlgorithm.pkRobotHamsterData[robotIndex].hamsterID;
                // Each robot's speed is drawn fresh on every call from its stored floor and
                // ceiling, with 1 added to the ceiling; only the speed changes between shows,
                // while identity, icon and time stay stored.
                pkHamsterData.robotSpeed = UnityEngine.Random.Range(GameAlgorithm.pkRobotHamsterData[robotIndex].pk_ai_speed_floor, GameAlgorithm.pkRobotHamsterData[robotIndex].pk_ai_speed_ceil + 1);
                pkHamsterData.iconSpriteID = GameAlgorithm.pkRobotHamsterData[robotIndex].icon_SpriteArrayIndex;
                pkHamsterData.personalRecordTime = GameAlgorithm.pkRobotHamsterData[robotIndex].personalRecordTime;
                robotIndex++;
            }
            hamsterObj.pkHamsterDataList.Add(pkHamsterData);
        }
    }

    /// <summary>
    /// 重置PK信息
    /// </summary>
    /// <param name="keyName"></param>
    /// <param name="CEventObj"></param>
    private void ResetPkGameData(string keyName, CEventObj CEventObj)
    {
        // Restores the daily defaults: 2 attempts, none used, no refreshes and 3 extra attempts
        // that can still be added.
        GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes = 2;
        GameAlgorithm.pkUserHamsterData.dailyHadPKTimes = 0;
        GameAlgorithm.pkUserHamsterData.dailyChangeRobotTimes = 0;
        GameAlgorithm.pkUserHamsterData.dailyCanAddPKRemainTimes = 3;

        // A new empty list forces RequireRobotHamster to generate a fresh set, and the cap is
        // reset first so those draws start at the top level.
        GameAlgorithm.pkRobotHamsterData = new List<PKHamsterData>();
        levelRange = GameAlgorithm.pkRobotHamsterJsonData[GameAlgorithm.pkRobotHamsterJsonData.Count - 1].pk_ai_level;
        RequireRobotHamster();
    }
    #endregion

    #region Loop
    /// <summary>
    /// 每日挑战次数
    /// </summary>
    private void CheckDailyPKTimes()
    {
        // 每日剩余次数为0
        if (GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes <= 0)
        {
            // With no attempts left, the start button is disabled and stops pulsing; it shows the
            // cooldown text while intervalTime is positive and otherwise shows the normal label.
            GameController._instance.CloseOpenButton(false, beginGameButton, beginGameButton.image);

            beginGameButtonText.color = HexColor.HexToColor("2A2A2AFF");
            beginGameButtonAnimation.Stop();
            beginGameButtonAnimation.transform.localScale = Vector3.one;
            // The cooldown text is read from the main canvas controller, which formats
            // pkIntervalTimeStr elsewhere.
            if (GameAlgorithm.pkUserHamsterData.intervalTime > 0)
            {
                beginGameButtonText.text = ADS.Instance._canvas_Main_Ctrl.pkIntervalTimeStr;
            }
            else
            {
                beginGameButtonText.text = "开始比赛";
            }
            // 每日剩余增加次数大于0
            if (GameAlgorithm.pkUserHamsterData.dailyCanAddPKRemainTimes > 0)
            {
                // 有视频广告
                if (SDKSupervisorDemo._ins.HasVideoADS)
                {
                    increaseTimesButtonAnimation.Play();
                }
                else // 没有视频广告
                {
                    increaseTimesButtonAnimation.Stop();
                    increaseTimesButtonAnimation.transform.localScale = Vector3.one;
                }
            }
            else // 每日剩余增加次数为0
            {
                increaseTimesButtonAnimation.Stop();
                increaseTimesButtonAnimation.transform.localScale = Vector3.one;
            }
        }
        else
        {            
            // With attempts left, a running cooldown still blocks starting; only when intervalTime
            // is 0 or less is the button enabled, recolored and pulsed.
            if (GameAlgorithm.pkUserHamsterData.intervalTime > 0)
            {
                GameController._instance.CloseOpenButton(false, beginGameButton, beginGameButton.image);
                beginGameButtonAnimation.Stop();
                beginGameButtonAnimation.transform.localScale = Vector3.one;
                beginGameButtonText.text = ADS.Instance._canvas_Main_Ctrl.pkIntervalTimeStr;
                beginGameButtonText.color = HexColor.HexToColor("2A2A2AFF");
            }
            else 
            {
                GameController._instance.CloseOpenButton(true, beginGameButton, beginGameButton.image);
                beginGameButtonText.color = HexColor.HexToColor("FFD35AFF");
                beginGameButtonAnimation.Play();
                beginGameButtonText.text = "开始比赛";
            }

            
            // The add-attempt button pulses only when attempts are 0, extra attempts remain and a
            // video ad is available; in every other case it is stopped and rescaled.
            increaseTimesButtonAnimation.Stop();
            increaseTimesButtonAnimation.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// 循环判断每日挑战次数按钮
    /// </summary>
    private void LoopDailyPKTimeButtonState()
    {
        // The label is overwritten before the check, so a single tick with no cooldown briefly
        // shows the interval string until CheckDailyPKTimes sets the label.
        beginGameButtonText.text = ADS.Instance._canvas_Main_Ctrl.pkIntervalTimeStr;
        if (GameAlgorithm.pkUserHamsterData.intervalTime > 0)
        {
            // The loop reschedules itself every second only while a cooldown runs, then hands off
            // to CheckDailyPKTimes once and stops.
            GameController._instance.mLogicScheduler.Schedule(LoopDailyPKTimeButtonState, 1f, "LoopDailyPKTimeButtonState");
        }
        else
        {
            CheckDailyPKTimes();
        }
    }

    /// <summary>
    /// 增加剩余挑战次数
    /// </summary>
    private void LoopIncreasePKTimesButtonState()
    {
        // 超过每日最大剩余次数，变灰
        if(GameAlgorithm.pkUserHamsterData.dailyRemainPKTimes >= 2)
        {
            // The checks run in priority order: full attempts first, which also greys the icon
            // through ImageGrey, then no remaining allowance, then ad availability.
            GameController._instance.CloseOpenButton(false, increaseTimesButton, increaseTimesButton.image);
            ImageGrey.OnImageGrey(increasePKTimesButtonImage);
            increasePKTimesButtonImage.color = HexColor.HexToColor("2A2A2AFF");
            increasePKTimesButtonText.color = HexColor.HexToColor("2A2A2AFF");
        }
        else if(GameAlgorithm.pkUserHamsterData.dailyCanAddPKRemainTimes <= 0)  // 超过每日视频挑战次数，变灰
        {
            GameController._instance.CloseOpenButton(false, increaseTimesButton, increaseTimesButton.image);
            increasePKTimesButtonImage.color = HexColor.HexToColor("2A2A2AFF");
            increasePKTimesButtonText.color = HexColor.HexToColor("2A2A2AFF");
        }
        else if(SDKSupervisorDemo._ins.HasVideoADS) // 判断是否有视频广告
        {            
            GameController._instance.CloseOpenButton(true, increaseTimesButton, increaseTimesButton.image);
            increasePKTimesButtonImage.color = HexColor.HexToColor("765000FF");
            increasePKTimesButtonText.color = HexColor.HexToColor("765000FF");
        }
        else
        {
            GameController._instance.CloseOpenButton(false, increaseTimesButton, increaseTimesButton.image);
            increasePKTimesButtonImage.color = HexColor.HexToColor("2A2A2AFF");
            increasePKTimesButtonText.color = HexColor.HexToColor("2A2A2AFF");
        }
        // Reschedules itself every second without any exit condition; only OnCloseButtonClick
        // stops it by key.
        GameController._instance.mLogicScheduler.Schedule(LoopIncreasePKTimesButtonState, 1f, "LoopIncreasePKTimesButtonState");
    }

    /// <summary>
    /// 判断广告按钮状态
    /// </summary>
    private void LoopCheckChangeNameAdsButtonState()
    {
        // 判断是否有视频广告
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            // The rename and refresh buttons share one rule: both are enabled only while a video
            // ad is available.
            GameController._instance.CloseOpenButton(true, changeNameButton, changeNameButton.image);
            changeNameButtonText.color = HexColor.HexToColor("765000FF");
            changeNameButtonImage.color = HexColor.HexToColor("765000FF");

            GameController._instance.CloseOpenButton(true, replaceRobotButton, replaceRobotButton.image);
            replaceRobotButtonText.color = HexColor.HexToColor("765000FF");
            replaceRobotButtonImage.color = HexColor.HexToColor("765000FF");
        }
        else
        {
            GameController._instance.CloseOpenButton(false, changeNameButton, changeNameButton.image);
            changeNameButtonText.color = HexColor.HexToColor("2A2A2AFF");
            changeNameButtonImage.color = HexColor.HexToColor("2A2A2AFF");

            GameController._instance.CloseOpenButton(false, replaceRobotButton, replaceRobotButton.image);
            replaceRobotButtonText.color = HexColor.HexToColor("2A2A2AFF");
            replaceRobotButtonImage.color = HexColor.HexToColor("2A2A2AFF");
        }
        // Scheduled under "LoopCheckAdsButtonState", which is the key OnCloseButtonClick cancels;
        // the method name itself is not used as the key.
        GameController._instance.mLogicScheduler.Schedule(LoopCheckChangeNameAdsButtonState, 1f, "LoopCheckAdsButtonState");
    }
    #endregion
}
