/*
 * Singleton that lays out the scrolling list of product lines and relays shared updates to them.
 * Start sets the content offset and height from the per-line height, and locks vertical scrolling
 * during the first guide step until the guide hides. Language changes go to OnLanguageChanged
 * subscribers, and two methods push profit or wheel-cost refreshes to every line in
 * productLineList.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;
using DalmeRex;
using System;

[Singleton]
[Subscribe(UniEventType.OnLanguageChanged)]
public class PowerStationManager : KLBehavior
{
    public RectTransform content;

    public float PerProductLineHight;

    public ScrollRect scr;

    public UnlockProductLinePanel unlockLinePanel;

    public GameObject text_money;

    public ClawGroup clawGroup;

    public GameObject ADUnlockPrefab;

    public Transform gravityBatteryPool;

    public ProductLineUpgrade upgrade;

    public GameObject rodGroup;

    public Action OnLanguageChanged;

    public Transform canvas_text, canvas_hamster,canvas_animation;

    public GameObject ani_pre;

    public List<ProductLine> productLineList = new List<ProductLine>();



    private void Start()
    {

        // With a per-line height of 500 and 10 lines at most, the content starts at y 5000.
        float maxHeightSpace = PerProductLineHight * GameController.GetProductLineMax();

        content.anchoredPosition = new Vector2(content.anchoredPosition.x, maxHeightSpace);

        // The height covers only the lines the player owns, plus twice the camera's y as margin.
        content.sizeDelta = new Vector2(content.sizeDelta.x, (PerProductLineHight * GameController.GetPlayerProductLine()) + (2 * Camera.main.transform.position.y));

        if (Guide.Step < 1)
        {
            scr.vertical = false;

            Guide.OnHide += (step) =>
            {
                if (step < 1)
                {
                    scr.vertical = true;
                }
            };
        }
    }

    public override void UniEventHandler(UniEventArgs arg)
    {

        base.UniEventHandler(arg);

        switch (arg.eventType)
        {
            case UniEventType.OnLanguageChanged:
                // Returns early when no one has subscribed, so the invoke never runs on a null
                // delegate.
                if (OnLanguageChanged == null) return;
                OnLanguageChanged();
                break;
        }
    }

    public void UpdateAllProductProfit()
    {
        for (int i = 0; i < productLineList.Count; i++)
        {
            productLineList[i].UpdateProfitAndCapactity();
        }
    }

    public void UpdateAllWheelCost()
    {
        for (int i = 0; i < productLineList.Count; i++)
        {
            productLineList[i].UpdateWheelCost();
        }
    }


}
