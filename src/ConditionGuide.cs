/*
 * Shows a looping hint animation for one early-game action and removes itself once that action
 * happens. On enable, past level 5 or during the flow guide, it destroys itself at once. Otherwise
 * it restores its saved anchored position, restarts the bounce tween, logs a start event for
 * level-up and random-buff hints, and subscribes to game events. UniEventHandler completes the
 * hint only when the event matches `type` (and, for product lines, the right index) while the
 * object is active: it reports completion to GameController and destroys the object. OnDisable
 * pauses the tween and unsubscribes, so an inactive hint gets no events.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DalmeRex;

/// <summary>
/// 条件引导，见GuideType.cs
/// </summary>
public class ConditionGuide : MonoBehaviour, IObserver
{
    /// <summary>
    /// Selects which UniEventHandler case can complete this hint; left as UnKonw, no case matches,
    /// so no event ever completes it.
    /// </summary>
    public ConditionGuideType type = ConditionGuideType.UnKonw;

    public Image img;
    public Tweener tw;
    /// <summary>
    /// Zero means "not yet captured". A layout position of exactly (0,0) looks the same, so it is
    /// simply read again on every enable.
    /// </summary>
    Vector2 pos = Vector2.zero;

    void OnEnable()
    {
        // Past level 5 or during the flow guide, the hint removes itself and starts nothing.
        if (GameController.GetLevel() > 5 || GameController.GetGuideType() == GuideType.FlowGuide)
        {
            Destroy(gameObject);
            return;
        }
        // The first enable stores the layout position, and later enables put it back, so each
        // showing starts from the same spot.
        if (pos == Vector2.zero)
        {
            pos = GetComponent<RectTransform>().anchoredPosition;
        }
        else
        {
            GetComponent<RectTransform>().anchoredPosition = pos;
        }

        // Restarts the bounce from the current image position, so the position reset above must
        // come first.
        Click();

        //跟打点事件
        if (type == ConditionGuideType.LevelUp)
        {
            SDKSupervisorDemo.NewDesignEvent("newPlayer_lvUp_guideStart");
        }
        else if (type == ConditionGuideType.RandomBuff)
        {
            SDKSupervisorDemo.NewDesignEvent("newPlayer_buff_guideStart");
        }



        // Subscription happens last, after the early return, so a hint destroyed at once never
        // listens.
        Observer.AddListener(this, new UniEventType[] { UniEventType.OnLevelup,
            UniEventType.OnStorageUpgrade,
            UniEventType.OnRandombuffClick,
            UniEventType.OnProductLineUpgrade,
            UniEventType.OnProductLineUpgradeWithFive,
            UniEventType.OnProductLineUnlock });
    }

    void OnDisable()
    {
        Stop();

        // Unsubscribing here, and again in OnDestroy, means a deactivated hint stops receiving
        // events until it is enabled again.
        Observer.RemoveListener(this);
    }

    private void OnDestroy()
    {
        Observer.RemoveListener(this);
    }

    protected void Stop()
    {
        if (tw != null)
        {
            tw.Pause();
        }
    }

    public void Click()
    {
        img.enabled = true;
        // Killing the old tween first keeps repeated calls from stacking several animations on the
        // same image.
        tw.Kill();
        // Example: from anchored (100, 200) it moves to (80, 250) in 0.5 s. Yoyo with -1 loops
        // swings back and forth indefinitely, and SetUpdate(true) keeps it moving on unscaled time
        // even when timeScale is 0.
        tw = img.rectTransform.DOAnchorPos(new Vector2(img.rectTransform.anchoredPosition.x - 20, img.rectTransform.anchoredPosition.y + 50), 0.5f);
        tw.SetUpdate(true);
        tw.SetLoops(-1, LoopType.Yoyo);
    }

    public void UniEventHandler(UniEventArgs arg)
    {
        switch (arg.eventType)
        {
            case UniEventType.OnLevelup:
                if (type == ConditionGuideType.LevelUp)
                {
                    if (gameObject.activeSelf)
                    {
                        // Completion is logged as guide 103 only when the hint is actually active.
                        SDKSupervisorDemo._ins.log2TT("gt_guide", new string[] { "lev", "guide_id", "guide_name" }, new string[] { GameController.GetUiLevel().ToString(),"103","guide_LevelUp"});
                        GameController.ConditionLevelupComplete();
                        
                        Destroy(gameObject);
                        
                    }
                    //跟打点事件
                    SDKSupervisorDemo.NewDesignEvent("newPlayer_lvUp_guideEnd");

                    //顶一个红点
                    ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_Diamond();

                    // The end event, diamond red point and sign-in panel call run whenever a
                    // level-up hint gets this event, active or not.
                    ADS.Instance._canvas_Main_Ctrl.AutoShowSignInPanel();
                }
                break;
            case UniEventType.OnStorageUpgrade:
                if (type == ConditionGuideType.StorageUp && gameObject.activeSelf)
                {
                    GameController.ConditionStorageUpComplete();
                    
                        Destroy(gameObject);
                }
                break;
            case UniEventType.OnRandombuffClick:
                if (type == ConditionGuideType.RandomBuff)
                {
                    if (gameObject.activeSelf)
                    {
                        GameController.ConditionRandombuffComplete();
                        Destroy(gameObject);
                    }

                    //跟打点事件
                    SDKSupervisorDemo.NewDesignEvent("newPlayer_buff_guideEnd");
                }
                break;
            case UniEventType.OnProductLineUpgrade:
                if (type == ConditionGuideType.ProductLineUp)
                {
                    int pID = (int)arg.content;  //产品线ID
                    if (gameObject.activeSelf && pID == 0)
                    {
                        GameController.ConditionProductLineUpComplete();
                        
                            Destroy(gameObject);

                        
                    }
                }
                break;
            case UniEventType.OnProductLineUpgradeWithFive:
                if (type == ConditionGuideType.ProductLineUp)
                {
                    int pID = (int)arg.content;  //产品线ID
                    if (gameObject.activeSelf && pID == 0)
                    {
                        GameController.ConditionProductLineUpComplete();
                        
                            Destroy(gameObject);

                    }
                }
                break;
            case UniEventType.OnProductLineUnlock:
                if (type == ConditionGuideType.UnlockProductLine)
                {
                    // Only unlocking the line at index 1 completes the hint.
                    int lineIndex = (int)arg.content;  //第几条产品线 0,1,2
                    if (gameObject.activeSelf && lineIndex == 1)
                    {
                        GameController.ConditionUnlockProductLineCompele();
                        
                            Destroy(gameObject);

                    }
                }
                break;
        }
    }
}
