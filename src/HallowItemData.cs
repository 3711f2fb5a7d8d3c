/*
 * Holds Halloween event data in three parts. There are configuration arguments for duration, start
 * time, appearance interval, count and a per-player claim limit. There is the player's saved state
 * with monster counts, candy and purchased flags. There are shop goods definitions.
 */
using System.Collections.Generic;

public struct HallowArgumentsInfo
{
    public int ArgumentsLastDay;        // 持续时间 -Excel
    public float StartShowTime;         // 出现开始时间
    public float IntervalTime;          // 出现频率
    public int GetCandyNum;             // 玩家最大气泡领取量
    public int AppearAmount;            // 出现数量
}


/// <summary>
/// Copying this struct copies only the List references, so every copy shares the same monster-count
/// and purchase lists.
/// </summary>
public struct HallowData
{
    public int LastDay;                     // 鬼节持续时间
    public string StartTimeDate;            // 起始日期
    public List<int> TotalMonsterNum;       // 总怪物数量
    public List<int> TodayMonsterNum;       // 今天怪物数量
    public int currentCandyNum;             // 当前糖果数量
    public List<bool> ShopItemIsAlreadyBuy; // 商品是否已购买
    public int HallowMoreMoney;
    public int HallowMoreExp;
    public int HallowMoreDiscount;
}


/// <summary>
/// 商品信息结构体
/// </summary>
public struct HallowGoodsInfo
{
    public int Id;
    public int Type;
    public int Price;
    public int BuffTargetPercentNum;
    public string Des;
}
