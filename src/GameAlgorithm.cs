/*
 * Holds the game's shared numbers and player state as static data, and computes the economy values
 * built from them: costs, profits, speeds and capacities for production lines, storage and
 * batteries. Initialize has to run first. It loads the typed config tables, turns string tables
 * into BigInteger lists and loads the hamster sprites and animators, then LoadConfigNew reads the
 * JSON tables under Resources and restores saved progress from PlayerPrefs. SaveNewUserData writes
 * each section back under the same keys, and in the same array positions, that the loaders read,
 * so a save method and its loader must be changed together.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;
using System.Text;
using System.IO;
using System;

public static class GameAlgorithm
{
    /// <summary>
    /// Assigned only in Initialize; every getter below that reads it throws a
    /// NullReferenceException if called before Initialize.
    /// </summary>
    private static Config config; // 游戏参数配置


    /// <summary>
    /// Scale for fixed-point factors: a fraction is passed as an integer count of thousandths, so
    /// 0.25 travels as 250.
    /// </summary>
    private static BigInteger intshift = new BigInteger(1000);
    /// <summary>
    /// Scale for factors given in millionths, used by MultiplyBigInteger_W.
    /// </summary>
    private static BigInteger intshift_W = new BigInteger(1000000);// 1000 * 1000

    public static int robotCount = 3;       // PK 机器人数量
    public static int standardWidth = 1080; // 设计分辨率宽度

    // 管理员的配置

    public static List<AdminConfigs> WorldAdminConfigs = new List<AdminConfigs>();


    // 每日签到的配置
    public static List<int> DailSignGemNum = new List<int>();

    // 新增玩家任务数据
    public static List<string> TaskCellDataStringKey = new List<string>();

    // the key of the diction is strType
    public static Dictionary<string, TaskPlayerDataIndex> TaskPlayerDataIndex = new Dictionary<string, TaskPlayerDataIndex>();

    // the key of the diction is strType
    public static Dictionary<string, List<TaskCellData>> WorldTaskCellDataDir = new Dictionary<string, List<TaskCellData>>();

    /// <summary>
    /// Mission rows read from the HallowMission table; fixed config, not player progress.
    /// </summary>
    public static List<HallowMissionInfo> HallowMissionInfoList;
    public static List<HallowGoodsInfo> HallowGoodsInfoList;
    public static HallowArgumentsInfo HallowArguments;
    /// <summary>
    /// Player progress restored from PlayerPrefs; LoadHallowData has a local variable of the same
    /// name, which is why that method writes GameAlgorithm.hallowData in full.
    /// </summary>
    public static HallowData hallowData;

    /// <summary>
    /// Per-mission progress restored from the "SaveHallowMission" key, or three zeroed entries on a
    /// fresh install.
    /// </summary>
    public static List<HallowMission> HallowMissionItemDataList;


    // 用于存储Buff的数据
    public static Dictionary<string, BaseBuff> BaseBuffDic;
    /// <summary>
    /// The order here fixes the saved buff layout: LoadBuffData and SaveBufData handle entry i as
    /// the buff named at index i, and put the cooldown object right after the last buff, at index
    /// Length.
    /// </summary>
    public static string[] BaseBuffTypeStrArray = new string[]
    {
        "OverCapacity",
        "LowCapacity"
    };

    /// <summary>
    /// Saved as the last element of the "SaveBuffNodeData" array; 0 when there is no save.
    /// </summary>
    public static int CapacityBuffCdTime; // 仓储模式的Cd时间

    // 幸运转盘
    public static List<TurnableRewwardItem> TurnableRewwardItemInfoList;
    /// <summary>
    /// Restored from the "SaveTurnableData" key, or filled with defaults by LoadTurnableData.
    /// </summary>
    public static TurnableUseData LuckyTurnableUseData;



    /// <summary>
    /// One row per PK finishing place, read from the PkGameReward table.
    /// </summary>
    public static List<PkGameRewardInfo> PkGameRewardInfoList;

    /// <summary>
    /// Three lists filled from the A, B and C columns of the PkName table, in that order; each row
    /// adds one entry to each list, so the three lists always have the same length.
    /// </summary>
    public static List<List<string>> PkRandomNameList;

    /// <summary>
    /// Robot opponents restored from "SavePKRobotHamsterData"; stays empty when nothing was saved.
    /// </summary>
    public static List<PKHamsterData> pkRobotHamsterData;
    /// <summary>
    /// The player's own PK record, restored from or defaulted by LoadPKUserHamsterData.
    /// </summary>
    public static PKHamsterData pkUserHamsterData;


    /// <summary>
    /// Robot tuning rows read from the PKRobotHamsterData table.
    /// </summary>
    public static List<PKRobotHamsterJsonData> pkRobotHamsterJsonData;
    public static List<List<PKRobotHamsterJsonData>> PKRandomRobotList;


    // 这个是用于计算的接口
    public static BigInteger MultiplyBigInteger(BigInteger _integer0, BigInteger _integer1)
    {
        // The second factor counts thousandths: 5000 * 250 / 1000 = 1250, which is 5000 × 0.25.
        // WheelUnlockCost uses this to take a percentage off a cost.
        return _integer0 * _integer1 / intshift;
    }

    public static BigInteger MultiplyBigInteger_W(BigInteger _integer0, BigInteger _integer1)
    {
        // The same operation with the factor in millionths: 5000 * 250000 / 1000000 = 1250.
        return _integer0 * _integer1 / intshift_W;
    }


    // 这个是用来读取配置表的
    public static JsonObject DeserializeObjectJsonObject(string Path)
    {
        // Resources.Load takes a path under a Resources folder without the file extension, and
        // returns null when no asset is found.
        TextAsset jsonFile = Resources.Load<TextAsset>(Path);
        if (jsonFile == null || jsonFile.text == null)
        {
            Debug.LogError("配置表路径错误");
            // The table loaders below index into the result with no null check, so a missing table
            // surfaces as a NullReferenceException in the calling loader.
            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonFile.text);
    }
    /// <summary>
    /// Every table loaded in this file has a JSON array at its root, one element per row, so all of
    /// them go through this variant.
    /// </summary>
    public static JsonArray DeserializeObjectJsonArray(string Path)
    {
        TextAsset jsonFile = Resources.Load<TextAsset>(Path);
        if (jsonFile == null || jsonFile.text == null)
        {
            Debug.LogError("配置表路径错误");
            return null;
        }
        return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(jsonFile.text);
    }



    private static JsonArray LoadSavedArray(string keyword)
    {
        // PlayerPrefs.GetString returns an empty string for a key that was never set, so a missing
        // key and an empty value both give null here. Callers read null as "no save" and fall back
        // to defaults.
        if (PlayerPrefs.GetString(keyword) != null && !PlayerPrefs.GetString(keyword).Equals(string.Empty))
        {
            return SimpleJson.SimpleJson.DeserializeObject<JsonArray>(PlayerPrefs.GetString(keyword));
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Object-rooted variant; only the user's PK record is saved as a single JSON object rather
    /// than an array.
    /// </summary>
    private static JsonObject LoadSavedObject(string keyword)
    {
        if (PlayerPrefs.GetString(keyword) != null && !PlayerPrefs.GetString(keyword).Equals(string.Empty))
        {
            return SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString(keyword));
        }
        else
        {
            return null;
        }
    }


    /// <summary>
    /// Every save in this class goes through this one setter. Values land in PlayerPrefs, which
    /// Unity writes to disk on PlayerPrefs.Save or on a normal quit.
    /// </summary>
    private static void PlayerPrefsCustom(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }




    // 自定义存储，不需要playerprefs
    public static void SaveLevelUsingPath(string path, string json)
    {
        // An empty path only logs; a null path throws at the Length check.
        if (path.Length != 0)
        {
            Debug.LogError("work");
            // File.Create overwrites any existing file at the path.
            FileStream fs = File.Create(path);
            // The bytes come from the runtime's default encoding, so whatever reads the file back
            // has to decode it with that same encoding.
            Byte[] info = Encoding.Default.GetBytes(json);
            fs.Write(info, 0, info.Length);
            fs.Dispose();
            fs.Close();

        }
        else
        {
            Debug.Log("Invalid path given");
        }

    }

    public static AdminConfigs cacualteCost()
    {

        // Returns the config row for the next admin level, clamped to the last row. With 5 rows:
        // level 2 gives row 3, level 3 gives row 4, and level 4 or higher also gives row 4,
        // because Count - 2 = 3 is then less than the level.
        int currentLevel = GameController.GainUserData().AdminPlayerIndex;
        // An empty WorldAdminConfigs reaches index -1 here and throws, so loadWorldAdminConfigs
        // must have run first.
        if (WorldAdminConfigs.Count - 2 < currentLevel)
        {
            return WorldAdminConfigs[WorldAdminConfigs.Count - 1];
        }
        return WorldAdminConfigs[currentLevel + 1];
    }



    private static void LoadConfigNew()
    {
        // The order matters in two places. LoadHallowGoodsInfo must come before LoadHallowData,
        // which sizes the shop flags from HallowGoodsInfoList.Count. loadTaskConfig must come
        // before LoadNewUserData, whose LoadTask builds default task progress from the
        // WorldTaskCellDataDir keys.
        LoadTurnableItemInfo();
        loadWorldAdminConfigs();
        loadTaskConfig();
        LoadDailSignConfig();
        LoadHallowMissionInfo();
        LoadPkGameReward();
        LoadHallowGoodsInfo();
        LoadPkRandomName();
        LoadHallowArgumentsInfo();
        LoadHallowData();
        LoadHallowMissionDataList();
        LoadBuffData();
        LoadTurnableData();
        LoadNewUserData();
    }

    private static void loadWorldAdminConfigs()
    {
        // Rows are appended in file order, so the list index is the admin level that cacualteCost
        // looks up; a second call appends a duplicate set of rows.
        JsonArray adminArray = DeserializeObjectJsonArray("Config/Administrators");
        for (int i = 0; i < adminArray.Count; ++i)
        {
            JsonObject configDic = (JsonObject)adminArray[i];
            AdminConfigs adminConfig = new AdminConfigs();
            adminConfig.lvupDiamondCost = configDic.GetInt("lvupDiamondCost");
            adminConfig.offlineTimeMax_show = configDic.GetInt("offlineTimeMax_show");
            adminConfig.offlineTimeMax_true = configDic.GetInt("offlineTimeMax_true");
            WorldAdminConfigs.Add(adminConfig);
        }
    }
    private static void LoadDailSignConfig()
    {
        // One diamond count per row, so list index i is the reward for sign-in day i in file
        // order.
        JsonArray DailSignConfig = DeserializeObjectJsonArray("Config/DailySign");
        for (int i = 0; i < DailSignConfig.Count; ++i)
        {
            JsonObject configDic = (JsonObject)DailSignConfig[i];
            DailSignGemNum.Add(configDic.GetInt("diamondNum"));
        }
    }


    private static void loadTaskConfig()
    {
        // The table is an array of groups, and each group is an array of task rows.
        JsonArray taskArray = DeserializeObjectJsonArray("Config/Daily_tasks");
        string taskTypeStr = String.Empty;
        for (int i = 0; i < taskArray.Count; ++i)
        {
            JsonArray itemArray = (JsonArray)taskArray[i];
            List<TaskCellData> taskCellDataList = new List<TaskCellData>();
            for (int j = 0; j < itemArray.Count; ++j)
            {
                JsonObject configDic = (JsonObject)itemArray[j];
                // The group's key is the str_taskType of its last row, because this variable is
                // overwritten for every row and read only after the inner loop.
                taskTypeStr = configDic.GetString("str_taskType");
                TaskCellData taskCellData = new TaskCellData();
                taskCellData.TaskType = taskTypeStr;
                taskCellData.StrContent = configDic.GetString("str_taskName");
                taskCellData.int_taskGoal = configDic.GetInt("int_taskGoal");
                taskCellData.int_diamondNum = configDic.GetInt("int_diamondNum");
                taskCellDataList.Add(taskCellData);
            }
            // When two groups share a type, the first one is kept and the later one is dropped.
            // TaskCellDataStringKey records the keys in file order, which the dictionary itself
            // does not promise to keep.
            if (!WorldTaskCellDataDir.ContainsKey(taskTypeStr))
            {
                TaskCellDataStringKey.Add(taskTypeStr);
                WorldTaskCellDataDir.Add(taskTypeStr, taskCellDataList);
            }

        }
    }

    private static void LoadHallowMissionInfo()
    {
        // Rebuilds the list on every call, so a second load replaces the missions instead of
        // adding to them.
        JsonArray taskArray = DeserializeObjectJsonArray("Config/HallowMission");
        HallowMissionInfoList = new List<HallowMissionInfo>();
        for (int i = 0; i < taskArray.Count; ++i)
        {
            HallowMissionInfo info = new HallowMissionInfo();
            JsonObject itemObj = (JsonObject)taskArray[i];
            info.Id = itemObj.GetInt("taskId");
            info.Type = itemObj.GetInt("taskType");
            info.MissionTargetNum = itemObj.GetInt("taskValue");
            info.RewardNum = itemObj.GetInt("taskReward");
            info.Des = itemObj.GetString("taskDes");
            HallowMissionInfoList.Add(info);
        }
    }
    private static void LoadPkGameReward()
    {
        // Each row pairs a finishing place with its diamond reward, kept in file order.
        JsonArray pkReWardArray = DeserializeObjectJsonArray("Config/PkGameReward");
        PkGameRewardInfoList = new List<PkGameRewardInfo>();
        for (int i = 0; i < pkReWardArray.Count; ++i)
        {
            PkGameRewardInfo info = new PkGameRewardInfo();
            JsonObject itemObj = (JsonObject)pkReWardArray[i];
            info.RankNum = itemObj.GetInt("pk_place");
            info.pkDiamondNum = itemObj.GetInt("pk_diamond");
            PkGameRewardInfoList.Add(info);
        }
    }
    private static void LoadPkRandomName()
    {
        // Reads the three name columns row by row into the separate lists, which are added to
        // PkRandomNameList only after the loop.
        JsonArray nameArray = DeserializeObjectJsonArray("Config/PkName");
        PkRandomNameList = new List<List<string>>();
        List<string> aList = new List<string>();
        List<string> bList = new List<string>();
        List<string> cList = new List<string>();
        for (int i = 0; i < nameArray.Count; ++i)
        {
            JsonObject itemObj = (JsonObject)nameArray[i];
            aList.Add(itemObj.GetString("A"));
            bList.Add(itemObj.GetString("B"));
            cList.Add(itemObj.GetString("C"));
        }
        PkRandomNameList.Add(aList);
        PkRandomNameList.Add(bList);
        PkRandomNameList.Add(cList);
    }

    private static void LoadTurnableItemInfo()
    {
        // Each slot keeps its reward type, a float reward value and an integer weight, in file
        // order.
        JsonArray turnableItemArray = DeserializeObjectJsonArray("Config/LuckyTurnableInfo");
        TurnableRewwardItemInfoList = new List<TurnableRewwardItem>();
        for (int i = 0; i < turnableItemArray.Count; ++i)
        {
            TurnableRewwardItem itemInfo = new TurnableRewwardItem();
            JsonObject itemObj = (JsonObject)turnableItemArray[i];
            itemInfo.Type = itemObj.GetInt("drawType");
            itemInfo.RewardValue = itemObj.GetFloat("drawValue");
            itemInfo.Weight = itemObj.GetInt("drawWeight");
            TurnableRewwardItemInfoList.Add(itemInfo);
        }

    }

    private static void LoadTurnableData()
    {
        // The saved form is a one-element array holding one object; only element 0 is read.
        JsonArray turnableData = LoadSavedArray("SaveTurnableData");
        LuckyTurnableUseData = new TurnableUseData();
        if (turnableData != null)
        {
            JsonObject turnableObj = (JsonObject)turnableData[0];
            LuckyTurnableUseData.currentDayCount = turnableObj.GetInt("currentDayCount");
            LuckyTurnableUseData.CurrentDayTimeStr = turnableObj.GetString("CurrentDayTimeStr");
            LuckyTurnableUseData.MaxDailyLimit = turnableObj.GetInt("MaxDailyLimit");
            LuckyTurnableUseData.isFirstTimeOpen = turnableObj.GetBoolean("isFirstTimeOpen");
            LuckyTurnableUseData.CdTime = turnableObj.GetInt("CdTime");
            LuckyTurnableUseData.TurnableBeijingTime = turnableObj.GetLong("TurnableBeijingTime");
        }
        else
        {
            // Defaults for a fresh install: 5 uses left out of a daily limit of 5, first-open flag
            // set, no cooldown, time 0.
            LuckyTurnableUseData.currentDayCount = 5;
            LuckyTurnableUseData.CurrentDayTimeStr = string.Empty;
            LuckyTurnableUseData.MaxDailyLimit = 5;
            LuckyTurnableUseData.isFirstTimeOpen = true;
            LuckyTurnableUseData.CdTime = 0;
            LuckyTurnableUseData.TurnableBeijingTime = 0;
        }
    }

    private static void LoadHallowGoodsInfo()
    {
        // The number of goods loaded here also sets how many shop flags LoadHallowData reads or
        // creates.
        JsonArray hallowGoodInfo = DeserializeObjectJsonArray("Config/HallowGoods");
        HallowGoodsInfoList = new List<HallowGoodsInfo>();
        for (int i = 0; i < hallowGoodInfo.Count; ++i)
        {
            HallowGoodsInfo hallowGoodInfoItem = new HallowGoodsInfo();
            JsonObject itemObj = (JsonObject)hallowGoodInfo[i];
            hallowGoodInfoItem.Id = itemObj.GetInt("goodsId");
            hallowGoodInfoItem.Type = itemObj.GetInt("goodsType");
            hallowGoodInfoItem.Price = itemObj.GetInt("goodsPrice"); // 价格格式
            hallowGoodInfoItem.BuffTargetPercentNum = itemObj.GetInt("goodsValue");
            hallowGoodInfoItem.Des = itemObj.GetString("goodsDes");
            HallowGoodsInfoList.Add(hallowGoodInfoItem);
        }
    }
    private static void LoadHallowArgumentsInfo()
    {
        // Only the first row of the table is used; any later rows are ignored.
        JsonArray hallowArgumentsInfo = DeserializeObjectJsonArray("Config/HallowArguments");
        HallowArguments = new HallowArgumentsInfo();
        HallowArgumentsInfo hallowArgumentsInfoItem = new HallowArgumentsInfo();
        JsonObject itemObj = (JsonObject)hallowArgumentsInfo[0];
        hallowArgumentsInfoItem.StartShowTime = itemObj.GetFloat("startTime");
        hallowArgumentsInfoItem.IntervalTime = itemObj.GetInt("intervalTime");
        hallowArgumentsInfoItem.GetCandyNum = itemObj.GetInt("rewardValue");
        hallowArgumentsInfoItem.AppearAmount = itemObj.GetInt("appearAmount");
        hallowArgumentsInfoItem.ArgumentsLastDay = itemObj.GetInt("lastDays");
        HallowArguments = hallowArgumentsInfoItem;
    }
    private static void LoadHallowData()
    {
        // The saved layout is [0] summary object, [1] total counts, [2] today counts, [3] mission
        // entries, [4] shop flags, matching what SaveHallowData writes.
        JsonArray hallowData = LoadSavedArray("SaveHallowData");

        GameAlgorithm.hallowData = new HallowData();

        GameAlgorithm.hallowData.TotalMonsterNum = new List<int>();
        GameAlgorithm.hallowData.TodayMonsterNum = new List<int>();
        GameAlgorithm.hallowData.ShopItemIsAlreadyBuy = new List<bool>();
        if (hallowData != null)
        {
            JsonObject summaryObj = (JsonObject)hallowData[0];
            GameAlgorithm.hallowData.currentCandyNum = summaryObj.GetInt("currentCandyNum");
            GameAlgorithm.hallowData.HallowMoreMoney = summaryObj.GetInt("HallowMoreMoney");
            GameAlgorithm.hallowData.HallowMoreExp = summaryObj.GetInt("HallowMoreExp");
            GameAlgorithm.hallowData.HallowMoreDiscount = summaryObj.GetInt("HallowMoreDiscount");
            GameAlgorithm.hallowData.LastDay = summaryObj.GetInt("LastDay");
            GameAlgorithm.hallowData.StartTimeDate = summaryObj.GetString("StartTimeDate");

            JsonArray totalArray = (JsonArray)hallowData[1];
            JsonArray todayArray = (JsonArray)hallowData[2];
            JsonArray missionArray = (JsonArray)hallowData[3];
            // The length of the totals array drives the loop, so the today and mission arrays must
            // have at least as many entries or the indexing throws.
            for (int i = 0; i < totalArray.Count; ++i)
            {
                JsonObject totalObj = (JsonObject)totalArray[i];
                JsonObject todayObj = (JsonObject)todayArray[i];
                JsonObject missionObj = (JsonObject)missionArray[i];
                int TotalMonsterNum = totalObj.GetInt("TotalMonsterNum");
                int TodayMonsterNum = todayObj.GetInt("TodayMonsterNum");
                int MissionItemLevel = missionObj.GetInt("MissionItemLevel");
                GameAlgorithm.hallowData.TotalMonsterNum.Add(TotalMonsterNum);
                GameAlgorithm.hallowData.TodayMonsterNum.Add(TodayMonsterNum);

            }
            JsonArray shopArray = (JsonArray)hallowData[4];
            // The loop runs over the configured goods count, not the saved one; if the config has
            // more goods than the save has flags, the read past the end of shopArray throws.
            for (int i = 0; i < HallowGoodsInfoList.Count; ++i)
            {
                JsonObject shopObj = (JsonObject)shopArray[i];
                bool ShopItemIsAlreadyBuy = shopObj.GetBoolean("ShopItemIsAlreadyBuy");
                GameAlgorithm.hallowData.ShopItemIsAlreadyBuy.Add(ShopItemIsAlreadyBuy);

            }


        }
        else
        {
            GameAlgorithm.hallowData.currentCandyNum = 0;
            GameAlgorithm.hallowData.HallowMoreMoney = 0;
            GameAlgorithm.hallowData.HallowMoreExp = 0;
            GameAlgorithm.hallowData.HallowMoreDiscount = 0;
            // A fresh state has LastDay 3 and three monster counters, each set to zero.
            GameAlgorithm.hallowData.LastDay = 3;
            GameAlgorithm.hallowData.StartTimeDate = string.Empty;
            for (int i = 0; i < 3; ++i)
            {
                GameAlgorithm.hallowData.TotalMonsterNum.Add(0);
                GameAlgorithm.hallowData.TodayMonsterNum.Add(0);
            }
            // One "not bought" flag per configured good, so flag i lines up with
            // HallowGoodsInfoList[i].
            for (int i = 0; i < HallowGoodsInfoList.Count; ++i)
            {
                GameAlgorithm.hallowData.ShopItemIsAlreadyBuy.Add(false);
            }
        }


    }
    private static void LoadHallowMissionDataList()
    {

        // Each saved entry keeps its mission index, its progress toward the goal and a max flag.
        JsonArray hallowMissionData = LoadSavedArray("SaveHallowMission");
        HallowMissionItemDataList = new List<HallowMission>();
        if (hallowMissionData != null)
        {
            for (int i = 0; i < hallowMissionData.Count; ++i)
            {
                JsonObject itemObj = (JsonObject)hallowMissionData[i];
                HallowMission hallowMission = new HallowMission();
                hallowMission.Index = itemObj.GetInt("Index");
                hallowMission.CurrtntInt_taskGoal = itemObj.GetInt("CurrtntInt_taskGoal");
                hallowMission.isMax = itemObj.GetBoolean("isMax");
                HallowMissionItemDataList.Add(hallowMission);
            }


        }
        else
        {
            // Without a save, three zeroed mission entries are created.
            for (int i = 0; i < 3; ++i)
            {
                HallowMission hallowMission = new HallowMission();
                hallowMission.Index = 0;
                hallowMission.CurrtntInt_taskGoal = 0;
                hallowMission.isMax = false;
                HallowMissionItemDataList.Add(hallowMission);
            }
        }

    }

    private static void LoadBuffData()
    {
        // Saved layout: one object per name in BaseBuffTypeStrArray, in that order, then the
        // cooldown object.
        JsonArray BuffNodeData = LoadSavedArray("SaveBuffNodeData");
        BaseBuffDic = new Dictionary<string, BaseBuff>();
        if (BuffNodeData != null)
        {

            for (int i = 0; i < BaseBuffTypeStrArray.Length; ++i)
            {
                JsonObject BuffNodeDataObj = (JsonObject)BuffNodeData[i];
                BaseBuff BuffDataItem = new BaseBuff();
                BuffDataItem.HasDuration = BuffNodeDataObj.GetBoolean("HasDuration");
                // Each buff is keyed by the BuffStrId stored in the save, not by its position, so
                // a save whose ids repeat makes Add throw.
                BuffDataItem.BuffTypeStr = BuffNodeDataObj.GetString("BuffStrId");
                BuffDataItem.Duration = BuffNodeDataObj.GetFloat("Duration");
                BuffDataItem.BuffTargetNum = BuffNodeDataObj.GetInt("BuffTargetNum");
                BaseBuffDic.Add(BuffDataItem.BuffTypeStr, BuffDataItem);
            }
            JsonObject cdObj = (JsonObject)BuffNodeData[BaseBuffTypeStrArray.Length];
            CapacityBuffCdTime = cdObj.GetInt("CapacityBuffCdTime");
        }
        else
        {
            for (int i = 0; i < BaseBuffTypeStrArray.Length; ++i)
            {
                BaseBuff BuffDataItem = new BaseBuff();
                BuffDataItem.HasDuration = false;
                BuffDataItem.BuffTypeStr = BaseBuffTypeStrArray[i];
                BuffDataItem.Duration = 0;
                // The default target of 2 means an active OverCapacity buff doubles the storage
                // profit in GetStorageLevelProfit.
                BuffDataItem.BuffTargetNum = 2;
                BaseBuffDic.Add(BuffDataItem.BuffTypeStr, BuffDataItem);
            }
            CapacityBuffCdTime = 0;
        }

    }

    private static void SaveBufData()
    {
        JsonArray BuffArray = new JsonArray();
        // The loop count comes from the dictionary but the lookup follows BaseBuffTypeStrArray, so
        // entries are written in the array's order. The dictionary must hold exactly those keys;
        // with more keys than names, the array index runs past its end.
        for (int i = 0; i < BaseBuffDic.Count; ++i)
        {
            BaseBuff buffData = BaseBuffDic[BaseBuffTypeStrArray[i]];
            JsonObject jsonObj = new JsonObject();
            jsonObj.Add("HasDuration", buffData.HasDuration);
            jsonObj.Add("BuffStrId", buffData.BuffTypeStr);
            jsonObj.Add("Duration", buffData.Duration);
            jsonObj.Add("BuffTargetNum", buffData.BuffTargetNum);
            BuffArray.Add(jsonObj);
        }
        // The cooldown goes last, at the index LoadBuffData reads it from.
        JsonObject cdObj = new JsonObject();
        cdObj.Add("CapacityBuffCdTime", CapacityBuffCdTime);
        BuffArray.Add(cdObj);
        PlayerPrefsCustom("SaveBuffNodeData", BuffArray.ToString());
    }
    private static void SaveTurnableData()
    {
        // Wrapped in a one-element array because LoadTurnableData reads element 0 of an array.
        JsonArray jsonArray = new JsonArray();
        JsonObject jsonObj = new JsonObject();
        jsonObj.Add("currentDayCount", LuckyTurnableUseData.currentDayCount);
        jsonObj.Add("CurrentDayTimeStr", LuckyTurnableUseData.CurrentDayTimeStr);
        jsonObj.Add("MaxDailyLimit", LuckyTurnableUseData.MaxDailyLimit);
        jsonObj.Add("isFirstTimeOpen", LuckyTurnableUseData.isFirstTimeOpen);
        jsonObj.Add("CdTime", LuckyTurnableUseData.CdTime);
        jsonObj.Add("TurnableBeijingTime", LuckyTurnableUseData.TurnableBeijingTime);
        jsonArray.Add(jsonObj);
        PlayerPrefsCustom("SaveTurnableData", jsonArray.ToString());
    }

    public static void LoadNewUserData()
    {
        // LoadTask must run after loadTaskConfig, because with no save it creates one progress
        // entry per configured task type.
        LoadTask();
        LoadPKRobotHamsterJsonData();
        LoadPKRobotHamsterData();
        LoadPKUserHamsterData();
    }

    public static void SaveNewUserData()
    {
        // Each section goes under its own PlayerPrefs key; the keys and layouts match the loaders,
        // apart from the config tables, which are never saved.
        SaveTask();
        SaveHallowData();
        SaveHallowMissionData();
        SaveBufData();
        SaveTurnableData();
        SavePKUserHamsterData();
        SavePKRobotHamsterData();
    }

    private static void SaveTask()
    {
        JsonArray jsonArray = new JsonArray();
        // One object per task type, holding the type string as StrType so LoadTask can rebuild the
        // dictionary keys.
        foreach (KeyValuePair<string, TaskPlayerDataIndex> info in TaskPlayerDataIndex)
        {
            JsonObject jsonObj = new JsonObject();
            string string_type = info.Key;
            int int_index = info.Value.DataIndex;
            int currtntInt_taskGoal = info.Value.CurrtntInt_taskGoal;
            bool isMax = info.Value.isMax;
            jsonObj.Add("StrType", string_type);
            jsonObj.Add("DataIndex", int_index);
            jsonObj.Add("CurrtntInt_taskGoal", currtntInt_taskGoal);
            jsonObj.Add("isMax", isMax);
            jsonArray.Add(jsonObj);
        }
        PlayerPrefsCustom("UserTaskDataNew", jsonArray.ToString());
    }
    private static void SaveHallowData()
    {
        JsonArray hallowData = new JsonArray();

        JsonObject summaryObj = new JsonObject();
        summaryObj.Add("currentCandyNum", GameAlgorithm.hallowData.currentCandyNum);
        summaryObj.Add("HallowMoreMoney", GameAlgorithm.hallowData.HallowMoreMoney);
        summaryObj.Add("HallowMoreExp", GameAlgorithm.hallowData.HallowMoreExp);
        summaryObj.Add("HallowMoreDiscount", GameAlgorithm.hallowData.HallowMoreDiscount);
        summaryObj.Add("LastDay", GameAlgorithm.hallowData.LastDay);
        summaryObj.Add("StartTimeDate", GameAlgorithm.hallowData.StartTimeDate);

        JsonArray totalArray = new JsonArray();
        JsonArray todayArray = new JsonArray();
        JsonArray missionArray = new JsonArray();
        // One empty object is written per counter at position 3 because LoadHallowData reads a
        // mission entry for every totals entry and would throw if that array were shorter.
        for (int i = 0; i < GameAlgorithm.hallowData.TotalMonsterNum.Count; ++i)
        {
            JsonObject totalObj = new JsonObject();
            JsonObject todayObj = new JsonObject();
            JsonObject missionObj = new JsonObject();
            totalObj.Add("TotalMonsterNum", GameAlgorithm.hallowData.TotalMonsterNum[i]);
            todayObj.Add("TodayMonsterNum", GameAlgorithm.hallowData.TodayMonsterNum[i]);
            totalArray.Add(totalObj);
            todayArray.Add(todayObj);
            missionArray.Add(missionObj);
        }
        JsonArray shopArray = new JsonArray();
        for (int i = 0; i < GameAlgorithm.hallowData.ShopItemIsAlreadyBuy.Count; ++i)
        {
            JsonObject shopObj = new JsonObject();
            shopObj.Add("ShopItemIsAlreadyBuy", GameAlgorithm.hallowData.ShopItemIsAlreadyBuy[i]);
            shopArray.Add(shopObj);
        }
        hallowData.Add(summaryObj);
        hallowData.Add(totalArray);
        hallowData.Add(todayArray);
        hallowData.Add(missionArray);
        hallowData.Add(shopArray);

        // Nested arrays are written in the five-slot order that LoadHallowData reads back by
        // position.
        PlayerPrefsCustom("SaveHallowData", hallowData.ToString());
    }
    private static void SaveHallowMissionData()
    {
        JsonArray hallowMissionData = new JsonArray();
        // Entries are written in list order; LoadHallowMissionDataList restores them in the same
        // order.
        for (int i = 0; i < HallowMissionItemDataList.Count; ++i)
        {
            JsonObject hallowMissionDataObj = new JsonObject();
            HallowMission hallowMission = HallowMissionItemDataList[i];
            hallowMissionDataObj.Add("Index", hallowMission.Index);
            hallowMissionDataObj.Add("CurrtntInt_taskGoal", hallowMission.CurrtntInt_taskGoal);
            hallowMissionDataObj.Add("isMax", hallowMission.isMax);
            hallowMissionData.Add(hallowMissionDataObj);

        }
        PlayerPrefsCustom("SaveHallowMission", hallowMissionData.ToString());
    }

    private static void LoadTask()
    {
        // A save fully replaces the defaults: only the task types present in it get progress
        // entries, and a repeated StrType makes Add throw.
        JsonArray taskData = LoadSavedArray("UserTaskDataNew");
        if (taskData != null)
        {
            for (int i = 0; i < taskData.Count; ++i)
            {
                JsonObject itemObj = (JsonObject)taskData[i];
                TaskPlayerDataIndex.Add(itemObj.GetString("StrType"), new TaskPlayerDataIndex()
                {
                    DataIndex = itemObj.GetInt("DataIndex"),
                    CurrtntInt_taskGoal = itemObj.GetInt("CurrtntInt_taskGoal"),
                    isMax = itemObj.GetBoolean("isMax")
                });
            }
        }
        else
        {
            foreach (KeyValuePair<string, List<TaskCellData>> item in WorldTaskCellDataDir)
            {
                // Defaults start each task type at data index 0 with no progress; isMax keeps its
                // default value.
                TaskPlayerDataIndex.Add(item.Key,
                    new TaskPlayerDataIndex()
                    {
                        DataIndex = 0,
                        CurrtntInt_taskGoal = 0
                    });
            }
        }
    }

    public static void Initialize()
    {
        // Any second call would add the same keys again to dictionaries such as hamsterName and
        // TaskPlayerDataIndex, and Dictionary.Add throws on a duplicate key.
        config = Config.LoadGameConfig();
        storageData = Config.LoadConfig<StorageDataList>();
        batteryCapacity = Config.LoadConfig<BatteryCapacityData>();

        // TransformStringToBiginteger appends to the target list, so these tables are only correct
        // after a single call.
        TransformStringToBiginteger(Config.LoadConfig<ProductionRateData>().data, productionRate);

        TransformStringToBiginteger(Config.LoadConfig<ProductLineCostRate>().data, productlineCostRate);

        TransformStringToBiginteger(Config.LoadConfig<WheelCostData>().data, wheelCost);

        TransformStringToBiginteger(Config.LoadConfig<ProductLineUnlockData>().data, productLineUnlock);

        TransformStringToBiginteger(Config.LoadConfig<ProductlineUnlockLevelData>().data, productLineUnlockLevel);

        // Reset rates stay plain ints; GetProductLineResetRate looks them up by reset count.
        resetRate = Config.LoadConfig<ProductLineResetRate>().data;


        _diamondEnvelopesDataList = Config.LoadConfig<DiamondEnvelopesDataList>();
        _hamsterIntroductionListData = Config.LoadConfig<HamsterIntroductionListData>();
        _mutilPowerDataList = Config.LoadConfig<MutilPowerDataList>();
        _hamsterDataList = Config.LoadConfig<HamsterDataList>();

        // The hamster assets come from _hamsterDataList, which is assigned just above.
        LoadHamsterData();
        LoadConfigNew();
    }



    #region 加载仓鼠的基本数据（图集动画之类。名字）


    public static DiamondEnvelopesDataList _diamondEnvelopesDataList = new DiamondEnvelopesDataList();
    public static HamsterIntroductionListData _hamsterIntroductionListData = new HamsterIntroductionListData();
    public static MutilPowerDataList _mutilPowerDataList = new MutilPowerDataList();
    public static HamsterDataList _hamsterDataList = new HamsterDataList();

    /// <summary>
    /// Keyed by each hamster row's int_ID.
    /// </summary>
    public static Dictionary<int, string> hamsterName = new Dictionary<int, string>();
    public static Dictionary<int, Sprite> wheelSpritesList = new Dictionary<int, Sprite>();
    public static Dictionary<int, Sprite> hamsterRunSpriteList = new Dictionary<int, Sprite>();
    public static Dictionary<int, Sprite> hamsterIllustratedSpriteList = new Dictionary<int, Sprite>();
    /// <summary>
    /// Unlike the dictionaries beside it, this is a list indexed by row position in the hamster
    /// table, not by int_ID.
    /// </summary>
    public static List<Sprite> hamsterPKGameIconSpriteDic = new List<Sprite>();
    public static Dictionary<int, RuntimeAnimatorController> hamsterAnimationList = new Dictionary<int, RuntimeAnimatorController>();
    private static string spritePath = "Sprite/HamsterSpriteAltas/";

    private static void LoadHamsterData()
    {
        Sprite sprite;
        // Each of the passes below walks the full hamster table and keys its result by int_ID, so
        // a repeated ID throws on the second Add.
        for (int i = 0; i < _hamsterDataList.data.Count; i++)
        {
            // Resources.Load returns null for a missing sprite, and that null is stored under the
            // ID without any check.
            sprite = Resources.Load<Sprite>("Sprite/ProdutLine/Wheel/" + _hamsterDataList.data[i].str_picture_wheel);
            wheelSpritesList.Add(_hamsterDataList.data[i].int_ID, sprite);
        }

        for (int i = 0; i < _hamsterDataList.data.Count; i++)
        {
            hamsterRunSpriteList.Add(_hamsterDataList.data[i].int_ID, GameController.GetPPTexture().LoadAtlasSprite(spritePath + _hamsterDataList.data[i].str_atlas_Hamster, _hamsterDataList.data[i].str_Preview_Hamster));
        }

        for (int i = 0; i < _hamsterDataList.data.Count; i++)
        {
            // Only hamsters whose int_Illustrated_open is non-zero get an illustrated sprite, so
            // lookups in this dictionary can miss.
            if (_hamsterDataList.data[i].int_Illustrated_open != 0)
            {
                hamsterIllustratedSpriteList.Add(_hamsterDataList.data[i].int_ID, GameController.GetPPTexture().LoadAtlasSprite(spritePath + _hamsterDataList.data[i].str_atlas_Hamster, _hamsterDataList.data[i].str_Illustrated_Preview_Hamster));
            }
        }

        for (int i = 0; i < _hamsterDataList.data.Count; i++)
        {
            hamsterName.Add(_hamsterDataList.data[i].int_ID, _hamsterDataList.data[i].str_name);
        }

        RuntimeAnimatorController controller;
        for (int i = 0; i < _hamsterDataList.data.Count; i++)
        {
            // The animator controller is loaded from a folder and an asset that both carry the
            // str_statemachine_Hamster name.
            controller = Resources.Load<RuntimeAnimatorController>("Animation/Hamster/" + _hamsterDataList.data[i].str_statemachine_Hamster + "/" + _hamsterDataList.data[i].str_statemachine_Hamster);
            hamsterAnimationList.Add(_hamsterDataList.data[i].int_ID, controller);
        }
        for (int i = 0; i < _hamsterDataList.data.Count; ++i)
        {
            hamsterPKGameIconSpriteDic.Add(GameController.GetPPTexture().LoadAtlasSprite(spritePath + _hamsterDataList.data[i].str_atlas_Hamster, _hamsterDataList.data[i].str_Pk_Preview_Hamster));
        }
    }
    #endregion

    /// <summary>
    /// Replaced in Initialize by the loaded table.
    /// </summary>
    private static StorageDataList storageData = new StorageDataList();
    private static BatteryCapacityData batteryCapacity = new BatteryCapacityData();

    /// <summary>
    /// These five lists are filled by TransformStringToBiginteger in Initialize; each is indexed by
    /// product line, except wheelCost, which is indexed by unlock count.
    /// </summary>
    private static List<BigInteger> productionRate = new List<BigInteger>();
    private static List<BigInteger> productlineCostRate = new List<BigInteger>();
    private static List<BigInteger> wheelCost = new List<BigInteger>();
    private static List<BigInteger> productLineUnlock = new List<BigInteger>();
    private static List<BigInteger> productLineUnlockLevel = new List<BigInteger>();

    private static List<int> resetRate = new List<int>();


    #region 每一条流水线产量的缓存队列，key为产品线的index，使用的时候注意
    private static Dictionary<int, ProductLineLevelProfit> lineIndex_profit = new Dictionary<int, ProductLineLevelProfit>(); // 每一条生产线的profit缓存表
    #endregion



    private static void InitProductLineProfitCache()
    {
        // Builds ProductLineLevelupMax + 1 cached profits per line, covering levels 0 through the
        // maximum. The values depend on each line's reset count at the moment the cache is built.
        for (int i = 0; i < config.ProductlineCountMax; i++)
        {
            int levelMax = config.ProductLineLevelMax + 1;
            ProductLineLevelProfit profit = new ProductLineLevelProfit(levelMax);
            for (int j = 0; j < levelMax; j++)
            {
                profit[j] = LevelProfit(j, i);
            }
            lineIndex_profit.Add(i, profit);
        }
    }

    #region 重建的加速比率，重建次数对应的属性
    public static int GetProductLineResetRate(int resetCount)
    {
        // A count outside the table returns 1, so callers that multiply by the result leave the
        // value unchanged.
        if (resetCount < 0 || resetCount >= resetRate.Count)
            return 1;

        return resetRate[resetCount];
    }
    #endregion

    #region 获取对应产品线（index）的解锁等级
    public static BigInteger GetProductLineUnlockLevel(int productLineIndex)
    {
        // The index is not range-checked.
        return productLineUnlockLevel[productLineIndex];
    }

    public static int GetMinProductLineUnLockLevel()
    {
        // Returns the first line still locked (line_level below 1) whose unlock level is less than
        // 3 above the player's level. With an unlock level of 10, a player at level 8 gives 10 - 8
        // = 2, so that line is returned. If no line qualifies, the result is -1.
        for (int i = 0; i < productLineUnlockLevel.Count; i++)
        {
            // line_level must have at least as many entries as the unlock table, or this index
            // throws.
            if (GameController.GainUserData().line_level[i] < 1)
            {

                if (GetProductLineUnlockLevel(i) - GameController.GetLevel() < 3)
                {
                    return i;
                }

                if (GameController.GetLevel() == GetProductLineUnlockLevel(i))
                    return i;
            }
        }

        return -1;
    }
    #endregion

   
    public static float GetRandomBuff_SpeedScale()
    {
        // Straight read from the loaded config, like the other getters here.
        return config.RandomBuff_SpeedScale;
    }


    public static float GetRandomBuffValueScale()
    {
        return config.RandomBuff_ValueScale;
    }
    #region 将配置表中容易读取的表示方式修改为计算使用的BigInteger方式的表示方式，将string依次读取存到BigInteger中
    private static void TransformStringToBiginteger(List<string> list_string, List<BigInteger> list_bigint)
    {
        // Each string is parsed in order and appended, so the target index matches the source
        // index.
        for (int i = 0; i < list_string.Count; i++)
        {
            list_bigint.Add(new BigInteger(list_string[i]));
        }
    }
    #endregion
    public static int GetRandomBuffNewbieProtect()
    {
        return config.RandomBuffNewbieProtect;
    }
    public static BigInteger GetLevelupProfit()
    {
        // Levels up to and including CoefficientEffectLevelRange use the level-up scale; higher
        // levels use the other scale. Either way the result scales the cost of the next level-up.
        if (GameController.GetLevel() <= config.CoefficientEffectLevelRange)
        {
            return GameController.GetCurrentLevelupNeed().MutiplyFloat(config.CoefficientLevelupScale);
        }
        else
        {
            return GameController.GetCurrentLevelupNeed().MutiplyFloat(config.CoefficientOtherLevelScale);
        }
    }

    public static float GetWheelClickSpeedupScale()
    {
        return config.WheelClickSpeedupScale;
    }
    public static float GetWheelClickSpeedupDuration()
    {
        return config.WheelClickSpeedupDuration;
    }
    public static float GetWheelClickSpeedupAttenuation()
    {
        return config.WheelClickSpeedupAttenuation;
    }
    public static float GetDeliverySpeedupDuration()
    {
        return config.DeliverySpeedupDuration;
    }
    public static float GetDeliverSpeedupAttenuation()
    {
        return config.DeliverSpeedupAttenuation;
    }
    public static float GetHamalSpawnInterval() // 生成仓鼠的间隔  加速状态的
    {
        return config.HamalSpawnIntervalFast;
    }
    public static float GetHamalSpawnIntervalFastInterval()
    {
        // Half the fast interval: with HamalSpawnIntervalFast 0.4 this returns 0.2.
        return config.HamalSpawnIntervalFast / 2;
    }

    public static int GetDoubleBuffMinLevelShow()
    {
        return config.DoubleBuffShowMin;
    }


    public static float GetConveyorSpeedSlideScale()
    {
        return config.ConveyorSpeedSlideScale;
    }

    public static float GetConveyorSpeedSlideDuration()
    {
        return config.ConveyorSpeedSlideDuration;
    }

    public static float GetConveyorSpeedSlideAttenuation()
    {
        return config.ConveyorSpeedSlideAttenuation;
    }

    public static float GetHamalMoveSlideScale()
    {
        return config.HamalMoveSlideScale;
    }

    public static float GetHamalSpawnSlideScale()
    {
        return config.HamalSpawnSlideScale;
    }

    public static float GetHamalSpawnInterval(int storageLevel)// 生成间隔  这个是计算出来的
    {
        // The base interval shrinks by 1% per storage level and stays between the fast and base
        // values. With a base of 2 at level 50, 2 / 1.5 ≈ 1.33; at level 0 the result is the base
        // itself.
        return Mathf.Clamp(config.HamalSpawnInterval / (1 + storageLevel * 0.01f), config.HamalSpawnIntervalFast, config.HamalSpawnInterval);
    }

    #region 库存等级对应的价格和产量
    public static BigInteger GetStorageLevelCost(int storageLevel)
    {
        // The storage level is used directly as a row index, and the cost string is parsed on each
        // call.
        return new BigInteger(storageData.data[storageLevel].cost);
    }

    public static BigInteger GetStorageLevelProfit(int storageLevel) // 收集金币数
    {
        BigInteger profit = new BigInteger(storageData.data[storageLevel].profit);

        // BaseBuffDic must already be loaded, and the enum name must match the "OverCapacity"
        // string in BaseBuffTypeStrArray, or this lookup fails.
        BaseBuff overCapacity = BaseBuffDic[BaseBuffType.OverCapacity.ToString()];
        // A positive remaining duration means the buff is active; while it is, the profit is
        // multiplied by BuffTargetNum, for example 500 × 2 = 1000 with the default target.
        if (overCapacity.Duration > 0)
        {
            profit *= overCapacity.BuffTargetNum;
        }

        return profit;
    }
    #endregion

    #region 超出默认库存等级后，移动速度的加成系数
    public static float GetMoveSpeedScaleWithStorageLevel(int storageLevel)
    {
        // Adds 1% per storage level, never below 1 and capped by config: level 30 gives 1.3 unless
        // the cap is lower.
        return Mathf.Clamp((1 + storageLevel * 0.01f), 1.0f, config.HamalSpeedupScaleWithStorageLevelMaxScale);
    }
    #endregion

    #region 库存等级对生产线和电池的影响加成
    public static float GetLeftConveyorAndBatterySpeedScaleWithStroageLevel(int storageLevel)
    {
        // Same shape as the move-speed scale, but the step per level and the cap both come from
        // config.
        return Mathf.Clamp((1 + storageLevel * config.LeftConveyorAndBatterySpeedScaleIncrement), 1.0f, config.LeftConveyorAndBatterySpeedScaleMax);
    }
    #endregion

    #region 传送带的移动速度，除了会有一个初始设定的速度，还会根据当前仓库的等级有一个等级加成
    public static float GetCoveyorMoveSpeedScaleWithStorageLevel(int storageLevel)
    {
        // 2.5% per storage level: level 20 gives 1.5, capped at ConveyorSpeedupScaleMax.
        return Mathf.Clamp((1 + storageLevel * 0.025f), 1.0f, config.ConveyorSpeedupScaleMax);
    }
    #endregion

    #region 按小时为单位的离线挂机收益上限
    public static int MaxOfflineProfitHours()
    {
        return config.MaxOfflineProfitHours;
    }
    #endregion


    #region 产品线上限等级
    public static int GetProductLineLevelMax()
    {
        return config.ProductLineLevelMax;
    }
    #endregion



    #region 用于计算dps的接口，Damage per second
    public static BigInteger GetProductLineDPS(int productLineLevel, int productlineIndex, int unlockCount)
    {
        // Profit per turn, times wheel count times DPSScale, divided by WheelSpeed, where a lower
        // value means a faster wheel. With a profit of 1000, 2 wheels, a DPSScale of 0.5 and a
        // WheelSpeed of 2, this is about 1000 × 1 × 0.5 = 500.
        return LevelProfit(productLineLevel, productlineIndex).MutiplyFloat(unlockCount*config.DPSScale).MutiplyFloat(1.0f / WheelSpeed(productLineLevel));//风车速度
    }
    #endregion

    #region 不同产品线对应的名称
    public static string GetProductLineName(int productLineIndex)
    {
        return config.list_productLineName[productLineIndex];
    }
    #endregion


    #region 车轮，生产线，进入生产线的传送带，生产线入口，电池，仓鼠生产线（输出）的生产流水线的属性调整改版
    public static BigInteger WheelUnlockCost(int currentUnlockCount, int currentProductLineIndex)
    {
        // The cost is wheelCost for the current unlock count times the line's cost rate, then
        // times the reset rate once the line has been reset at least once.
        int resetCount = GameController.GetProdcutlineResetCount(currentProductLineIndex);
        BigInteger lvlE = wheelCost[currentUnlockCount] * productlineCostRate[currentProductLineIndex];
        if (resetCount == 0)
        {
            if (Config.moreAccount > 0)
            {
                // moreAccount is a percentage discount turned into thousandths. For 20, (int)(20 /
                // 100f * 1000) = 200, so a cost of 5000 loses 5000 * 200 / 1000 = 1000 and becomes
                // 4000.
                lvlE -= MultiplyBigInteger(lvlE, (int)(Config.moreAccount / 100f * 1000));
            }

            return lvlE;
        }
        // The reset multiplier is applied before the discount, so the percentage comes off the
        // already multiplied cost.
        lvlE = lvlE * GetProductLineResetRate(resetCount);
        if (Config.moreAccount > 0)
        {
            lvlE -= MultiplyBigInteger(lvlE, (int)(Config.moreAccount / 100f * 1000));
        }

        return lvlE;
    }

    public static BigInteger ProductLineUnlockCost(int currenProductLineIndex)
    {
        // A fixed table value with no reset or discount adjustment.
        return productLineUnlock[currenProductLineIndex];
    }

    public static BigInteger ProductLineCostWithFiveLevel(int productlineLevel, int productlineIndex) // 一次升级五次
    {
        BigInteger cost = 0;
        // Adds up to five consecutive level-up costs starting at the current level. At level 8
        // with a maximum of 10, only levels 8 and 9 are added.
        for (int i = 0; i < CountProductlineLvUpNum(productlineLevel); ++i)
            cost += ProductLineLevelupCost(productlineLevel + i, productlineIndex);
        return cost;
    }

    // 下面这个方法是为了就行升级5次 不足5次后面就不能升级了 同时返回的是点击次数
    public static int CountProductlineLvUpNum(int productlineLevel)
    {
        int LvUpNum = 0;
        // Five steps while level + 5 stays below the maximum, otherwise the levels left. With a
        // maximum of 100: level 90 gives 5, level 97 gives 3, level 100 gives 0, and a level above
        // the maximum gives a negative count, which leaves the loop in
        // ProductLineCostWithFiveLevel empty and the cost 0.
        if (productlineLevel + 5 < GetProductLineLevelMax())
        {
            LvUpNum = 5;
        }
        else
        {
            LvUpNum = GetProductLineLevelMax() - productlineLevel;
        }

        return LvUpNum;
    }

    public static BigInteger ProductLineLevelupCost(int productlineLevel, int productlineIndex) // 获取升级费用
    {
        int resetCount = GameController.GetProdcutlineResetCount(productlineIndex);
        BigInteger lvlF = 0;
        BigInteger lineMultiplier = 20;
        lineMultiplier = lineMultiplier.pow(productlineIndex);
        // A quadratic in the level times the line's cost rate. With A = 2, B = 3, C = 10 at level
        // 4: 2·16 + 3·4 + 10 = 54, times productlineCostRate[index].
        lvlF = (config.ProductLineLevelupA * (int)Mathf.Pow(productlineLevel, 2) + config.ProductLineLevelupB * productlineLevel + config.ProductLineLevelupC) * productlineCostRate[productlineIndex];

        if (resetCount == 0)
        {
            return lvlF;
        }
        else
        {
            // After a reset, the cost is multiplied by the rate for the current reset count.
            return lvlF = lvlF * GetProductLineResetRate(resetCount);
        }
    }

    public static BigInteger LevelProfit(int productlineLevel, int productlineIndex)//get profit from current productLineLevel
    {
        int resetCount = GameController.GetProdcutlineResetCount(productlineIndex);

        BigInteger worth = 0;
        BigInteger lineMultiplier = 10;
        lineMultiplier = lineMultiplier.pow(productlineIndex);
        worth = (config.WorthBase + config.WorthFactory * (productlineLevel - 1)) * (lineMultiplier);
        // The bonus multiplier is chosen by the highest product-line level the player has, not by
        // this line's own level.
        MutilPowerData mutilPowerData = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
        if (resetCount == 0)
        {
            if (mutilPowerData != null)
            {
                // The multiplier is applied in thousandths: a profitTypeMulti of 1.5 becomes 1500,
                // so 2000 * 1500 / 1000 = 3000.
                worth = worth * (int)(mutilPowerData.profitTypeMulti * 1000) / 1000;
            }
            return worth;
        }
        else
        {
            // The reset rate is applied before the multiplier bonus.
            worth *= GetProductLineResetRate(resetCount);
            if (mutilPowerData != null)
            {
                worth = worth * (int)(mutilPowerData.profitTypeMulti * 1000) / 1000;
            }
            return worth;
        }
    }

    public static float WheelSpeed(int productlineLevel, float scale = 1f)
    {
        // Moves linearly from WheelSpeedSlow at level 0 to WheelSpeedFast at level
        // ProductLineLevelMax - 1. With Slow 2, Fast 0.5 and a maximum of 11, each level takes off
        // 0.15, so level 5 gives 1.25.
        float Speed = config.WheelSpeedSlow - (config.WheelSpeedSlow - config.WheelSpeedFast) / (config.ProductLineLevelMax - 1) * productlineLevel;
        // A larger scale gives a smaller value (1.25 / 2 = 0.625), and the clamp keeps the result
        // between the fast and slow bounds.
        Speed = Mathf.Clamp(Speed / scale, config.WheelSpeedFast, config.WheelSpeedSlow);
        return Speed;
    }

    public static int ProductLineUnlockWheelInterval()
    {
        return config.ProductLineUnlockWheelLevelInterval;
    }

    public static float EntrySpeed(int productlineLevel)
    {
        // The same interpolation as WheelSpeed but with no clamp, so levels above
        // ProductLineLevelMax - 1 go past EntrySpeedFast.
        float Speed = config.EntrySpeedSlow - (config.EntrySpeedSlow - config.EntrySpeedFast) / (config.ProductLineLevelMax - 1) * productlineLevel;
        return Speed;
    }

    public static BigInteger BatteryCapacity(int productlineLevel, int productlineIndex)
    {
        int resetCount = GameController.GetProdcutlineResetCount(productlineIndex);

        BigInteger capacity = 0;
        BigInteger lineMultiplier = 10;
        lineMultiplier = lineMultiplier.pow(productlineIndex);
        // The table is indexed by level - 1, so the level must be at least 1. Like profit,
        // capacity grows tenfold with each line index.
        capacity = new BigInteger(batteryCapacity.data[productlineLevel - 1]) * (lineMultiplier);
        if (resetCount == 0)
        {
            return capacity;
        }
        else
        {
            // After a reset, capacity scales by the same reset rate as cost and profit.
            return capacity = capacity * GetProductLineResetRate(resetCount);
        }
    }

    public static BigInteger BatteryConsume()
    {
        // Drain is the storage profit scaled by 0.9 plus 1% per storage level. At level 10 the
        // rate is 1.0, so profit * 1000 / 1000 is the unchanged profit. Because it goes through
        // GetStorageLevelProfit, an active OverCapacity buff raises the drain too.
        float resultRate = 0.9f + 0.01f * GameController.GetStorageLevel();
        return (GetStorageLevelProfit(GameController.GetStorageLevel()) * (int)(resultRate * 1000)) / 1000;
    }



    //仓鼠OutPut 速度， 单位时间可消费的量
    public static BigInteger HamsterOutPutSpeed()
    {
        List<int> lineLevel = GameController.GetProductionLineLevel();
        BigInteger output = 0;
        // Only lines with a level above 0 count; each adds its DPS for its current wheel count.
        for (int i = 0; i < lineLevel.Count; i++)
        {
            if (lineLevel[i] > 0)
                output += GameAlgorithm.GetProductLineDPS(lineLevel[i], i, GameController.GetProductLineWheelCount(i));
        }

        return output;
    }

    #endregion


    #region PK游戏的仓鼠数据  老用户的我们需要注意的数据
    private static void LoadPKUserHamsterData()
    {
        // The user's PK record is saved as one JSON object, not as an array.
        JsonObject dataList = LoadSavedObject("SavePKUserHamsterData");
        pkUserHamsterData = new PKHamsterData();
        if (dataList != null)
        {
            pkUserHamsterData.hamsterID = dataList.GetInt("hamsterID");
            pkUserHamsterData.icon_SpriteArrayIndex = dataList.GetInt("icon_SpriteArrayIndex");
            pkUserHamsterData.hamsterName = dataList.GetString("hamsterName");
            pkUserHamsterData.personalRecordTime = dataList.GetFloat("personalRecordTime");
            pkUserHamsterData.championTimes = dataList.GetInt("championTimes");
            pkUserHamsterData.dailyRemainPKTimes = dataList.GetInt("dailyRemainPKTimes");
            pkUserHamsterData.dailyChangeRobotTimes = dataList.GetInt("dailyChangeRobotTimes");
            pkUserHamsterData.dailyHadPKTimes = dataList.GetInt("dailyHadPKTimes");
            pkUserHamsterData.dailyCanAddPKRemainTimes = dataList.GetInt("dailyCanAddPKRemainTimes");
            // Saves that lack intervalTime or pk_ai_level fall back to 0 and 1, the same values a
            // fresh install gets.
            if (dataList.ContainsKey("intervalTime"))
            {
                pkUserHamsterData.intervalTime = dataList.GetInt("intervalTime");
            }
            else
            {
                pkUserHamsterData.intervalTime = 0;
            }
            if (dataList.ContainsKey("pk_ai_level"))
            {
                pkUserHamsterData.pk_ai_level = dataList.GetInt("pk_ai_level");
            }
            else
            {
                pkUserHamsterData.pk_ai_level = 1;
            }
        }
        else
        {
            // A fresh record starts with hamsterID -1, 2 PK attempts left, 3 extra attempts
            // available and AI level 1.
            pkUserHamsterData.hamsterID = -1;
            pkUserHamsterData.icon_SpriteArrayIndex = 0;
            pkUserHamsterData.hamsterName = string.Empty;
            pkUserHamsterData.personalRecordTime = 0f;
            pkUserHamsterData.championTimes = 0;
            pkUserHamsterData.dailyRemainPKTimes = 2;//限制对战次数
            pkUserHamsterData.dailyHadPKTimes = 0;//全局的对战次数统计（已开启对战次数）
            pkUserHamsterData.dailyChangeRobotTimes = 0;//对战机器人次数统计
            pkUserHamsterData.dailyCanAddPKRemainTimes = 3;
            pkUserHamsterData.intervalTime = 0;
            pkUserHamsterData.pk_ai_level = 1;
        }
    }
    #endregion

    #region PK游戏机器人仓鼠数据
    private static void LoadPKRobotHamsterData()
    {
        // With no save the robot list stays empty; nothing here generates robots.
        JsonArray dataList = LoadSavedArray("SavePKRobotHamsterData");
        pkRobotHamsterData = new List<PKHamsterData>();
        PKHamsterData PKHD = new PKHamsterData();
        if (dataList != null)
        {
            JsonObject itemObj = new JsonObject();
            for (int i = 0; i < dataList.Count; i++)
            {
                itemObj = (JsonObject)dataList[i];
                PKHD.hamsterID = itemObj.GetInt("hamsterID");
                PKHD.icon_SpriteArrayIndex = itemObj.GetInt("icon_SpriteArrayIndex");
                PKHD.hamsterName = itemObj.GetString("hamsterName");
                PKHD.personalRecordTime = itemObj.GetFloat("personalRecordTime");
                // Missing AI fields default to level 1 and speed bounds of 0.
                if (itemObj.ContainsKey("pk_ai_level"))
                {
                    PKHD.pk_ai_level = itemObj.GetInt("pk_ai_level");
                }
                else
                {
                    PKHD.pk_ai_level = 1;
                }
                if (itemObj.ContainsKey("pk_ai_speed_floor"))
                {
                    PKHD.pk_ai_speed_floor = itemObj.GetInt("pk_ai_speed_floor");
                }
                else
                {
                    PKHD.pk_ai_speed_floor = 0;
                }
                if (itemObj.ContainsKey("pk_ai_speed_ceil"))
                {
                    PKHD.pk_ai_speed_ceil = itemObj.GetInt("pk_ai_speed_ceil");
                }
                else
                {
                    PKHD.pk_ai_speed_ceil = 0;
                }
                pkRobotHamsterData.Add(PKHD);
            }
        }
    }
    #endregion


    #region 读取json配置表数据

    private static void LoadPKRobotHamsterJsonData()
    {
        // Every field in this table is stored as a JSON string and parsed with int.Parse or
        // float.Parse, which throw a FormatException on text that is not a number.
        JsonArray dataList = DeserializeObjectJsonArray("Config/PKRobotHamsterData");
        pkRobotHamsterJsonData = new List<PKRobotHamsterJsonData>();
        PKRobotHamsterJsonData PKRHJD = new PKRobotHamsterJsonData();
        JsonObject itemObj = new JsonObject();
        // A null table (missing resource) leaves pkRobotHamsterJsonData empty.
        if (dataList != null)
        {
            for (int i = 0; i < dataList.Count; i++)
            {
                itemObj = (JsonObject)dataList[i];
                PKRHJD.pk_ai_id = int.Parse(itemObj.GetString("pk_ai_id"));
                PKRHJD.pk_ai_level = int.Parse(itemObj.GetString("pk_ai_level"));
                PKRHJD.pk_ai_time_floor = float.Parse(itemObj.GetString("pk_ai_time_floor"));
                PKRHJD.pk_ai_time_ceil = float.Parse(itemObj.GetString("pk_ai_time_ceil"));
                PKRHJD.pk_ai_weight = int.Parse(itemObj.GetString("pk_ai_weight"));
                PKRHJD.pk_ai_speed_floor = int.Parse(itemObj.GetString("pk_ai_speed_floor"));
                PKRHJD.pk_ai_speed_ceil = int.Parse(itemObj.GetString("pk_ai_speed_ceil"));
                pkRobotHamsterJsonData.Add(PKRHJD);
            }
        }
    }
    #endregion


    #region PK游戏的仓鼠数据
    private static void SavePKUserHamsterData()
    {
        JsonObject dataList = new JsonObject();
        // Writes every key LoadPKUserHamsterData reads, including the two optional ones, so
        // reloading never needs their fallbacks.
        dataList.Add("hamsterID", pkUserHamsterData.hamsterID);
        dataList.Add("icon_SpriteArrayIndex", pkUserHamsterData.icon_SpriteArrayIndex);
        dataList.Add("hamsterName", pkUserHamsterData.hamsterName);
        dataList.Add("personalRecordTime", pkUserHamsterData.personalRecordTime);
        dataList.Add("championTimes", pkUserHamsterData.championTimes);
        dataList.Add("dailyRemainPKTimes", pkUserHamsterData.dailyRemainPKTimes);
        dataList.Add("dailyChangeRobotTimes", pkUserHamsterData.dailyChangeRobotTimes);
        dataList.Add("dailyHadPKTimes", pkUserHamsterData.dailyHadPKTimes);
        dataList.Add("dailyCanAddPKRemainTimes", pkUserHamsterData.dailyCanAddPKRemainTimes);
        dataList.Add("intervalTime", pkUserHamsterData.intervalTime);
        dataList.Add("pk_ai_level", pkUserHamsterData.pk_ai_level);
        PlayerPrefsCustom("SavePKUserHamsterData", dataList.ToString());
    }
    #endregion
    #region PK机器人仓鼠的仓鼠数据
    private static void SavePKRobotHamsterData()
    {
        JsonArray dataList = new JsonArray();

        // One object per robot, in list order, holding the same keys LoadPKRobotHamsterData reads
        // back.
        for (int i = 0; i < pkRobotHamsterData.Count; i++)
        {
            JsonObject itemObj = new JsonObject();
            itemObj.Add("hamsterID", pkRobotHamsterData[i].hamsterID);
            itemObj.Add("icon_SpriteArrayIndex", pkRobotHamsterData[i].icon_SpriteArrayIndex);
            itemObj.Add("hamsterName", pkRobotHamsterData[i].hamsterName);
            itemObj.Add("personalRecordTime", pkRobotHamsterData[i].personalRecordTime);
            itemObj.Add("pk_ai_level", pkRobotHamsterData[i].pk_ai_level);
            itemObj.Add("pk_ai_speed_floor", pkRobotHamsterData[i].pk_ai_speed_floor);
            itemObj.Add("pk_ai_speed_ceil", pkRobotHamsterData[i].pk_ai_speed_ceil);
            dataList.Add(itemObj);
        }
        PlayerPrefsCustom("SavePKRobotHamsterData", dataList.ToString());
    }
    #endregion
}
