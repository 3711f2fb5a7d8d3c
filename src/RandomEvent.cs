/*
 * Drops parachutes at random times. A scaled-time loop waits a delay that grows with count, and
 * while the guide type is UnKonw it either spawns a parachute, when a video ad is available, or
 * increases count. SpawnParachute places a parachute prefab under the canvas and passes it the
 * event panel.
 */
using System.Collections;
using System.Collections.Generic;
using DalmeRex;
using UnityEngine;

[Singleton]
public class RandomEvent : KLBehavior
{
    public Transform canvas;
    public GameObject Parachute;
    public RandomEventPanel panel;
    private int count=0;
    public float range = 300;
    public float startTime = 45;
    public float intervalTime = 30;
    public float maxTime = 70;

    void Start()
    {
        StartCoroutine(RandomEventShow());
    }

    /// <summary>
    /// 生成降落伞
    /// </summary>
    public void SpawnParachute()
    {
        // The new parachute is set at sibling index 1, so it draws behind most of the canvas's
        // later children.
        var go = GameObject.Instantiate(Parachute);
        go.transform.SetParent(canvas);
        go.transform.SetSiblingIndex(1);
        // The float Random.Range gives an x between -range and range, which is ±300 by default,
        // starting at y 1100.
        var pos = Random.Range(-range, range);
        go.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(pos, 1100);
        go.GetComponent<Parachute>().Initialize(panel);
        SDKSupervisorDemo.NewDesignEvent("RandomEvent_Appear");
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "randomEvent" });
    }

    /// <summary>
    /// 出现的条件
    /// </summary>
    IEnumerator RandomEventShow()
    {
        while (true)
        {
            // WaitForSeconds uses scaled time, unlike RandomBuff's realtime waits. With the
            // defaults the waits are 45, 75 and 105, then 115 from count 3 on.
            yield return new WaitForSeconds(startTime+Mathf.Clamp(intervalTime * count, 0, maxTime));
            if (GameController.GetGuideType () == GuideType.UnKonw)
            {
                if (SDKSupervisorDemo._ins.HasVideoADS && GameController.GetGuideType() == GuideType.UnKonw)
                {
                    SpawnParachute();
                }
                else
                {
                    // count grows only when no ad is ready, so spawning does not lengthen later
                    // waits.
                    count++;
                }
            }
        }
    }
}
