/*
 * Keeps the game's single saved UserData record in a static field and exposes it through static
 * getters, setters and counters, so the rest of the game reads and changes progress only through
 * this class. Awake runs first: it sets up config and algorithm tables, registers save-on-pause
 * and resume handlers, loads the save, then pads or rebuilds older save lists to the current
 * sizes. Start waits one frame, then grants offline profit and hooks that check onto resume.
 * Update ticks the shared LogicScheduler every frame. Money, experience and diamond events arrive
 * through UniEventHandler and are added to the save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CommonWorkFlow;
using DG.Tweening;
using DalmeRex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Singleton]
[Subscribe(UniEventType.OnUpdateMoney, UniEventType.OnUpdateExperience, UniEventType.OnUpdateDiamondCount)]
public class GameController : KLBehavior
{
    /// <summary>
    /// Assigned in Awake. HideButtonAtFirst uses it to reach the scheduler that Update ticks.
    /// </summary>
    public static GameController _instance;
    private static UserData userData;                               //唯一需要存档的数据
    public Sprite[] HmasterIconArray;                               //猫粮物种的商标队列
    public int LoadConfigIndex;                                     //加载的表ID
    public static Action pauseBack;                                 //添加以监听程序暂停
    public OfflinePanel offline;                                    //离线收益
    public EvaluatePanel eva;                                       //评价板块
    public ClickFlyItemRewardPanel ClickFlyRewardPanel;             //点击后飞图片板块

    /// <summary>
    /// Experience needed per player level, indexed by the zero-based UserData.level. Filled once in
    /// Awake from LevelsData. GetCurrentLevelupNeed, GetExpPercent and GetOfflineProfit all read
    /// it.
    /// </summary>
    private static List<BigInteger> level_need = new List<BigInteger>();
    [HideInInspector]
    public static Purchaser purchaser;
    /// <summary>
    /// Both flags are set only by InitGameFuncCtrl, from LoadConfigIndex. They are exposed through
    /// the two static getters below.
    /// </summary>
    private static bool isOpenLvUpFiveLvButton = false;             //是否开启5级升级按钮表现
    private static bool isOpenUnlockWleelByProductlineLvUp = false; //是否开启生产线等级提升解锁轮盘频率

    /// <summary>
    /// The current save-format value. CheckUserVersionNum writes it into the save after converting
    /// an older save.
    /// </summary>
    public static int VersionNum = 15;//表现升级记录值

    public static Action OnGameSaveBefore;//游戏保存之前
    private static PPTextureManage pTextureManage;
    /// <summary>
    /// Key for the no-ads flag. The flag is kept in PlayerPrefs, not in UserData, so it survives
    /// independently of the save record.
    /// </summary>
    private static string noADsKey = "NOADS";
    /// <summary>
    /// Ticked once per frame from Update with an increasing loop index. Scheduled jobs such as
    /// LoopWebTime and the HideButtonAtFirst fade run through it.
    /// </summary>
    public LogicScheduler mLogicScheduler = new LogicScheduler();

    public static bool IsOpenLvUpFiveLvButton()
    {
        return isOpenLvUpFiveLvButton;
    }

    public static bool IsOpenUnlockWleelByProductlineLvUp()
    {
        return isOpenUnlockWleelByProductlineLvUp;
    }

    void Awake()
    {
        // Set before anything else so that code started during the rest of Awake can already reach
        // the instance.
        _instance = this;
        CommonFlowEventMonitor vCommonFlowEventMonitor = new CommonFlowEventMonitor();
        pTextureManage = PPTextureManage.getInstance();
        purchaser = GetComponent<Purchaser>();

        base.Awake();
        // Config must be initialised before GameAlgorithm.Initialize and before any
        // Config.LoadConfig call later in this method.
        Config.Initialize(LoadConfigIndex); 
        InitGameFuncCtrl();
        GameAlgorithm.Initialize();
        // A target frame rate of -1 together with vSyncCount 1 lets the display refresh rate set
        // the frame rate.
        Application.targetFrameRate = -1;
        QualitySettings.vSyncCount = 1;
        Input.multiTouchEnabled = false;

        // The first callback saves. The second gets the focus state. On regaining focus it runs
        // pauseBack, which includes OfflineProfitCount once Start has run, then resets the web
        // time state and restarts LoopWebTime. On losing focus it stores the current web tick
        // count, which ReduceDiamondADSCDTime and ReduceOfflineTimeTurnable later subtract, and
        // then saves.
        GameEvent.Initialize(() => {SaveUserData();},(isFocus)=> {
            if (isFocus)
            {
                if (pauseBack != null)
                {
                    pauseBack();
                }
                if (ADS.Instance)
                {
                    Config.webTimeStr = string.Empty;
                    Config.webTicks = 0;
                    ADS.Instance.webRequestTimes = 0;
                    ADS.Instance._webRequestMonitor.takeTurnsAddress = 0;
                    // LoopWebTime is unscheduled before ADS.LoopWebTime is called again, so only
                    // one copy of the loop runs after a resume.
                    mLogicScheduler.UnSchedule("LoopWebTime");

                    ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_Diamond();
                    ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_SignIn();
                    ADS.Instance.LoopWebTime();
                }
            }
            else
            {
                userData.webTicksInOffline = Config.webTicks;
                SaveUserData();
            }
        });

        // The save is loaded only here. The focus callbacks above need userData, but they are only
        // invoked later, so registering them first is fine.
        userData = UserData.Initialize();
        // Must run after the save is loaded and before the list padding below, because it rewrites
        // line levels and wheel counts.
        CheckUserVersionNum(LoadConfigIndex);

        LevelsData _levelsData = Config.LoadConfig<LevelsData>();
        for (int i = 0; i < _levelsData.data.Count; i++)
        {
            level_need.Add(new BigInteger(_levelsData.data[i]));
        }

        // Keeps this object, and therefore the scheduler and the save, alive across scene loads.
        DontDestroyOnLoad(gameObject);

        ProductLine.GAPointEventSignin();//签到事件添加

        // Logs a day-start event on days 3 through 7 after the save was created. The check is at
        // most once per calendar day, by comparing today's yyyyMMdd string with launchTime.
        int days = TimeUtility.GetDayDifference(TimeUtility.GetCurrentTimeStamp(), userData.createTime);
        if (days > 2 && days < 8)
        {
            DateTime time = DateTime.Now;
            if (time.ToString("yyyyMMdd") != userData.launchTime)
            {
                SDKSupervisorDemo.NewDesignEvent(string.Format("Day{0}Start_UnlockHamster:{1}", days, GetProductLineMax() + 1));
                userData.launchTime = DateTime.Now.ToString("yyyyMMdd");
            }
        }

        // These calls grow older, shorter save lists to 40 entries with zeros. This must happen
        // before the introduction list below, which reads line_level up to index 18.
        CompatibleWithSaveListProgress(userData.resetLevel);
        CompatibleWithSaveListProgress(userData.line_level);
        CompatibleWithSaveListProgress(userData.line_wheelCount);
        // A missing ad-watch list is created with 10 zeros. The call after this block then pads it
        // to 40 like the others.
        if (userData.line_adWatchedCount == null)                           //看广告解锁生产线兼容（新增）
        {
            userData.line_adWatchedCount = new List<int>();                 //看广告解锁生产线兼容（新增）
            for (int i = 0; i < 10; i++)                                    //看广告解锁生产线兼容（新增）
            {
                userData.line_adWatchedCount.Add(0);                        //看广告解锁生产线兼容（新增）
            }                                                               //看广告解锁生产线兼容（新增）
        }                                                                   //看广告解锁生产线兼容（新增）
        CompatibleWithSaveListProgress(userData.line_adWatchedCount);       //看广告解锁生产线兼容（新增）

        if (string.IsNullOrEmpty(userData.language))
        {
            userData.language = "cs";
        }
        LocalizedText.CurrentLanguage = userData.language;

        // The condition list is rebuilt when it is null or not exactly 6 long. A player at level 0
        // or 1 gets only the first unlock condition set. Anyone at level 2 or higher gets all six
        // set.
        if (IsNullOrEmpty(userData.condition))
        {
            userData.condition = new List<bool>();
            if (userData.level < 2) 
            {
                userData.condition.Add(true);
                for (int i = 1; i < 6; i++) 
                {
                    userData.condition.Add(false);
                }
            }
            else
            {
                for (int i = 0; i < 6; i++)
                {
                    userData.condition.Add(true);
                }
            }
        }

        SDKSupervisorDemo._ins.GameUserLevel(GetUiLevel());
        //紧固件介绍界面刷新
        if (null == userData.hamsterIntroductionLevelList)
        {
            userData.hamsterIntroductionLevelList = new List<int>();
            for (int i = 0; i < 18; i++)
            {
                if (userData.line_level[i + 1] > 0)
                {
                    userData.hamsterIntroductionLevelList.Add(1);
                }
                else
                {
                    userData.hamsterIntroductionLevelList.Add(0);
                }
            }
        }
        else if (userData.hamsterIntroductionLevelList.Count == 0)
        {
            userData.hamsterIntroductionLevelList = new List<int>();
            for (int i = 0; i < 18; i++)
            {
                if (userData.line_level[i + 1] > 0)
                {
                    userData.hamsterIntroductionLevelList.Add(1);
                }
                else
                {
                    userData.hamsterIntroductionLevelList.Add(0);
                }
            }
        }

        if (Config.mainScreen)
        {
            SDKSupervisorDemo.NewDesignEvent("newPlayer_loginFirst_mainScreen");
        }

        // Must follow the list setup above, because it reads every entry of
        // hamsterIntroductionLevelList.
        UpdateHamsterIntroductionProfit();

    }

    /// <summary>
    /// Recomputes the three introduction bonuses from scratch: they are zeroed, then every nonzero
    /// entry is added. The entry index modulo 3 picks the bonus: 0 is money, 1 is experience, 2 is
    /// account. The entry value is a 1-based row into that bonus table. Example: index 4 holding 2
    /// gives 4 % 3 = 1, so moreExp gains moreExpList[1].power.
    /// </summary>
    public static void UpdateHamsterIntroductionProfit()
    {
        Config.moreAccount = 0;
        Config.moreExp = 0;
        Config.moreMoney = 0;
        for (int i = 0; i < userData.hamsterIntroductionLevelList.Count; i++)
        {
            if (userData.hamsterIntroductionLevelList[i] != 0)
            {
                switch (i % 3)
                {
                    case 0:
                        Config.moreMoney += GameAlgorithm._hamsterIntroductionListData.moreGoldList[userData.hamsterIntroductionLevelList[i] - 1].power;
                        break;
                    case 1:
                        Config.moreExp += GameAlgorithm._hamsterIntroductionListData.moreExpList[userData.hamsterIntroductionLevelList[i] - 1].power;
                        break;
                    case 2:
                        Config.moreAccount += GameAlgorithm._hamsterIntroductionListData.accountList[userData.hamsterIntroductionLevelList[i] - 1].power;
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Adds the item's percentage to the matching Hallow bonus according to its Type. Types other
    /// than the three listed are ignored. Nothing is subtracted here, so repeated calls accumulate.
    /// </summary>
    public static void AddHallowBuffProdufit(HallowGoodsInfo info)
    {
        switch (info.Type)
        {
            case ((int)HallowBuffType.AddMore_Money):
                GameAlgorithm.hallowData.HallowMoreMoney += info.BuffTargetPercentNum;
                break;
            case ((int)HallowBuffType.AddMore_exp):
                GameAlgorithm.hallowData.HallowMoreExp += info.BuffTargetPercentNum;
                break;
            case ((int)HallowBuffType.Discount_Min):
                GameAlgorithm.hallowData.HallowMoreDiscount += info.BuffTargetPercentNum;
                break;
            default:

                break;
        }
    }

    private int mLogicLoopIndex;
    public int logicLoopIndex { get { return this.mLogicLoopIndex; } }

    void OnLocalLoop()
    {
        mLogicScheduler.OnLoginLoop(this.mLogicLoopIndex);
    }

	void Update () {
        OnLocalLoop();
        mLogicLoopIndex++;
        // Every 60 frames the online-time task goal goes up by one, which is about once per second
        // at 60 fps. The entry is written back to the dictionary, so the change is kept even if
        // the stored task type is a struct.
        if (Time.frameCount % 60 == 0)
        {
            var task = GameAlgorithm.TaskPlayerDataIndex[ETaskType.onlineTime.ToString()];
            task.CurrtntInt_taskGoal++;
            GameAlgorithm.TaskPlayerDataIndex[ETaskType.onlineTime.ToString()] = task;
        }
    }

    private static float levelNum;
    public static int offlineSecond = 0;

    /// <summary>
    /// Config 0 enables the five-level upgrade button. Any other config enables unlocking wheels
    /// through production-line level-ups instead.
    /// </summary>
    private void InitGameFuncCtrl()
    {
        if (LoadConfigIndex == 0)//玩法1
        {
            isOpenLvUpFiveLvButton = true;
            isOpenUnlockWleelByProductlineLvUp = false;
        }
        else                        //玩法2
        {
            isOpenLvUpFiveLvButton = false;
            isOpenUnlockWleelByProductlineLvUp = true;
        }
    }

    #region 商业化广告数据

    public static bool GetNoADs()
    {
        // A missing key reads as 0, so ads stay on until SetNoADs stores 1.
        return PlayerPrefs.GetInt(noADsKey) == 1 ? true : false;
    }

    public static void SetNoADs()
    {
        PlayerPrefs.SetInt(noADsKey, 1);
    }

    public static int GetEvaluateShowCount()
    {
        return userData.evaluateShowCount;
    }

    public static int EvaluateShowCounter()
    {
        return ++userData.evaluateShowCount;
    }


    /// <summary>
    /// Returns true when the list is null or does not hold exactly 6 entries. A wrong-sized list is
    /// also cleared before returning. Awake then replaces it with a new list either way.
    /// </summary>
    private bool IsNullOrEmpty(List<bool> list_)
    {
        if (list_ == null)
        {
            return true;
        }
        else if (list_.Count != 6)
        {
            list_.Clear();
            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Appends zeros until the list holds 40 entries. A longer list makes dif negative, so the loop
    /// does nothing and the list is not trimmed.
    /// </summary>
    private void CompatibleWithSaveListProgress(List<int> list)
    {
        int productLineCount = 40;
        int dif = productLineCount - list.Count;
        if (dif != 0)
        {
            for (int i = 0; i < dif; i++)
            {
                list.Add(0);
            }
        }
    }

    public static int GetTotalResetCount()
    {
        int count = 0;
        for (int i = 0; i < userData.resetLevel.Count; i++)
        {
            count += userData.resetLevel[i];
        }
        return count;
    }

    /// <summary>
    /// Returns resetLevel[lineIndex] when that index exists. An index outside the list returns 0
    /// instead of throwing.
    /// </summary>
    public static int GetCurrentLineResetCount(int lineIndex)
    {
        for (int i = 0; i < userData.resetLevel.Count; i++)
        {
            if (i == lineIndex)
            {
                return userData.resetLevel[i];
            }
        }
        return 0;
    }

    public static int GetPlayerProductLine()
    {
        // This is the length of the padded list (40 after Awake), not the number of unlocked
        // lines.
        return userData.line_level.Count;
    }

    #region 重置
    /// <summary>
    /// 获得生产线洗牌次数
    /// </summary>
    /// <param name="productlineIndex"></param>
    /// <returns></returns>
    public static int GetProdcutlineResetCount(int productlineIndex)
    {
        return userData.resetLevel[productlineIndex];
    }

    /// <summary>
    /// 生产线洗牌
    /// </summary>
    /// <param name="productlineType"></param>
    /// <returns></returns>
    public static int ProductlineReset(int productlineIndex)
    {
        // A reset puts the line back to level 1 with 1 wheel and raises its reset count. The new
        // reset count is returned. ProductLineLevelup later uses that count to pick the Coppery,
        // Silvery or Golden event name.
        userData.line_wheelCount[productlineIndex] = 1;
        userData.line_level[productlineIndex] = 1;
        return userData.resetLevel[productlineIndex] += 1;
    }
    #endregion

    #region 解锁条件

    public static bool GetConditionLevelup()
    {
        // The six flags are indexed 0 to 5 in the order of these getter and completer pairs. Awake
        // guarantees the list holds exactly six entries.
        return userData.condition[0];
    }

    public static void ConditionLevelupComplete()
    {
        userData.condition[0] = true;
    }

    public static bool GetConditionStorageUp()
    {
        return userData.condition[1];
    }

    public static void ConditionStorageUpComplete()
    {
        userData.condition[1] = true;
    }

    public static bool GetConditionRandombuff()
    {
        return userData.condition[2];
    }

    public static void ConditionRandombuffComplete()
    {
        userData.condition[2] = true;
    }

    public static bool GetConditionProductLineUp()
    {
        return userData.condition[3];
    }

    public static void ConditionProductLineUpComplete()
    {
        userData.condition[3] = true;
    }

    public static bool GetConditionUnlockWheel()
    {
        return userData.condition[4];
    }

    public static void ConditionUnlockWheelCompele()
    {
        userData.condition[4] = true;
    }

    public static bool GetConditionUnlockProductLine()
    {
        return userData.condition[5];
    }

    public static void ConditionUnlockProductLineCompele()
    {
        userData.condition[5] = true;
    }
    #endregion

    #region 疯狂解锁生产线
    public static int GetUnlockLineWatchCount(int lineIndex)
    {
        return userData.line_adWatchedCount[lineIndex];
    }

    public static int UnlockLineWatchCount(int lineIndex)
    {
        // Increments and returns that line's ad-watch count, which is stored in the save.
        return ++userData.line_adWatchedCount[lineIndex];
    }
    #endregion 疯狂解锁生产线

    IEnumerator Start()
    {
        // Waiting one frame lets other objects finish their own startup, so that ADS.Instance and
        // its canvas are ready before they are used below.
        yield return 0;
        OfflineProfitCount();
        // After the first check, the same offline-profit calculation runs again every time the app
        // regains focus.
        pauseBack += OfflineProfitCount;
        ADS.Instance._canvas_Main_Ctrl.LoopReduceBuffTime();

        //声音
        SoundManager.MSoundManager.PlayMusic("hpp", 1.0f, true);

        // GetIsMute returns true when the stored isMute value is 0. That is the value
        // ChengeIsMute(true) stores.
        if (GetIsMute())
        {
            SoundManager.MSoundManager.StopAllSound();
        }
        else
        {
            SoundManager.MSoundManager.OpenAllSound();
        }
    }

    /// <summary>
    /// Buckets a count into tiers 0 to 5. Zero or less gives 0, 1 to 5 gives 1, 6 to 10 gives 2, 11
    /// to 30 gives 3, 31 to 60 gives 4, and anything above 60 gives 5. Example: 12 falls in 11 to
    /// 30 and returns 3.
    /// </summary>
    public static int SDKInteractionCount(int count)
    {
        if (count <= 0)
        {
            return 0;
        }
        else if (count >= 1 && count <= 5)
        {
            return 1;
        }
        else if (count >= 6 && count <= 10)
        {
            return 2;
        }
        else if (count >= 11 && count <= 30)
        {
            return 3;
        }
        else if (count >= 31 && count <= 60)
        {
            return 4;
        }
        else
        {
            return 5; 
        }
    }

    #region 生产线点击类
    public static int GetWheelClickCount()
    {
        return userData.wheelClickCount;
    }
    public static int WheelClickCount()
    {
        return ++userData.wheelClickCount;
    }
    public static void ResetWheelClickCount()
    {
        userData.wheelClickCount = 0;
    }
    #endregion

    #region 左传送带点击类
    public static int GetLeftConveyorSlideCount()
    {
        return userData.leftConveyorSlideCount;
    }
    public static int LeftConveyorSlideCount()
    {
        return ++userData.leftConveyorSlideCount;
    }
    public static void ResetLeftConveyorSlideCount()
    {
        userData.leftConveyorSlideCount = 0;
    }
    #endregion

    #region 上传送带点击类
    public static int GetTopConveyorSlideCount()
    {
        return userData.topConveyorSlideCount;
    }
    public static int TopConveyorSlideCount()
    {
        return ++userData.topConveyorSlideCount;
    }
    public static void ResetTopConveyorSlideCount()
    {
        userData.topConveyorSlideCount = 0;
    }
    #endregion

    #region 老玩家检测
    public static int GetRandomBuffCount()
    {
        return userData.randomBuffCount;
    }

    public static void RandomBuffCounter()
    {
        userData.randomBuffCount++;
    }
    #endregion

    #region 新手引导控制器

    public static int GetGuideStep()
    {
        return userData.guideStep;
    }

    public static int SetGuideStep(int step)
    {
        userData.guideStep = step;
        return userData.guideStep;
    }
    #endregion

    #region 评价控制器

    /// <summary>
    /// 是否评价过
    /// </summary>
    /// <returns></returns>
    public static bool GetUserEvalute()
    {
        return userData.evaluate;
    }

    public static int HideEvaluate()
    {
        // Adds 99 to the show count, so that any threshold check against evaluateShowCount treats
        // the prompt as already shown many times.
        return userData.evaluateShowCount += 99;
    }

    //设置为已评价
    public static void SetUserEvaluted()
    {
        userData.evaluate = true;
    }

    #endregion

    #region 广告SDK数据

    public static GuideType GetGuideType()
    {
        return (GuideType)userData.guide;
    }

    public static void SetGuideType(GuideType type)
    {
        userData.guide = (int)type;
    }
    #endregion

    #region 双倍广告

    public static bool DoubleBuffOn()
    {
        // The double buff counts as active only while seconds remain. OfflineProfitCount subtracts
        // away time from the duration and resets it to zero when it goes negative.
        return userData.doubleDuration > 0;
    }

    public static void AddDoubleBuffDuration(int second)
    {
        userData.doubleDuration += second;
    }

    public static int GetDoubleBuffDuration()
    {
        return userData.doubleDuration;
    }

    public static int GetDoubleBuffCount()
    {
        return userData.doubleCount;
    }

    public static int AddDoubleBuffCount()
    {
        return ++userData.doubleCount;
    }

    public static void DoubleCountReset()
    {
        userData.doubleCount = 0;
    }

    public static void DoubleDurationReset()
    {
        userData.doubleDuration = 0;
    }

    /// <summary>
    /// Meant to be called once per tick of the buff timer. It stops at zero and never goes
    /// negative.
    /// </summary>
    public static int DoubleBuffDurationCountDown()
    {
        if(userData.doubleDuration > 0)
        {
            userData.doubleDuration--;
        }
        
        return userData.doubleDuration;
    }
    #endregion 双倍广告

    #region 生产线升级
    /// <summary>
    /// 获取当前最大生产线类型
    /// </summary>
    /// <returns></returns>
    public static int GetProductLineMax()
    {
        // Scans from the highest index down and returns the first line whose level is nonzero.
        // Returns 0 when every line is still locked. Awake logs this value plus one as the highest
        // unlocked line number.
        for (int i = userData.line_level.Count - 1; i >= 0; i--)
        {
            if (userData.line_level[i] != 0)
            {
                return i;
            }
        }
        return 0;
    }

    public static BigInteger GetCurrentLevelupNeed()
    {
        return level_need[GetLevel()];
    }

    /// <summary>
    /// The ratio comes from BigInteger.Percent on the requirement for the current zero-based level,
    /// with the current experience as the argument.
    /// </summary>
    public static int GetExpPercent()
    {
        return level_need[GetLevel()].Percent(GetCurrentExp());
    }

    /// <summary>
    /// 获取生产线笼子
    /// </summary>
    /// <param name="productLineIndex"></param>
    /// <returns></returns>
    public static int GetProductLineWheelCount(int productLineIndex)
    {
        return userData.line_wheelCount[productLineIndex];
    }

    public static int ProductLineWheelUnlock(int productLineIndex)
    {
        return ++userData.line_wheelCount[productLineIndex];
    }

    /// <summary>
    /// 获取生产线等级
    /// </summary>
    /// <param name="productLineIndex">生产线类型</param>
    /// <returns></returns>
    public static int GetProductLineLevel(int productLineIndex)
    {
        return userData.line_level[productLineIndex];
    }
    public static int GetMaxProductLineLevel()
    {
        // Returns the index of the first line whose level is 0 or less, which is the first
        // still-locked line. Returns 0 when every line in the list has a positive level.
        for (int i = 0; i < userData.line_level.Count; i++)
        {
            if (userData.line_level[i] <= 0)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 生产线等级提升
    /// </summary>
    /// <param name="productLineIndex">生产线类型</param>
    /// <returns></returns>
    public static int ProductLineLevelup(int productLineIndex,int AddLevelNum = 1)
    {
        // Analytics are sent only at two points before the level is raised. At level 0 (an
        // unlock), it logs the unlock and moves the Umeng level from the previous line to this
        // one. At one below the table maximum, it logs a max event, and reset counts 1 to 3 add a
        // tier name.
        if(GetProductLineLevel(productLineIndex) == 0)
        {
            SDKSupervisorDemo.NewDesignEvent(string.Format("Hamster{0}_Unlock", productLineIndex + 1));//仓鼠解锁
            
            if(productLineIndex > 0)
            {
                Umeng.GA.FinishLevel(String.Format("Level-{0}", productLineIndex ));
            }
            Umeng.GA.StartLevel(String.Format("Level-{0}", productLineIndex + 1));
        }
        else if (GetProductLineLevel(productLineIndex) == GameAlgorithm.GetProductLineLevelMax() - 1)
        {
            int resetCount = GetProdcutlineResetCount(productLineIndex);
            if (resetCount == 0)
            {
                SDKSupervisorDemo.NewDesignEvent(string.Format("Hamster{0}_Max", productLineIndex + 1));//生产线金等级
            }
            else
            {
                
                string tier = string.Empty;
                if (resetCount == 1)
                {
                    tier = "Coppery";
                }
                else if (resetCount == 2)
                {
                    tier = "Silvery";
                }
                else if (resetCount == 3)
                {
                    tier = "Golden";
                }

                SDKSupervisorDemo.NewDesignEvent(string.Format("Hamster{0}_{1}_Max", productLineIndex + 1, tier));//生产线金等级
                
            }
        }
            // The level is raised by AddLevelNum, which is 1 by default, and the new level is
            // returned.
            return userData.line_level[productLineIndex] += AddLevelNum;
    }
    #endregion

    /// <summary>
    /// 获取仓库等级
    /// </summary>
    /// <returns></returns>
    public static int GetStorageLevel()
    {
        return userData.storageLevel;
    }

    /// <summary>
    /// 仓库扩大
    /// </summary>
    public static int StorageLevelup()
    {
        return ++userData.storageLevel;
    }

    public static BigInteger GetUserVersion()
    {
        return userData.VersionNum;
    }

    /// <summary>
    /// 获取玩家等级
    /// </summary>
    /// <returns></returns>
    public static int GetLevel()
    {
        return userData.level;
    }
    /// <summary>
    /// 获取生产线等级
    /// </summary>
    /// <returns></returns>
    public static List<int> GetProductionLineLevel()
    {
        return userData.line_level;
    }
    /// <summary>
    /// 获取UI显示的游戏等级
    /// </summary>
    /// <returns></returns>
    public static int GetUiLevel()
    {
        // The stored level is zero-based and the UI shows it plus one. For example, stored level 4
        // shows as 5, which is why Levelup logs the lv5 event when the stored value reaches 4.
        int uiLevel = userData.level;
        ++uiLevel;
        return uiLevel;
    }

    /// <summary>
    /// 玩家等级提升
    /// </summary>
    public static int Levelup()
    {
        userData.level++;
        if (userData.level == 4)//玩家等级达到5,
        {
            SDKSupervisorDemo.NewDesignEvent("newPlayer_player_lv5");
        }

        return userData.level;
    }

    /// <summary>
    /// 获取当前经验
    /// </summary>
    /// <returns></returns>
    public static BigInteger GetCurrentExp()
    {
        return userData.EXP;
    }

    public static void ExpReset()
    {
        userData.EXP = 0;
    }

    /// <summary>
    /// 获取当前金币
    /// </summary>
    /// <returns></returns>
    public static BigInteger GetMoney()
    {
        return userData.MONEY;
    }


    /// <summary>
    /// 获取当前糖果数量
    /// </summary>
    /// <returns></returns>
    public static int GetCurrentHallowCoin()
    {
        return GameAlgorithm.hallowData.currentCandyNum;
    }

    /// <summary>
    /// 消耗糖果
    /// </summary>
    /// <param name="targetNum"></param>
    /// <returns></returns>
    public static int SubHallowCoin(int targetNum)
    {
        // Subtracts and then logs the spend with the remaining balance. The balance is not checked
        // here; EnoughHallowCoin is the matching check.
        int candyLeft = (GameAlgorithm.hallowData.currentCandyNum -= targetNum);

        SDKSupervisorDemo._ins.log2TT("gt_get_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" },
          new string[] { GetUiLevel().ToString(), "糖果", "method：sugar_shop", targetNum.ToString(), "0", candyLeft.ToString(), "0" });

        return candyLeft;
    }

    /// <summary>
    /// 增加糖果
    /// </summary>
    /// <param name="targetNum"></param>
    /// <returns></returns>
    public static int AddHallowCoin(int targetNum,string AddType)
    {
        // AddType is written into the log's method field, so each source of candy shows up
        // separately in the logged event.
        int candyLeft = (GameAlgorithm.hallowData.currentCandyNum += targetNum);

        SDKSupervisorDemo._ins.log2TT("gt_get_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" },
         new string[] { GetUiLevel().ToString(), "糖果", AddType, targetNum.ToString(), "0", candyLeft.ToString(), "0" });

        return candyLeft;
    }


    /// <summary>
    /// 糖果数量检测
    /// </summary>
    /// <param name="targetNum"></param>
    /// <returns></returns>
    public static bool EnoughHallowCoin(int targetNum)
    {
        return GameAlgorithm.hallowData.currentCandyNum >= targetNum ? true :  false;
    }

    /// <summary>
    /// 获取库存
    /// </summary>
    /// <returns></returns>
    public static BigInteger GetStorageStock()
    {
        return userData.STORAGESTOCK;
    }
    /// <summary>
    /// 批量产出存储
    /// </summary>
    /// <param name="bi"></param>
    public static BigInteger StorageStockIncrement(BigInteger bi)
    {
        return userData.STORAGESTOCK += bi;
    }

    #region 存储数据

    /// <summary>
    /// 保存存档  只有一个存档(目前)
    /// </summary>
    private static void SaveUserData()
    {
        // Saving is skipped until the tutorial is complete. A negative time since the last save is
        // logged as cheating and skipped. A gap under one second is also skipped, so rapid
        // repeated triggers write at most once.
        if (GetGuideType() == GuideType.NOT_GUIDE)
        {
            Debug.LogWarning("还没有完成新手引导,不存档!");
            return;
        }
        long vInterval = GetSaveDataInterval();
        if (vInterval < 0f)
        {
            Debug.LogError("作弊??????");            
            return;
        }
        else if (vInterval < 1f)
        {
            return;
        }
        if (OnGameSaveBefore != null)
        {
            // Listeners run before serialisation, so they can copy their live state into the save
            // first.
            OnGameSaveBefore();
        }
        userData.language = LocalizedText.CurrentLanguage;
        userData.SerializeToString();
        GameAlgorithm.SaveNewUserData();
    }
    #endregion

    /// <summary>
    /// 检查用户版本记录
    /// </summary>
    /// <param name="loadingConfigId"></param>
    public static void CheckUserVersionNum(int loadingConfigId)
    {
        // Converts only saves stamped 14, and only when config 1 is loaded. Levels are scaled
        // first and the save is stamped 15, so the conversion cannot run twice. Wheel counts are
        // then recomputed from the scaled levels.
        if (userData.VersionNum == 14 && loadingConfigId == 1)
        {
            ChangeUserLevel50To30();
            userData.VersionNum = VersionNum;
            CheckUnlockWleel();
        }
    }

    /// <summary>
    /// 旧存档里面三个紧固的解锁表现兼容
    /// </summary>
    public static void CheckUnlockWleel()
    {
        // Each line gets at least level / interval wheels. Example: level 24 with an interval of 5
        // gives 4 wheels, so a stored count of 2 is raised to 4. Counts that are already higher
        // are kept.
        for (int i = 0; i < userData.line_level.Count; i++)
        {
           int wheelInterval = GameAlgorithm.ProductLineUnlockWheelInterval();

            int earnedWheels = userData.line_level[i] / wheelInterval;
            int wheelCount = userData.line_wheelCount[i];
            if (wheelCount < earnedWheels)
            {
                userData.line_wheelCount[i] = earnedWheels;
                Debug.LogError(i + " 的生产线笼子换算成:  " + earnedWheels);
            }
            else
            {
                Debug.LogError("笼子照旧!");
            }
        }
    }

    /// <summary>
    /// 生产线等级超过30（50）
    /// </summary>
    public static void ChangeUserLevel50To30()
    {
        // Any line above level 30 is multiplied by 0.6, capped at 30, and truncated. Example: 40
        // becomes 24, 50 becomes 30, 60 becomes 36 and then 30. Lines at level 30 or below are
        // left unchanged.
        for (int i = 0; i < userData.line_level.Count; i++)
        {
            if (userData.line_level[i] > 30)
            {
                GameController.levelNum = userData.line_level[i];
                levelNum *= 0.6f;
                if (levelNum > 30)
                {
                    levelNum = 30;
                }
                userData.line_level[i] = (int)levelNum;
            }
        }
    }

    public static void ChengeIsMute(bool isMute)
    {
        // Stores 0 for muted and 1 for sound on. GetIsMute reads that same encoding back.
        userData.isMute = isMute ? 0 : 1;
    }

    public static bool GetIsMute()
    {
        return (userData.isMute == 0 ? 1 : 0) == 1 ? true : false;
    }

    #region 游戏内置条件
    public static bool GetIsVibrator()
    {
        // Any nonzero isVibrator value reads as true.
        return (userData.isVibrator == 0 ? 0 : 1) == 1 ? true : false;
    }
    #endregion

    /// <summary>
    /// 计算当前时间戳与存档产生的时间戳的差值
    /// </summary>
    /// <returns></returns>
    public static long GetSaveDataInterval()
    {
        return TimeUtility.GetCurrentTimeStamp() - userData.lastTime;
    }

    /// <summary>
    /// 离线收益
    /// </summary>
    private void OfflineProfitCount()
    {
        // Returns early with no profit when there is no recorded save time, when an ad is playing,
        // or when less than one second has passed.
        if (userData.lastTime == 0)
        {
            return;
        }

        if (ADS.ADSPlaying)
        {
            return;
        }

        if (GetSaveDataInterval() < 1f)
        {
            return;
        }
        int awaySeconds = (int)(TimeUtility.GetCurrentTimeStamp() - userData.lastTime);
        offlineSecond = awaySeconds;

        // Seconds still covered by the double buff are counted twice. Example: away 100 seconds
        // with 30 buff seconds left gives 130 paid seconds. Away 20 seconds with 30 buff seconds
        // left gives 40.
        int buffTime = GetDoubleBuffDuration();
        int targetTime = 0;
        if (awaySeconds > buffTime)
        {
            targetTime = awaySeconds + buffTime;
        }
        else
        {
            targetTime = awaySeconds * 2;
        }
        // The away time is then removed from the buff. In the 100 and 30 example the duration
        // becomes -70, so the count and duration are reset to 0 below.
        AddDoubleBuffDuration(-awaySeconds);
        ADS.Instance._canvas_Main_Ctrl.CapacityBuffReduceOfflineTime(offlineSecond);

        if (GetDoubleBuffDuration() < 0)
        {
            DoubleCountReset();
            DoubleDurationReset();
        }

        // The panel is shown and the save written only when the profit is nonzero. Short absences
        // that round down to zero show no panel.
        BigInteger profit = GetOfflineProfit(targetTime);
        if (profit != 0)
        {
            offline.Show();
            offline.Initialize(profit);
            SaveUserData();
        }
    }

    #region  糖果屋离线时间记录
    public bool isFirstOpenHallowPanel()
    {
        return userData.isFirstOpenHallowPanel;
    }

    public void SetIsFirstOpenHallowPanel(bool isAlreadyOpen)
    {
        userData.isFirstOpenHallowPanel = isAlreadyOpen;
    }
    #endregion

    /// <summary>
    /// 减少钻石视频的已播放时间
    /// </summary>
    public static void ReduceDiamondADSCDTime()
    {
        // Each cooldown is reduced by the web ticks that passed between losing focus
        // (webTicksInOffline) and now. This happens only when a cooldown is running and an offline
        // tick count was recorded. offlineSecond is cleared afterwards.
        if (userData.diamondADSCD > 0 && userData.webTicksInOffline != 0)
        {
            userData.diamondADSCD -= (int)(Config.webTicks - userData.webTicksInOffline);
        }
        if (GameAlgorithm.pkUserHamsterData.intervalTime > 0 && userData.webTicksInOffline != 0)
        {
            GameAlgorithm.pkUserHamsterData.intervalTime -= (int)(Config.webTicks - userData.webTicksInOffline);
        }

        GameController.offlineSecond = 0;
    }

    public static void ReduceOfflineTimeTurnable()
    {
            // Uses the same web-tick delta as ReduceDiamondADSCDTime, applied to the lucky wheel
            // cooldown when a daily count is in use.
            if (GameAlgorithm.LuckyTurnableUseData.currentDayCount > 0 && userData.webTicksInOffline != 0)
        {
            GameAlgorithm.LuckyTurnableUseData.CdTime -= (int)(Config.webTicks - userData.webTicksInOffline);
        }
    }

    /// <summary>
    /// 获取离线收益
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    public static BigInteger GetOfflineProfit(int seconds)
    {
        int adminOfflineTime = 0;

        // An admin index past the end of the config list falls back to the last config's extra
        // offline time.
        if (GainUserData().AdminPlayerIndex > GameAlgorithm.WorldAdminConfigs.Count - 1)
        {
            AdminConfigs adminConfig = GameAlgorithm.WorldAdminConfigs[GameAlgorithm.WorldAdminConfigs.Count - 1];

            adminOfflineTime = adminConfig.offlineTimeMax_true;
        }
        else
        {
            AdminConfigs adminConfig = GameAlgorithm.WorldAdminConfigs[GainUserData().AdminPlayerIndex];

            adminOfflineTime = adminConfig.offlineTimeMax_true;
        }

        // The paid time is clamped between 0 and the configured maximum hours plus the admin's
        // extra seconds.
        seconds = Mathf.Clamp(seconds, 0, 3600 * GameAlgorithm.MaxOfflineProfitHours() + adminOfflineTime);

        int offset = 1000;
        // Whole minutes times 0.0165, scaled by 1000 so the BigInteger multiply stays integral,
        // then divided back. Example: 600 seconds gives 10 minutes and a factor of about 165,
        // which is about 16.5% of the current level requirement. Under 60 seconds gives 0.
        float profitRate = seconds / 60 * 0.0165f * offset; //离线收益值
        BigInteger scaledProfit = GetCurrentLevelupNeed() * (int)profitRate;
        return scaledProfit / offset;
    }
    /// <summary>
    /// 事件响应
    /// </summary>
    /// <param name="arg"></param>
    public override void UniEventHandler(UniEventArgs arg)
    {
        base.UniEventHandler(arg);
        switch (arg.eventType)
        {
            // Money and experience deltas are added straight to the save. Diamonds go through
            // AddDiamond so that the sound and UI refresh happen too. The cast assumes each
            // event's content is of the matching type.
            case UniEventType.OnUpdateMoney:
                BigInteger incrementMoney = (BigInteger)arg.content;
                userData.MONEY += incrementMoney;
                break;
            case UniEventType.OnUpdateExperience:
                BigInteger incrementExp = (BigInteger)arg.content;
                userData.EXP += incrementExp;
                break;
            case UniEventType.OnUpdateDiamondCount:
                int diamondCount = (int)arg.content;
                AddDiamond(diamondCount);
                break;
        }
    }

    /// <summary>
    /// 钻石数量检测
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static bool EnoughtDiamond(int count)
    {
        return userData.diamondCount >= count;
    }
    /// <summary>
    /// 获取钻石数量
    /// </summary>
    /// <returns></returns>
    public static int GetDiamond()
    {
        return userData.diamondCount;
    }
    /// <summary>
    /// 添加钻石
    /// </summary>
    /// <param name="count"></param>
    public static void AddDiamond(int count)
    {
        // After changing the count, the diamond display and the introduction red point are
        // refreshed, since spending on introductions depends on the diamond count.
        userData.diamondCount += count;
        SoundManager.MSoundManager.PlaySound("getDiamond", 1);
        ADS.Instance._canvas_Main_Ctrl.UpdateDiamondCount();
        ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_HamsterIntroduction();
    }
    /// <summary>
    /// 消耗钻石
    /// </summary>
    /// <param name="count"></param>
    public static void RemoveDiamond(int count)
    {
        // Like AddDiamond, this does not check the balance; EnoughtDiamond is the matching check.
        userData.diamondCount -= count;
        ADS.Instance._canvas_Main_Ctrl.UpdateDiamondCount();
        ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_HamsterIntroduction();
    }

    /// <summary>
    /// 返回物种多倍配置表
    /// </summary>
    /// <param name="LineId"></param>
    /// <returns></returns>
    public static MutilPowerData RenturnMutilPowerData(int LineId)
    {
        // Ids below the first range's productId1 or above the last range's productId2 return null
        // right away. This relies on the table being ordered by range. Otherwise, the first range
        // containing the id is returned, and an id that falls between ranges also returns null.
        if (LineId < GameAlgorithm._mutilPowerDataList.data[0].productId1 || LineId > GameAlgorithm._mutilPowerDataList.data[GameAlgorithm._mutilPowerDataList.data.Count - 1].productId2)
        {
            return null;
        }

        for (int i = 0; i < GameAlgorithm._mutilPowerDataList.data.Count; i++)
        {
            if (LineId >= GameAlgorithm._mutilPowerDataList.data[i].productId1 && LineId <= GameAlgorithm._mutilPowerDataList.data[i].productId2)
            {
                return GameAlgorithm._mutilPowerDataList.data[i];
            }
        }

        return null;
    }

    /// <summary>
    /// 返回用户数据
    /// </summary>
    public static UserData GainUserData()
    {
        return userData;
    }

    public static int GainUserData_DiamondCount()
    {
        return userData.diamondCount;
    }

    public static int ReturnHamsterIntroductionLevel(int level)
    {
        // Only indexes past the end are caught; they return 0 like a locked line.
        if (level < userData.hamsterIntroductionLevelList.Count)
        {
            return userData.hamsterIntroductionLevelList[level];
        }
        return 0;
    }

    /// <summary>
    /// 将截取的字符串做判定
    /// </summary>
    public static string SplitStr(string str)
    {
        string strItemStr;
       
        // Keeps at most the first 6 characters. ReturnStrLength gives the number that were cut.
        // Example: "12345678" gives "123456" here and "2" there.
        if(str.Length > 6)
        {
            strItemStr = str.Substring(0, 6);
        }
        else
        {
            strItemStr = str;
        }

        return strItemStr;
    }

    /// <summary>
    /// 返回限数字之后的长度
    /// </summary>
    public static string ReturnStrLength(string str)
    {
        if (str.Length > 6)
        {
            return (str.Length - 6) + "";
        }
        else
        {
            return "0";
        }
    }

    /// <summary>
    /// 双开管理
    /// </summary>
    public static void WindowsCount(int count)
    {
        // Adds the count, which may be negative to close a window, and keeps the total from
        // dropping below zero.
        Config.windowsCount += count;
        if (Config.windowsCount < 0)
        {
            Config.windowsCount = 0;
        }
    }

    /// <summary>
    /// 获取纯色图片管理器
    /// </summary>
    public static PPTextureManage GetPPTexture()
    {
        return pTextureManage;
    }

    #region 游戏控制基础
    /// <summary>
    /// 物体开关封装
    /// </summary>
    /// <param name="targetObj"></param>
    /// <param name="isOpen"></param>
    public void OpenCloseGameObject(GameObject targetObj, bool isOpen)
    {
        // Calls SetActive only when the state actually changes.
        if(targetObj.gameObject.activeSelf != isOpen)
        {
            targetObj.gameObject.SetActive(isOpen);
        }
    }

    /// <summary>
    /// 开关按钮的封装
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="Btn"></param>
    public void CloseOpenButton(bool isOpen, Button btn,Image btnImg)
    {
        if (isOpen)
        {
            btn.interactable = true;
            // Clearing the material removes the grey look that ImageGrey applies when the button
            // is disabled.
            btnImg.material = null;
        }
        else//关闭btn
        {
           
            btn.interactable = false;
            
            ImageGrey.OnImageGrey(btnImg);
        }
    }

    /// <summary>
    /// 返回秒的格式到2！3.99
    /// </summary>
    /// <param name="timer"></param>
    /// <returns></returns>
    public string ReturnPKPersonalRecordStr(float timer)
    {
        // Formats the time as minutes:seconds:hundredths, each shown as two digits. Example: 63.99
        // gives "01:03:99". TimeSpan.Minutes drops whole hours, so 3723.5 gives "02:03:50".
        TimeSpan _ts = TimeSpan.FromSeconds(timer);

        string _mStr;
        string sStr;
        string _msStr;

        if (_ts.Seconds < 10)
        {
            sStr = "0" + _ts.Seconds;
        }
        else
        {
            sStr = _ts.Seconds + "";
        }

        if (_ts.Minutes < 10)
        {
            _mStr = "0" + _ts.Minutes;
        }
        else
        {
            _mStr = _ts.Minutes + "";
        }

        if ((_ts.Milliseconds / 10) < 10)
        {
            _msStr = "0" + (_ts.Milliseconds / 10);
        }
        else
        {
            _msStr = (_ts.Milliseconds / 10) + "";
        }

        return _mStr + ":" + sStr + ":" + _msStr;
    }

    /// <summary>
    /// 开局隐藏按钮，几秒后出现
    /// </summary>
    public void HideButtonAtFirst(Button button ,float time)
    {
        // The button is made transparent immediately. After the given delay, the shared scheduler
        // fades it back to white over 0.3 seconds, and the scheduler advances only while Update
        // runs.
        button.image.color = Color.clear;
        _instance.mLogicScheduler.Schedule(() =>
        {
            DOTween.To(() => button.image.color, x => button.image.color = x, Color.white, 0.3f).OnComplete(() => { });
        }, time, string.Empty);
    }
    #endregion

}
