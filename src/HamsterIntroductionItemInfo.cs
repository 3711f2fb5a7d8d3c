/*
 * Carries one hamster's sprite, name and level to a list item.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using DG.Tweening;

public class HamsterIntroductionItemInfo
{
    public Sprite icon; //仓鼠的Sprite
    public string nameText;//仓鼠的名字
    public int level;//仓鼠表情图鉴等级
}
