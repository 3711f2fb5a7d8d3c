/*
 * Holds two kinds of data: static fields shared across the game at runtime, and instance fields
 * filled from a JSON table. Initialize should run before any load, because LoadConfig builds the
 * resource path from the stored set index; for Config itself the path is Config/<index>/Config.
 * JsonUtility matches JSON keys to public field names, so renaming a field stops it from loading.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏配置：静态字段是运行时的共享状态，实例字段是从配置表读出的数值 (GameAlgorithm 持有一份)。
/// Every table is Resources/Config/&lt;set&gt;/&lt;class name&gt;, read with JsonUtility; Initialize chooses the set.
/// </summary>
public class Config
{
    private const string configPath = "Config/";
    /// <summary>
    /// Stays 0 until Initialize is called, so a load before then reads set 0.
    /// </summary>
    private static int configIndex;                 // 加载的表ID (GameController.LoadConfigIndex)

    public static long webTicks;                    // 网络时间(秒)
    public static string webTimeStr = string.Empty; // 网络时间字符串
    public static int beijing_Diamond;              // 钻石红包刷新倒计时(秒)
    public static int windowsCount;                 // 打开的窗口数量
    public static float cameraSizeOffset;           // 屏幕适配的相机偏移
    public static int moreMoney;                    // 图鉴金币加成(百分比)
    public static int moreExp;                      // 图鉴经验加成(百分比)
    public static int moreAccount;                  // 图鉴折扣(百分比)
    public static string headline_Method = string.Empty;
    public static bool mainScreen;                  // 新玩家第一次进入主界面
    public static bool isLoginFirst;                // 第一次登录(没有存档)
    public static bool isInPkGameRoot;              // 正在PK比赛中

    /// <summary>
    /// At 1080 units per 100 m, 5400 units is a 500 m track.
    /// </summary>
    public static float pkTotalDistance = 5400f;    // PK赛道长度 (1080 = 100M)
    public static int pkTotalIntervalTime = 300;    // 两场PK之间的间隔(秒)
    public static float pkAnimatorMinSpeed = 1f;
    public static float pkAnimatorMaxSpeed = 2f;

    public int ProductlineCountMax;                 // 产品线数量
    public int ProductLineLevelMax;                 // 产品线最高等级
    public int ProductLineUnlockWheelLevelInterval; // 每多少级解锁一个轮子
    public int WorthBase;
    public int WorthFactory;
    public int ProductLineLevelupA;
    public int ProductLineLevelupB;
    public int ProductLineLevelupC;
    public float WheelSpeedSlow;                    // 轮子转一圈的时间(秒)
    public float WheelSpeedFast;
    public float EntrySpeedSlow;                    // 入口速度倍数
    public float EntrySpeedFast;
    public float DPSScale;
    public float RandomBuff_SpeedScale;
    public float RandomBuff_ValueScale;
    public int RandomBuffNewbieProtect;
    public int CoefficientEffectLevelRange;
    public float CoefficientLevelupScale;
    public float CoefficientOtherLevelScale;
    public float WheelClickSpeedupScale;
    public float WheelClickSpeedupDuration;
    public float WheelClickSpeedupAttenuation;
    public float DeliverySpeedupDuration;
    public float DeliverSpeedupAttenuation;
    public float HamalSpawnInterval;
    public float HamalSpawnIntervalFast;
    public int DoubleBuffShowMin;
    public float ConveyorSpeedSlideScale;
    public float ConveyorSpeedSlideDuration;
    public float ConveyorSpeedSlideAttenuation;
    public float HamalMoveSlideScale;
    public float HamalSpawnSlideScale;
    public float HamalSpeedupScaleWithStorageLevelMaxScale;
    public float LeftConveyorAndBatterySpeedScaleIncrement;
    public float LeftConveyorAndBatterySpeedScaleMax;
    public float ConveyorSpeedupScaleMax;
    public int MaxOfflineProfitHours;
    /// <summary>
    /// JsonUtility skips static fields, so only the instance fields come from the table.
    /// </summary>
    public List<string> list_productLineName;

    public static void Initialize(int index)
    {
        configIndex = index;
    }

    public static Config LoadGameConfig()
    {
        return LoadConfig<Config>();
    }

    public static T LoadConfig<T>()
    {
        // The type name is the file name, for example DiamondEnvelopesDataList. Resources.Load
        // returns null when nothing exists at the path, and reading text then throws.
        TextAsset textAsset = Resources.Load<TextAsset>(configPath + configIndex + "/" + typeof(T).Name);
        // JsonUtility needs a JSON object at the root, which is why list tables wrap their rows in
        // a data field.
        return JsonUtility.FromJson<T>(textAsset.text);
    }
}
