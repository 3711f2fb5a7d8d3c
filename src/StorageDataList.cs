using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 仓库每一级的升级费用和单次产出
/// </summary>
[Serializable]
public class StorageData
{
    public string cost;
    public string profit;
}

/// <summary>
/// Rows are indexed by the stored storage level.
/// </summary>
public class StorageDataList
{
    public List<StorageData> data;
}
