/*
 * Shows the SDK floating view over the lowest unlocked production line on a timed cycle. After a
 * countdown of 60 ticks, it tries at once to show the view and then retries once per tick through
 * CheckIsCanShowAD. Each try needs a valid line index, no open windows and the line's y strictly
 * between bottomPoint and topPoint. Once the view is shown, an 8-tick countdown or
 * CloseCrossExtension hides it, and the show countdown restarts with a random length. The flags
 * show_EndOfDownTime and isShow tell each looping coroutine when to stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeadLine_CrossExtension : MonoBehaviour
{
    public Transform topPoint;
    public Transform bottomPoint;

    bool show_EndOfDownTime = false;
    bool isShow = false;

    int show_DownTime = 60;
    int close_DownTime = 8;

    int x = 0;
    int y = 0;
    void Start()
    {
        StartCoroutine(Show_DownTime());
    }

    /// <summary>
    /// 显示倒计时
    /// </summary>
    /// <returns></returns>
    IEnumerator Show_DownTime()
    {
        while (show_DownTime > 0)
        {
            // WaitForSeconds runs on scaled time, so one tick stays about one real second: at
            // timeScale 2 it waits 2 scaled seconds, which pass in one real second.
            yield return new WaitForSeconds(1 * Time.timeScale);
            show_DownTime--;
            if (show_DownTime <= 0)
            {
                show_EndOfDownTime = true;
                // If this first try succeeds, it clears show_EndOfDownTime, so the
                // CheckIsCanShowAD loop started next exits without retrying.
                Show_JudgeProductionlineIsUnLock();
                StartCoroutine(CheckIsCanShowAD());
                StopCoroutine(Show_DownTime());
            }
        }
    }

    /// <summary>
    /// 展示引导,判断流水线解锁
    /// </summary>
    public void Show_JudgeProductionlineIsUnLock()
    {
        if (show_EndOfDownTime)
        {
            int unLockIndex = GameAlgorithm.GetMinProductLineUnLockLevel();
            // A result of -1 is treated as no line to point at; the view check also fills the x
            // and y fields used just below.
            if(unLockIndex!=-1 && Config.windowsCount==0 && Show_IsTheProductionLineInView(unLockIndex))
            {
                // Clearing the flag ends the CheckIsCanShowAD retry loop at its next check.
                show_EndOfDownTime = false;
                StopCoroutine(CheckIsCanShowAD());
                SDKSupervisorDemo._ins.ShowFloatView(x, y, true, CrossExtenstionPosition.Main);
                isShow = true;

                StartCoroutine(Close_DownTime());
            }
        }
    }

    public bool Show_IsTheProductionLineInView(int prolineIndex)
    {
        // An out-of-range index returns false and leaves x and y unchanged.
        if(prolineIndex< ADS.Instance._powerStationManager.productLineList.Count)
        {
            y = (int)ADS.Instance._powerStationManager.productLineList[prolineIndex].transform.position.y;
            x = (int)ADS.Instance._powerStationManager.productLineList[prolineIndex].transform.position.x;
            // Both bounds are strict, so a line exactly at bottomPoint or topPoint height counts
            // as out of view; only y is compared.
            if (y - bottomPoint.position.y > 0)
            {
                if (y - topPoint.position.y < 0)
                {
                    return true;
                }
                else
                    return false;
            }
        }
        return false;
    }

    /// <summary>
    /// 检测是否可以显示引导
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckIsCanShowAD()
    {
        while (show_EndOfDownTime)
        {
            yield return new WaitForSeconds(1 * Time.timeScale);
            Show_JudgeProductionlineIsUnLock();
        }
    }

    /// <summary>
    /// 关闭倒计时
    /// </summary>
    /// <returns></returns>
    IEnumerator Close_DownTime()
    {
        // Runs until Close_Operation clears isShow, so an early close also ends this loop.
        while (isShow)
        {
            yield return new WaitForSeconds(1 * Time.timeScale);
            close_DownTime--;
            if (close_DownTime <= 0)
            {
                Close_Operation();
            }
        }
    }

    /// <summary>
    /// Early close that does nothing unless the view is currently shown.
    /// </summary>
    public void CloseCrossExtension()
    {
        if (isShow)
        {
            Close_Operation();
        }
    }
    void Close_Operation()
    {
        isShow = false;
        StopCoroutine(Close_DownTime());
        // Resets the close countdown to 8 so the next showing lasts the full length.
        close_DownTime = 8;

        SDKSupervisorDemo._ins.HideFloatView(CrossExtenstionPosition.Main);
        // The integer Range excludes its maximum, so the next wait is 60 to 119 ticks.
        show_DownTime = UnityEngine.Random.Range(60, 120);
        StartCoroutine(Show_DownTime());
    }
}
