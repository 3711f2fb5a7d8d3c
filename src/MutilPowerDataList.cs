/*
 * Serializable rows of profit, experience and cost multipliers, each tied to a product id range,
 * kept together in one list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 物种多倍配置：productId1 到 productId2 之间的产品线使用的收益、经验和花费倍数
/// </summary>
[Serializable]
public class MutilPowerData
{
    public int productId1;
    public int productId2;
    public float profitTypeMulti;
    public float expTypeMulti;
    public float costTypeMulti;
}

public class MutilPowerDataList
{
    public List<MutilPowerData> data;
}
