/*
 * Tracks which 620-unit rows of a scrolling content sit near the top of the view, and tells
 * registered IOptimize items when their row enters or leaves a four-row window. Update turns the
 * content's y into TopIndex, and any change runs OnViewChanaged. That method calls OutView for
 * rows that left and InView for rows that entered, with list_optimize holding the rows currently
 * inside. Update also shifts each followContent transform by the content's y from its Awake
 * position.
 */
using DalmeRex;
using System;
using System.Collections.Generic;
using UnityEngine;

[Singleton]
public class GameOptimization : KLBehavior
{
    public RectTransform content;
    public float perProdcutlineHeight = 620;
    public RectTransform Canvas_ui;
    public Transform[] followContent;
    private float[] followContent_y;
    Dictionary<int, List<IOptimize>> dic_optimize = new Dictionary<int, List<IOptimize>>();

    /// <summary>
    /// Starts at -1 so the first Update, with the content at y 0, yields 0 and builds the window.
    /// </summary>
    private int topIndex = -1;
    public int TopIndex
    {
        get
        {
            return topIndex;
        }

        set
        {
            if (topIndex == value) {
                return;
            }
            topIndex = value;
            OnViewChanaged();
        }
    }

    List<int> list_optimize = new List<int>();
    int lastIndex;
    public override void Awake()
    {
        base.Awake();
        followContent_y = new float[followContent.Length];
        for (int i = 0; i < followContent.Length; i++)
        {
            followContent_y[i] = followContent[i].localPosition.y;
        }
    }

    void OnViewChanaged()
    {
        // The window runs from TopIndex to TopIndex+3. For example, TopIndex 2 keeps rows 2, 3, 4
        // and 5.
        int index2 = TopIndex + 1;
        int index3 = TopIndex + 2;
        int index4 = TopIndex + 3;

        // With nothing registered, the method returns before touching list_optimize, so no rows
        // are marked as inside. Registering does not call InView either, so items receive it only
        // when their row enters the window on a later change.
        if (dic_optimize.Count == 0) {
            return;
        }

        for (int i = 0; i < list_optimize.Count; i++)
        {
            if (list_optimize[i] != TopIndex && list_optimize[i] != index2 && list_optimize[i] != index3 && list_optimize[i] != index4) {
                if (dic_optimize.ContainsKey(list_optimize[i]))
                {
                    foreach (var item in dic_optimize[list_optimize[i]])
                    {
                        item.OutView();
                    }
                }
                // i-- keeps the loop on the element that shifted into the removed slot.
                list_optimize.RemoveAt(i);
                i--;
            }
        }

        if (!list_optimize.Contains(TopIndex))
        {
            list_optimize.Add(TopIndex);
            if (dic_optimize.ContainsKey(TopIndex))
                ExecuteOptimize(dic_optimize[TopIndex]);
        }

        if (!list_optimize.Contains(index2))
        {
            list_optimize.Add(index2);
            if (dic_optimize.ContainsKey(index2))
                ExecuteOptimize(dic_optimize[index2]);
        }

        if (!list_optimize.Contains(index3))
        {
            list_optimize.Add(index3);
            if (dic_optimize.ContainsKey(index3))
                ExecuteOptimize(dic_optimize[index3]);
        }

        if (!list_optimize.Contains(index4))
        {
            list_optimize.Add(index4);
            if (dic_optimize.ContainsKey(index4))
                ExecuteOptimize(dic_optimize[index4]);
        }
    }


    private void Update()
    {
        // Truncation to int picks the row. For example, y 1300 / 620 = 2.09 gives TopIndex 2.
        float topindex = content.anchoredPosition.y / perProdcutlineHeight;
        if ((int)topindex != TopIndex)
        {
            TopIndex = (int)topindex;
        }

        for (int i = 0; i < followContent.Length; i++)
        {
            Vector2 pos = followContent[i].localPosition;
            pos.y = followContent_y[i] + content.anchoredPosition.y;
            // Element 1 also has the absolute y of Canvas_ui added.
            if (i == 1)
            {
                followContent[i].localPosition = new Vector3(pos.x, pos.y + Mathf.Abs(Canvas_ui.anchoredPosition.y));
            }
            else
                followContent[i].localPosition = pos;
        }
    }

    void ExecuteOptimize(List<IOptimize> list)
    {
        if (list != null)
            foreach (var item in list)
            {
                item.InView();
            }
    }

    public void AddOptimizeList(int idx, IOptimize iop)
    {
        if (dic_optimize.ContainsKey(idx))
        {
            // Registering the same item twice under one index only logs a warning. The same item
            // can still sit under different indices.
            if (dic_optimize[idx].Contains(iop)) {
                Debug.LogWarning("请勿重复添加!");
            } else
                dic_optimize[idx].Add(iop);
        }
        else
            dic_optimize.Add(idx,new List<IOptimize>(){iop});
    }
}
