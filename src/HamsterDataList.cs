/*
 * Plain serializable records: each HamsterData holds a hamster's name and the resource names for
 * its wheel picture, atlas, previews and state machine, and HamsterDataList wraps them in one
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 仓鼠基础数据：名字、图片和动画的资源名。int_ID is the product line index.
/// </summary>
[Serializable]
public class HamsterData
{
    public int int_ID;
    public int int_Illustrated_open;
    public string str_name;
    public string str_picture_wheel;
    public string str_atlas_Hamster;
    public string str_Preview_Hamster;
    public string str_Illustrated_Preview_Hamster;
    public string str_Pk_Preview_Hamster;
    public string str_statemachine_Hamster;
}

public class HamsterDataList
{
    public List<HamsterData> data;
}
