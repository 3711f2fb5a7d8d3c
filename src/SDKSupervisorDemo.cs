/*
 * Bridges the game to a native Android SDK object and to the Umeng and GameAnalytics libraries. Ad
 * requests, analytics events, cross-promotion icon placement and vibration go out as named calls
 * through an AndroidSDKMsgHandler component, and ad results come back through receivedAdMsg. Awake
 * fixes the start-up order: sdkLogicInit creates the native object and caches its JSON config,
 * init deploys the handler and statistics that read that config and registers the singleton, and
 * caculatePlayer7Day then reads the birthDay that DeployStatistical stored. Ad state (availability
 * flags, the playing flag and the pending completion callback) is shared between ShowADS, which
 * resets it on each request, and receivedAdMsg, which fills it in from native reports. The config
 * getters fall back to fixed defaults whenever no config was parsed.
 */
using System;
using System.Collections.Generic;
using SimpleJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using CommonWorkFlow.SDKManager;
using CommonWorkFlow;
using ZendaNix;
using UnityEngine.UI;
/// <summary>
/// 是关于SDK的所有接口类
/// 在SDKSupervisorDemo中实现了对SDK中所有方法的统一调用
/// </summary>
public class SDKSupervisorDemo : SDKSupervisor
{
    /// <summary>
    /// Singleton assigned at the end of init; caculatePlayer7Day calls through it, so it must be
    /// set before that method runs, which Awake's call order ensures.
    /// </summary>
    public static SDKSupervisorDemo _ins;

    //定义个广告时间间隔
    int ScreenASDShowCD = 30;
    bool CanScreenASDShow = true;
    private bool m_ADSPlaying;
    public bool OpenVideo = true;
    private Callback _isfinish;
    private string[] info;
    /// <summary>
    /// True from a ShowADS request for an interstitial (1) or a video (2) until receivedAdMsg
    /// handles a rewarded finish or a finished play; banner requests never set it.
    /// </summary>
    public bool ADSPlaying
    {
        get
        {
            return m_ADSPlaying;
        }
        set
        {
            m_ADSPlaying = value;
        }
    }

    private static Dictionary<string, float> send_time = new Dictionary<string, float>();

    /// <summary>
    /// true表示：横幅广告正常
    /// false表示：横幅广告无可用广告
    /// 如果有错误回调将自行判断是否无广告还是网络错误
    /// </summary>
    private bool m_HasBanner;
    public bool HasBanner
    {
        get { return m_HasBanner; }
        set { m_HasBanner = value; }
    }

    private bool m_HasScreenADS;
    /// <summary>
    /// Cleared by ShowADS when an interstitial is requested, then set again from the hasAd value of
    /// a load message (msgType 0).
    /// </summary>
    public bool HasScreenADS
    {
        get { return m_HasScreenADS; }
        set { m_HasScreenADS = value; }
    }

    private bool m_HasVideoADS;
    /// <summary>
    /// Cleared by ShowADS when a video is requested, then set again from the hasAd value of a load
    /// message (msgType 0).
    /// </summary>
    public bool HasVideoADS
    {
        get { return m_HasVideoADS; }
        set { m_HasVideoADS = value; }
    }
    private int m_AdPlace;
    /// <summary>
    /// Holds the adPlace of the latest ShowADS call that got past the no-ads check.
    /// </summary>
    public int AdPlace
    {
        get { return m_AdPlace; }
        set { m_AdPlace = value; }
    }

    private bool useFySDK = true;
    // Use this for initialization
    void Awake()
    {
        // Must come first: it creates sdkLogic and caches configParams, which init's
        // DeployStatistical reads to decide whether Umeng and GameAnalytics start.
        sdkLogicInit();
        init();
        // Runs after init, because it needs _ins and the birthDay value that DeployStatistical
        // writes on first run.
        caculatePlayer7Day();
        UserData.isFirstLogin();
        // The first-login design event is sent only when Config.isLoginFirst is set, and that flag
        // is read right after UserData.isFirstLogin runs.
        if (Config.isLoginFirst)
        {
            NewDesignEvent("newPlayer_loginFirst");
        }
    }

    public override void init()
    {
        // Keeps this object across scene loads, so the singleton, the handler component and its
        // registered ad callback stay alive for the whole session.
        DontDestroyOnLoad(gameObject);
        DeployPlatform();
        _ins = this;
    }

    /// <summary>
    /// 该函数内主要编写 SDK部署到本地和ios 端的函数接口
    /// </summary>
    public override void DeployPlatform()
    {
        useFySDK = true;
        // The handler has to exist before DeployUsefullFunc, which registers receivedAdMsg on it.
        _androidSDKMsgHandler = gameObject.AddComponent<AndroidSDKMsgHandler>();
        DeployUsefullFunc();
        DeployStatistical();
    }

    public static string getCurDayString()
    {

        // Local calendar date as eight digits. It is compared as a plain string with the stored
        // birthDay and CurrentDay, and caculatePlayer7Day parses it back by fixed substrings.
        return DateTime.Now.ToString("yyyyMMdd");
    }

    public static bool isNewPlayer()
    {

        // A player counts as new only on the calendar day stored as birthDay; from the next local
        // day on this returns false.
        if (PlayerPrefs.GetString("birthDay") == getCurDayString())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 用来加载本地和ios 端的统计函数
    /// </summary>
    public override void DeployStatistical()
    {
        UserbirthDayInfor();
        // When the config turns on isVerifySign, the analytics libraries start only if
        // EndGame.ComPare returns true; otherwise isInitSDK is simply true.
        if (IsVerifySign())
        {
            isInitSDK = EndGame.ComPare();
        }
        else
        {
            isInitSDK = true;
        }

        if (isInitSDK)
        {
            if (IsUseUmeng())
            {
                // The app key and channel both come from the cached config; without a config
                // IsUseUmeng is false and this is skipped.
                Umeng.Analytics.StartWithAppKeyAndChannelId(GetUmengAppKey(), GetUmengChannel());
            }

            if (IsUseGameAnalytics())
            {
                // The game key and secret key come from the same config, so GameAnalytics
                // initializes only when configParams was parsed and has isUseGameAnalytics equal
                // to 1.
                global::GameAnalyticsSDK.GameAnalytics.Initialize(
                    GetGameAnalyticsGamekey(),
                    GetGameAnalyticsSecretkey()
                );
            }
        }

        if (isTest())
        {
            // Diagnostic output only when the native side reports test mode through isTest.
            Debug.Log("IsUseUmeng " + IsUseUmeng() + " " + GetUmengAppKey() + " " + GetUmengChannel()
                   + " IsUseGameAnalytics " + IsUseGameAnalytics() + " " + GetGameAnalyticsGamekey());
        }
    }

    private void UserbirthDayInfor()
    {
        if (PlayerPrefs.GetString("birthDay").Equals(string.Empty) || PlayerPrefs.GetString("birthDay") == null)
        {
            // First run: an empty birthDay is replaced by today's string, which makes isNewPlayer
            // true for the rest of this day.
            PlayerPrefs.SetString("birthDay", SDKSupervisorDemo.getCurDayString());
        }
        if (SDKSupervisorDemo.isNewPlayer())
        {
            // Tags every later GameAnalytics event of this session with new or old player status,
            // based on the stored birthDay.
            global::GameAnalyticsSDK.GameAnalytics.SetCustomDimension01("newPlayer");

        }
        else
        {
            global::GameAnalyticsSDK.GameAnalytics.SetCustomDimension01("oldPlayer");
        }
    }
    private void caculatePlayer7Day()
    {
        //存储玩家创建日期至今的天数
        int i = 0;
        //玩家未解决卡死值
        int UnUnlockValue = 0;
        // birthDay must hold eight digits as written by getCurDayString; the Substring and
        // int.Parse calls below throw on any other value.
        string startData = PlayerPrefs.GetString("birthDay");
        //计算7天以上的玩家未解锁关卡数将其存储
        UnUnlockValue = CaculateUnluck();
        if (UnUnlockValue >= 3)
        {
            _ins.UnlockForADS("3");
        }

        //判断今天是出生第几天的玩家
        if (PlayerPrefs.GetString("CurrentDay").Equals(string.Empty) || PlayerPrefs.GetString("CurrentDay") == null)
        {
            //今天不在该设定之内
        }
        else
        {
            // CurrentDay already equals today, so the age is computed at most once per calendar
            // day.
            if (PlayerPrefs.GetString("CurrentDay").Equals(getCurDayString()))
            {
                return;
            }
        }
        // Builds midnight of the stored birth date from its year, month and day digits.
        DateTime birthday = new DateTime(int.Parse(startData.Substring(0, 4)),
                 int.Parse(startData.Substring(4, 2)), int.Parse(startData.Substring(6, 2)));
        long birthdaylong = TimeHelper.ConvertDateTimeInt(birthday);
        long nowlong = TimeHelper.ConvertDateTimeInt(DateTime.Now);
        // The difference is sorted into bands 86400 wide: a difference of 100000 falls between
        // 86400 and 172800, so i becomes 1.
        long resultlong = nowlong - birthdaylong;
        if (resultlong < 0)
        {
            //服务器时间不对 玩家出生时间设置错误
            return;
        }
        else if (resultlong >= 0 && resultlong <= 86400)
        {
            i = 0;
        }
        else if (resultlong > 86400 && resultlong <= 172800)
        {
            i = 1;
        }
        else if (resultlong > 172800 && resultlong <= 259200)
        {
            i = 2;
        }
        else if (resultlong > 259200 && resultlong <= 345600)
        {
            i = 3;
        }
        else if (resultlong > 345600 && resultlong <= 432000)
        {
            i = 4;
        }
        else if (resultlong > 432000 && resultlong <= 518400)
        {
            i = 5;
        }
        else if (resultlong > 518400 && resultlong <= 604800)
        {
            i = 6;
        }
        else if (resultlong > 604800 && resultlong <= 691200)
        {
            i = 7;
        }
        else
        {
            // Differences above 691200 leave without writing CurrentDay, so the check repeats on
            // every start after that.
            return;
        }
        // Marks today as handled, so the early return above fires on later starts of the same day.
        PlayerPrefs.SetString("CurrentDay", getCurDayString());
    }
    public static void GADesignEvent(string strArgs, params string[] args)
    {
        string str = strArgs;
        // Joins the parts with colons: GADesignEvent("level", "3", "win") sends "level:3:win".
        for (int i = 0; i < args.Length; i++)
        {
            str += ":" + args[i];
        }
        NewDesignEvent(str);
    }
    /// <summary>
    /// 自定义事件
    /// 添加配置中括号内参数才会更新Custom事件
    /// </summary>
    /// <param name="strEnd">String end.</param>
    public static void NewDesignEvent(string strEnd)
    {
        if (isTest())
        {
            // In test mode each event is also echoed to the error log so it stands out in the
            // console.
            Debug.LogError(strEnd + "   ----------测试数据-------------");
        }
        global::GameAnalyticsSDK.GameAnalytics.NewDesignEvent(strEnd);
    }

    public static void NewDesignEventNoTimeCheck(string strEnd)
    {
        if (isTest())
        {
            Debug.LogError(strEnd + "   ----------测试数据-------------");
        }
        global::GameAnalyticsSDK.GameAnalytics.NewDesignEvent(strEnd);
    }
    /// <summary>
    /// 该函数主要部署当前游戏需要用到的SDK功能，如支付功能，短信功能等
    /// </summary>
    public override void DeployUsefullFunc()
    {
        // Registers receivedAdMsg for native messages named "receivedAdMsg"; all ad load, reward
        // and finish reports arrive through it.
        _androidSDKMsgHandler.DeployReceiveFunc(
        "receivedAdMsg", new Callback<JsonObject>(receivedAdMsg)
        );
    }

    #region facebook的方法
    public void FBDataPurchase(float price, int state)
    {
        // The payload is built by string concatenation, so price and state appear as bare JSON
        // numbers; the price is written with a point whatever the device's locale.
        _androidSDKMsgHandler.DeployFunc("hh", ("{\"type\":\"purchase\",\"price\":" + price.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",\"status\":" + state + "}"));
    }

    public void FBDataLevel(int level)
    {
        // Unlike the other payloads of this region, the level is wrapped in quotes, so it reaches
        // the native side as a JSON string rather than a number.
        _androidSDKMsgHandler.DeployFunc("hh", ("{\"type\":\"level\",\"level\":\"" + level + "\"}"));
    }

    public void FBDataTrutorial(int success)
    {
        // The success value goes in as a bare JSON number.
        _androidSDKMsgHandler.DeployFunc("hh", ("{\"type\":\"trutorial\",\"success\":" + success + "}"));
    }

    public void FBDataUnlock(int line)
    {
        // The line value goes in as a bare JSON number.
        _androidSDKMsgHandler.DeployFunc("hh", ("{\"type\":\"unlock\",\"line\":" + line + "}"));
    }
    #endregion

    public void UnlockForADS(string level)
    {
        // The level string goes to the native side unchanged, with no JSON wrapping.
        _androidSDKMsgHandler.DeployFunc("ff", level);
    }

    private void loopAdsShowCD()
    {
    }

    public int CaculateUnluck()
    {
        return 0;
    }

    public void RemoveADS()
    {
        // Sends {"adType":0} on "dd", the banner type code that ShowADS and SetADSState also use,
        // then runs RemoveBanner.
        JsonObject jobj = new JsonObject();
        jobj.Add("adType", 0);
        Debug.LogError("RemoveADS" + jobj.ToString());
        _androidSDKMsgHandler.DeployFunc("dd", jobj.ToString());
        RemoveBanner();
    }


    public void ShowADS(int adType, int adPlace)
    {
        ShowADS(adType, adPlace, null);
    }



    public void ShowADS(int adType, int adPlace, Callback isfinish, string eventJsonStr = "")
    {
        //广告视频充当点击数
        TaskPlayerDataIndex curGoal = GameAlgorithm.TaskPlayerDataIndex[ETaskType.ADsNum.ToString()];
        // The ADsNum task counter goes up on every call, before the no-ads check, so a skipped
        // interstitial still counts toward the task.
        curGoal.CurrtntInt_taskGoal += 1;
        GameAlgorithm.TaskPlayerDataIndex[ETaskType.ADsNum.ToString()] = curGoal;
        // Only interstitials (type 1) are blocked by the no-ads purchase; banners and videos pass
        // through.
        if (adType == 1 && GameController.GetNoADs())
        {
            Debug.LogWarning("玩家已购买去广告,插屏广告取消!");
            return;
        }
        m_AdPlace = adPlace;
        // Replaces any earlier pending callback. It stays set after it fires, until the next
        // ShowADS call replaces it.
        _isfinish = isfinish;
        // Availability is cleared on request and restored only when a load message (msgType 0) for
        // that type arrives; unknown types change no flag.
        if (adType == 0)
        {
            m_HasBanner = false;
        }
        else if (adType == 1)
        {
            m_HasScreenADS = false;
            m_ADSPlaying = true;
        }
        else if (adType == 2)
        {
            m_HasVideoADS = false;
            m_ADSPlaying = true;
        }

        JsonObject jobj = new JsonObject();
        jobj.Add("adType", adType);
        jobj.Add("adPlace", adPlace);
        // The event string is attached only when a caller passed one, so the default call sends
        // just adType and adPlace, e.g. {"adType":2,"adPlace":5}.
        if (eventJsonStr != string.Empty)
        {
            jobj.Add("eventJsonStr", eventJsonStr);
        }
        _androidSDKMsgHandler.DeployFunc("cc", jobj.ToString());
        // The request goes to the native side on "cc".
        ShowIOSAdvertisement(adType, isfinish);
    }

    public void receivedAdMsg(JsonObject jobj)
    {
        // msgType selects the report: 0 means a load result, 1 means a rewarded video ended, 2
        // means an ad finished playing.
        int msgType = jobj.GetInt("msgType");
        int adType = jobj.GetInt("adType");

        switch (msgType)
        {
            case 0: //加载广告成功
                int adState = jobj.GetInt("hasAd");
                // hasAd of 0 marks that ad type as unavailable; any other value marks it as
                // available.
                if (adState.Equals(0))
                {
                    SetADSState(adType, false);
                }
                else
                {
                    SetADSState(adType, true);
                }
                break;
            case 1: //激励视频播放完毕
                int reward = jobj.GetInt("reward");
                // A reward of 0 runs no callback and leaves ADSPlaying true.
                if (reward.Equals(0))
                {
                }
                else
                {
                    // Video rewards reach the caller only here, through the callback stored by
                    // ShowADS.
                    if (_isfinish != null)
                    {
                        _isfinish();
                    }
                    m_ADSPlaying = false;
                }
                break;
            case 2: //广告播放结束
                int adPlayStatus = jobj.GetInt("adPlayStatus");
                // Only adPlayStatus 0 ends play; other status values leave ADSPlaying unchanged.
                if (adPlayStatus.Equals(0))
                {
                    m_ADSPlaying = false;
                    // On a finished play only interstitials (type 1) run the callback, because
                    // videos already ran theirs on the reward message.
                    if (adType.Equals(1))
                    {
                        if (_isfinish != null)
                        {
                            _isfinish();
                        }
                    }
                }
                break;
        }
    }

    private void SetADSState(int adType, bool state)
    {
        // Maps 0, 1 and 2 to the banner, interstitial and video flags; other types are ignored.
        if (adType == 0)
        {
            m_HasBanner = state;
        }
        else if (adType == 1)
        {
            m_HasScreenADS = state;
        }
        else if (adType == 2)
        {
            m_HasVideoADS = state;
        }
    }

    AndroidJavaClass player;
    AndroidJavaObject currentActivity;
    static AndroidJavaObject sdkLogic;
    private AndroidJavaObject sdkLogicInit()
    {
        // Fetches the current Android activity from the Unity player class, which the native
        // object needs in order to be created.
        player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass sdks = new AndroidJavaClass("com.f.a.b.c.abc");
        // The native object is static, so isTest and the application focus and pause handlers can
        // reach it; it stays null until this line succeeds.
        sdkLogic = sdks.CallStatic<AndroidJavaObject>("aa", currentActivity);
        // Reads the config right after the native object exists, since GetConfigParam pulls its
        // "params" field.
        GetConfigParam();
        return sdkLogic;
    }


    void OnApplicationFocus(bool focus)
    {

        if (focus)
        {
            // Calls "jj" only when the app regains focus, and only once the native object exists.
            if (sdkLogic != null)
            {
                sdkLogic.Call("jj");
            }
        }
    }

    static CommonWorkFlow.Callback _advertisementCallback;

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (sdkLogic != null)
            {
                // Calls "ii" only when the app is paused, not when it resumes.
                sdkLogic.Call("ii");
            }
        }
    }
    public static bool isTest()
    {
        // Returns false until sdkLogicInit has created the native object, so events logged earlier
        // skip the test-mode echo.
        if (sdkLogic != null)
        {
            return sdkLogic.Call<bool>("kk");
        }

        return false;
    }

    /// <summary>
    /// 用来或去设置震动的状态
    /// </summary>
    public void Vibrator()
    {
        // Sends "vibrator" only while the game's vibration setting is on.
        if (GameController.GetIsVibrator())
        {
            _androidSDKMsgHandler.DeployFunc("vibrator");
        }
    }

    /// <summary>
    /// 显示交叉推广图标
    /// 为空或传0表示默认显示在屏幕右边中间
    /// 如果显示在自定义位置,参数 x、y 均不能为 0,且 x 不能大于手机屏幕宽度，y 不能大于手机屏幕高度
    /// </summary>
    /// <param name="x">X.</param>
    /// <param name="y">Y.</param>
    public void ShowFloatView(int x, int y, bool ChangePos = true, CrossExtenstionPosition crossPosition = CrossExtenstionPosition.Main)
    {
        switch (crossPosition)
        {
            case CrossExtenstionPosition.Main:
                NewDesignEvent("cross-promote_show1");
                // The level is sent as a string, and log2TT turns the "lev" key into an int, so
                // GetUiLevel must give a numeric value.
                log2TT("gt_crossad_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "crossad", "交叉推广", "main" });
                break;
            case CrossExtenstionPosition.setting:
                NewDesignEvent("cross-promote_show2");
                log2TT("gt_crossad_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "crossad", "交叉推广", "setting" });
                break;
            case CrossExtenstionPosition.hamsterIntroduction:
                NewDesignEvent("cross-promote_show5");
                log2TT("gt_crossad_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "crossad", "交叉推广", "HamsterIllustration" });
                break;
            case CrossExtenstionPosition.diamond:
                NewDesignEvent("cross-promote_show3");
                log2TT("gt_crossad_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "crossad", "交叉推广", "diamond_Slot" });
                break;
            case CrossExtenstionPosition.signIn:
                NewDesignEvent("cross-promote_show4");
                log2TT("gt_crossad_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "crossad", "交叉推广", "diamond_sign" });
                break;
            default:
                break;
        }
        if (ChangePos)
        {
            // The anchor point is converted from world to screen coordinates. Unity counts screen
            // y from the bottom, so it is flipped: with a screen height of 1920 and a screen y of
            // 400, 1520 is sent. The x sent is the main canvas's left function width, not the
            // converted x.
            Vector2 screenPos = Camera.main.WorldToScreenPoint(new Vector2(x, y));
            _androidSDKMsgHandler.DeployFunc("showFloatView",
            ADS.Instance._canvas_Main_Ctrl.leftFunctionWidth, Screen.height - (int)screenPos.y);
        }
        else
        {
            // Without repositioning, x and y are passed as given.
            _androidSDKMsgHandler.DeployFunc("showFloatView", x, y);
        }
    }

    /// <summary>
    /// 隐藏交叉推广图标
    /// </summary>
    public void HideFloatView(CrossExtenstionPosition crossPosition = CrossExtenstionPosition.Main)
    {
        switch (crossPosition)
        {
            case CrossExtenstionPosition.Main:
                NewDesignEvent("cross-promote_close1");
                // Uses the shared five-key keyStr, so the five values pair with lev, ad_type,
                // ad_position_type, ad_position and ad_reason; the trailing "0" becomes the int
                // ad_reason in log2TT.
                log2TT("gt_crossad_end", keyStr, new string[] { GameController.GetUiLevel().ToString(), "crossad", "交叉推广", "main", "0" });
                break;
            case CrossExtenstionPosition.setting:
                NewDesignEvent("cross-promote_close2");
                log2TT("gt_crossad_end", keyStr, new string[] { GameController.GetUiLevel().ToString(), "crossad", "交叉推广", "setting", "0" });
                break;
            case CrossExtenstionPosition.hamsterIntroduction:
                NewDesignEvent("cross-promote_close5");
                log2TT("gt_crossad_end",keyStr, new string[] { GameController.GetUiLevel().ToString(), "crossad", "交叉推广", "HamsterIllustration", "0" });
                break;
            case CrossExtenstionPosition.diamond:
                NewDesignEvent("cross-promote_close3");
                log2TT("gt_crossad_end",keyStr, new string[] { GameController.GetUiLevel().ToString(), "crossad", "交叉推广", "diamond_Slot", "0" });
                break;
            case CrossExtenstionPosition.signIn:
                NewDesignEvent("cross-promote_close4");
                log2TT("gt_crossad_end", keyStr, new string[] { GameController.GetUiLevel().ToString(), "crossad", "交叉推广", "diamond_sign", "0" });
                break;
            default:
                break;
        }

        // The icon is hidden after the event is logged, whatever the position.
        _androidSDKMsgHandler.DeployFunc("hideFloatView");
    }

    /// <summary>
    /// 展示ios广告，包括横幅广告、插页广告、视频广告
    /// </summary>
    public static void ShowIOSAdvertisement(int adType, Callback finish)
    {

    }

    public void RewardVedioLoaded(string adsStr)
    {
    }

    public void RewardVedioFinished(string isFinish)
    {
    }


    public void RemoveBanner()
    {
    }

    /// <summary>
    /// 显示苹果视频广告
    /// </summary>
    public static void SharedApplication()
    {

    }
    private static SimpleJson.JsonObject configParams = null;
    /// <summary>
    /// 那SDK运营工具保存的调动配置参数
    /// </summary>

    public void GetConfigParam()
    {
        // Parses only once per process: once configParams is set, later calls return at once.
        if (configParams == null)
        {
            try
            {
                string str = null;
                // Reads the "params" string from the native object; null or empty text leaves
                // configParams null.
                str = sdkLogic.Get<string>("params");

                if (str != null && !str.Equals(string.Empty))
                {
                    // The cast assumes the text is a JSON object; an array or a bad string throws
                    // and is caught below.
                    configParams = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(str);
                }

            }
            catch (Exception e)
            {
                // On failure the error is logged and configParams stays null, so every getter
                // below returns its default.
                Debug.LogError(e);
            }
        }
    }

    /// <summary>
    /// 获取IsShowReview
    /// </summary>
    /// <returns><c>true</c>, if show review was ised, <c>false</c> otherwise.</returns>
    public bool IsShowReview()
    {
        // Defaults to true: review is hidden only when the config holds isShowReview equal to 0.
        bool result = true;

        if (configParams != null)
        {
            // This is the one getter that checks the key exists before reading it.
            if (configParams.ContainsKey("isShowReview"))
            {
                int isShowReview = configParams.GetInt("isShowReview");

                if (isShowReview == 0)
                {
                    result = false;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 获取ReviewUrl
    /// </summary>
    /// <returns>The review URL.</returns>
    public string GetReviewUrl()
    {
        if (configParams != null)
        {
            // Null when no config was parsed.
            return configParams.GetString("reviewUrl");
        }

        return null;
    }


    /// <summary>
    /// 获取默认语言
    /// </summary>
    /// <returns>The default language.</returns>
    public string GetDefaultLanguage()
    {
        if (configParams != null)
        {
            return configParams.GetString("defaultLanguage");
        }

        // Without a config the default language is "CN".
        return "CN";
    }

    /// <summary>
    /// 是否使用友盟
    /// </summary>
    /// <returns><c>true</c> if this instance is use umeng; otherwise, <c>false</c>.</returns>
    public bool IsUseUmeng()
    {
        bool result = false;

        if (configParams != null)
        {
            // Unlike IsShowReview, the key is read without a ContainsKey check; only the value 1
            // turns Umeng on.
            int isUse = configParams.GetInt("isUseUmeng");

            //可以使用
            if (isUse == 1)
            {
                result = true;
            }
        }

        return result;
    }
    /// <summary>
    /// 获取友盟APPKEY
    /// </summary>
    /// <returns>The umeng app key.</returns>
    public string GetUmengAppKey()
    {
        if (configParams != null)
        {
            return configParams.GetString("umengAppkey");
        }

        return null;
    }

    /// <summary>
    /// 获取友盟渠道ID
    /// </summary>
    /// <returns>The umeng channel.</returns>
    public string GetUmengChannel()
    {
        if (configParams != null)
        {
            return configParams.GetString("umengChannel");
        }

        // Without a config this returns an empty channel, unlike the null app key.
        return string.Empty;
    }

    /// <summary>
    /// 是否使用GameAnalytics
    /// </summary>
    /// <returns><c>true</c> if this instance is use game analytics; otherwise, <c>false</c>.</returns>
    public bool IsUseGameAnalytics()
    {
        bool result = false;

        if (configParams != null)
        {
            // Only the value 1 turns GameAnalytics on; everything else leaves it off.
            int isUse = configParams.GetInt("isUseGameAnalytics");

            //可以使用
            if (isUse == 1)
            {
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// 获取GameAnalytics gamekey
    /// </summary>
    /// <returns>The game analytics gamekey.</returns>
    public string GetGameAnalyticsGamekey()
    {
        if (configParams != null)
        {
            return configParams.GetString("gameAnalyticsGamekey");
        }

        return null;
    }

    /// <summary>
    /// 获取GameAnalytics secretKey
    /// </summary>
    /// <returns>The game analytics secretkey.</returns>
    public string GetGameAnalyticsSecretkey()
    {
        if (configParams != null)
        {
            return configParams.GetString("gameAnalyticsSecretkey");
        }

        return null;
    }
    /// <summary>
    /// 防盗版
    /// </summary>
    /// <returns><c>true</c>, if verify sign was ised, <c>false</c> otherwise.</returns>
    private static bool isInitSDK;
    /// <summary>
    /// Only the value 1 turns signature checking on; its result decides isInitSDK in
    /// DeployStatistical.
    /// </summary>
    public bool IsVerifySign()
    {
        bool result = false;

        if (configParams != null)
        {
            int isUse = configParams.GetInt("isVerifySign");

            //可以使用
            if (isUse == 1)
            {
                result = true;
            }
        }

        return result;
    }

    public void GameUserLevel(int level)
    {
        // Sends the level as a separate argument on "GameUserLevel".
        _androidSDKMsgHandler.DeployFunc("GameUserLevel", level);
    }

    public void AdRequestEvent(string jsonStr)
    {
        JsonObject jobj = new JsonObject();
        // Keeps the given text as a string under "lev"; this path does not turn lev into an int as
        // log2TT does.
        jobj.Add("lev", jsonStr);
        // Goes out on the same "AdRequestEvent" channel as log2TT, with the event name
        // "gt_ad_request".
        _androidSDKMsgHandler.DeployFunc("AdRequestEvent", "gt_ad_request", jobj.ToString());
    }

    private static int isCommonLog = -1;

    #region 通用埋点接口
    public string DelayScends(string[] valueStr)
    {
        SimpleJson.JsonObject jobj = new SimpleJson.JsonObject();
        // Pairs keyStr with valueStr by index, so valueStr needs at least five entries; a shorter
        // array throws.
        for (int i = 0; i < keyStr.Length; i++)
        {
            jobj.Add(keyStr[i], valueStr[i]);
        }
        if (jobj.ContainsKey("ad_reason"))
        {
            string ad_reason = jobj.GetString("ad_reason");
            jobj.Remove("ad_reason");
            // ad_reason is re-added as an int, so "0" comes out as 0 in the returned JSON; a
            // non-numeric value throws.
            jobj.Add("ad_reason", int.Parse(ad_reason));
        }
        return jobj.ToString();
    }

    /// <summary>
    /// 通用埋点接口
    /// </summary>
    /// <param name="eventName">事件名</param>
    /// <param name="keyArray">参数名 和 valueArray的顺序相对应</param>
    /// <param name="valueArray">值 根据循序相对应</param>
    public void log2TT(string eventName, string[] keyArray, string[] valueArray)
    {
        // Builds a JSON object from parallel arrays: keys[i] gets values[i]. A shorter valueArray
        // throws, and extra values are ignored.
        SimpleJson.JsonObject jobj = new SimpleJson.JsonObject();
        //为TT埋点提供类型参数 所有值均以字符串形式传递 string 可不做操作  int 需要传入数值给相应字符  和 PC区分两个单位的数值  长整型不需要
        for (int i = 0; i < keyArray.Length; i++)
        {
            // Adding the same key twice goes through JsonObject.Add, so duplicate keys depend on
            // that class.
            jobj.Add(keyArray[i], valueArray[i]);
        }
        // Each listed numeric key is taken out and put back as an int, e.g. keys {"lev","ad_type"}
        // and values {"12","crossad"} give lev as 12 and ad_type as "crossad". A value that
        // int.Parse rejects throws and the event is not sent.
        if (jobj.ContainsKey("guide_id"))
        {
            string guide_id = jobj.GetString("guide_id");
            jobj.Remove("guide_id");
            jobj.Add("guide_id", int.Parse(guide_id));
        }

        if (jobj.ContainsKey("aflev"))
        {
            string aflev = jobj.GetString("aflev");
            jobj.Remove("aflev");
            jobj.Add("aflev", int.Parse(aflev));
        }
        if (jobj.ContainsKey("ad_reasonid"))
        {
            string ad_reasonid = jobj.GetString("ad_reasonid");
            jobj.Remove("ad_reasonid");
            jobj.Add("ad_reasonid", int.Parse(ad_reasonid));
        }

        if (jobj.ContainsKey("lev"))
        {
            string lev = jobj.GetString("lev");
            jobj.Remove("lev");
            jobj.Add("lev", int.Parse(lev));
        }
        if (jobj.ContainsKey("get_WheelID"))
        {
            string get_WheelID = jobj.GetString("get_WheelID");
            jobj.Remove("get_WheelID");
            jobj.Add("get_WheelID", int.Parse(get_WheelID));
        }
        if (jobj.ContainsKey("get_LineID"))
        {
            string get_LineID = jobj.GetString("get_LineID");
            jobj.Remove("get_LineID");
            jobj.Add("get_LineID", int.Parse(get_LineID));
        }
        if (jobj.ContainsKey("get_Linereset"))
        {
            string get_Linereset = jobj.GetString("get_Linereset");
            jobj.Remove("get_Linereset");
            jobj.Add("get_Linereset", int.Parse(get_Linereset));
        }
        if (jobj.ContainsKey("item_num"))
        {
            string item_num = jobj.GetString("item_num");
            jobj.Remove("item_num");
            jobj.Add("item_num", int.Parse(item_num));
        }
        if (jobj.ContainsKey("coin_num"))
        {
            string coin_num = jobj.GetString("coin_num");
            jobj.Remove("coin_num");
            jobj.Add("coin_num", int.Parse(coin_num));
        }

        if (jobj.ContainsKey("coin_num_unit"))
        {
            string coin_num_unit = jobj.GetString("coin_num_unit");
            jobj.Remove("coin_num_unit");
            jobj.Add("coin_num_unit", int.Parse(coin_num_unit));
        }
        if (jobj.ContainsKey("coin_left"))
        {
            string coin_left = jobj.GetString("coin_left");
            jobj.Remove("coin_left");
            jobj.Add("coin_left", int.Parse(coin_left));
        }

        if (jobj.ContainsKey("coin_left_unit"))
        {
            string coin_left_unit = jobj.GetString("coin_left_unit");
            jobj.Remove("coin_left_unit");
            jobj.Add("coin_left_unit", int.Parse(coin_left_unit));
        }

        if (jobj.ContainsKey("ad_reason"))
        {
            string ad_reason = jobj.GetString("ad_reason");
            jobj.Remove("ad_reason");
            jobj.Add("ad_reason", int.Parse(ad_reason));
        }
        if (jobj.ContainsKey("get_exp"))
        {
            string get_exp = jobj.GetString("get_exp");
            jobj.Remove("get_exp");
            jobj.Add("get_exp", int.Parse(get_exp));
        }

        if (jobj.ContainsKey("get_exp_unit"))
        {
            string get_exp_unit = jobj.GetString("get_exp_unit");
            jobj.Remove("get_exp_unit");
            jobj.Add("get_exp_unit", int.Parse(get_exp_unit));
        }
        if (jobj.ContainsKey("scene_id"))
        {
            string scene_id = jobj.GetString("scene_id");
            jobj.Remove("scene_id");
            jobj.Add("scene_id", int.Parse(scene_id));
        }
        if (jobj.ContainsKey("scene_lev"))
        {
            string scene_lev = jobj.GetString("scene_lev");
            jobj.Remove("scene_lev");
            jobj.Add("scene_lev", int.Parse(scene_lev));
        }
        if (jobj.ContainsKey("scene_aflev"))
        {
            string scene_aflev = jobj.GetString("scene_aflev");
            jobj.Remove("scene_aflev");
            jobj.Add("scene_aflev", int.Parse(scene_aflev));
        }
        if (jobj.ContainsKey("reset"))
        {
            string reset = jobj.GetString("reset");
            jobj.Remove("reset");
            jobj.Add("reset", int.Parse(reset));
        }
        if (jobj.ContainsKey("module_id"))
        {

            string module_id = jobj.GetString("module_id");
            jobj.Remove("module_id");
            jobj.Add("module_id", int.Parse(module_id));
        }
        // All events share the "AdRequestEvent" native call, with eventName as the second
        // argument.
        _androidSDKMsgHandler.DeployFunc("AdRequestEvent", eventName, jobj.ToString());
    }
    /// <summary>
    /// Shared key order for HideFloatView and DelayScends; value arrays passed to them must follow
    /// these five keys in this order.
    /// </summary>
    string[] keyStr = new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" };

    #endregion
}
