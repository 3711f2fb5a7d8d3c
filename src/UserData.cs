/*
 * Holds every value the player keeps between sessions and moves it to and from storage through
 * FileUtility under one name. Initialize returns the stored copy when one exists. Otherwise it
 * builds a new player: money, experience and stock at zero, product line lists of 40 zeros with
 * the first line at level 1 and one wheel, 18 locked book entries, and default settings.
 * isFirstLogin records in Config whether a save exists. SerializeToString stamps lastTime and
 * writes the whole object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 玩家存档：唯一需要存档的数据。Saved with JsonUtility through FileUtility (PlayerPrefs "userData").
/// </summary>
[Serializable]
public class UserData
{
    /// <summary>
    /// The one storage name used by Exist, Load and Save alike; a different name would leave
    /// existing saves unread.
    /// </summary>
    private const string fileName = "userData";
    private const int productLineCount = 40;        // GameController pads the line lists to 40
    /// <summary>
    /// Length of hamsterIntroductionLevelList in a new save, one level per book entry.
    /// </summary>
    private const int hamsterIntroductionCount = 18;
    /// <summary>
    /// Length of the condition list in a new save.
    /// </summary>
    private const int conditionCount = 6;

    public int VersionNum;                          // 表现升级记录值
    public BigInteger MONEY;
    public BigInteger EXP;
    public BigInteger STORAGESTOCK;                 // 仓库库存
    public int level;                               // 玩家等级(UI显示 +1)
    public int storageLevel;

    public List<int> line_level;                    // 生产线等级, 0 = 未解锁
    public List<int> line_wheelCount;               // 生产线已解锁的轮子数
    public List<int> resetLevel;                    // 生产线重置次数
    public List<int> line_adWatchedCount;           // 看广告解锁生产线的次数
    public List<int> hamsterIntroductionLevelList;  // 图鉴等级, 0 = 未开启
    public List<bool> condition;                    // 解锁条件 (ConditionGuideType)

    public int diamondCount;
    public int diamondADSCD;
    public int diamondGainCount;
    public string diamondTimeStr;
    public int doubleCount;
    public int doubleDuration;
    public bool evaluate;
    public int evaluateShowCount;
    public int guide;                               // GuideType
    public int guideStep;
    public int isMute;                              // 0 = 静音
    public int isVibrator;                          // 0 = 关闭震动
    public int wheelClickCount;
    public int leftConveyorSlideCount;
    public int topConveyorSlideCount;
    public int randomBuffCount;
    public int AdminPlayerIndex;
    public int signInIndex;
    public string signTimeStr;
    public string isSignPrevious;
    public string TaskTimeStr;
    public string currentDayTime;
    public string PkGameTimeStr;
    public int PkPlayDayNum;
    public string language;
    public string launchTime;

    public long createTime;                         // 存档创建时间戳(秒)
    public long lastTime;                           // 最后存档时间戳(秒), 0 = 从未存档
    public long webTicksInOffline;

    public bool isFirstOpenHallowPanel;
    public bool isFirstParticipatePKGame;
    public bool isFirstPurchaseHamsterIllustrate;
    public bool isFirstRewardTask;
    public bool isFirstUpgradeHamsterAdministrator;

    /// <summary>
    /// 读档，没有存档时创建新玩家的存档
    /// </summary>
    public static UserData Initialize()
    {
        if (FileUtility.Exist(fileName))
        {
            // A stored save comes back as it was written: none of the defaults below are applied
            // to it, and Config.mainScreen is left unchanged.
            return FileUtility.Load<UserData>(fileName);
        }

        UserData data = new UserData();
        // A new save takes the game's current version number, while a loaded save keeps the number
        // it was written with.
        data.VersionNum = GameController.VersionNum;
        data.MONEY = 0;
        data.EXP = 0;
        data.STORAGESTOCK = 0;
        // Each per-line list gets productLineCount zeros, so every line starts locked at level 0
        // with no wheels, resets or ad views.
        data.line_level = NewList(productLineCount);
        data.line_wheelCount = NewList(productLineCount);
        data.resetLevel = NewList(productLineCount);
        data.line_adWatchedCount = NewList(productLineCount);
        data.hamsterIntroductionLevelList = NewList(hamsterIntroductionCount);
        // The first line is open at level 1 with one wheel.
        data.line_level[0] = 1;
        data.line_wheelCount[0] = 1;
        // As GameController builds them for a player below level 2.
        data.condition = new List<bool>();
        for (int i = 0; i < conditionCount; i++)
        {
            // Only the first of the six conditions starts met: i == 0 gives true and the rest
            // false.
            data.condition.Add(i == 0);
        }
        data.diamondGainCount = 5;
        data.diamondTimeStr = string.Empty;
        data.guide = (int)GuideType.FlowGuide;
        // 1 here means sound on and vibration on, because 0 stands for muted and off.
        data.isMute = 1;
        data.isVibrator = 1;
        data.signTimeStr = string.Empty;
        data.isSignPrevious = string.Empty;
        data.TaskTimeStr = string.Empty;
        data.currentDayTime = string.Empty;
        data.PkGameTimeStr = string.Empty;
        data.language = string.Empty;
        data.launchTime = string.Empty;
        data.createTime = TimeUtility.GetCurrentTimeStamp();
        // the Halloween panel's intro shows while this is false (SetIsFirstOpenHallowPanel(isAlreadyOpen))
        data.isFirstOpenHallowPanel = false;
        data.isFirstParticipatePKGame = true;
        data.isFirstPurchaseHamsterIllustrate = true;
        data.isFirstRewardTask = true;
        data.isFirstUpgradeHamsterAdministrator = true;
        // Config.mainScreen is set only on this new-player path.
        Config.mainScreen = true;
        return data;
    }

    /// <summary>
    /// 是否第一次登录(还没有存档)
    /// </summary>
    public static void isFirstLogin()
    {
        // True when no save exists yet, so it must run before the first save is written to report
        // a first login.
        Config.isLoginFirst = !FileUtility.Exist(fileName);
    }

    /// <summary>
    /// 存档，并记下存档时间
    /// </summary>
    public void SerializeToString()
    {
        // The stamp is taken before Save, so the written copy carries its own save time.
        lastTime = TimeUtility.GetCurrentTimeStamp();
        FileUtility.Save(this, fileName);
    }

    private static List<int> NewList(int count)
    {
        // Builds a list of count zeros; a count of 0 gives an empty list.
        List<int> list = new List<int>();
        for (int i = 0; i < count; i++)
        {
            list.Add(0);
        }
        return list;
    }
}
