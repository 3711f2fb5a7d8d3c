using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 图鉴每一级的加成(百分比)和升到下一级的钻石
/// </summary>
[Serializable]
public class HamsterIntroductionData
{
    public int power;
    public int diamond;
}

/// <summary>
/// One list per bonus kind; a stored book level L reads row L-1, so the count is the top level.
/// </summary>
public class HamsterIntroductionListData
{
    public List<HamsterIntroductionData> moreGoldList;
    public List<HamsterIntroductionData> moreExpList;
    public List<HamsterIntroductionData> accountList;
}
