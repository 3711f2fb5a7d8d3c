/*
 * Serializable row and wrapper types for reading the diamond envelope table from JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 钻石红包：权重和钻石数量范围
/// </summary>
[Serializable]
public class DiamondEnvelopesData
{
    public float slotChance;
    public int diamondNumMin;
    public int diamondNumMax;
}

public class DiamondEnvelopesDataList
{
    public List<DiamondEnvelopesData> data;
}
