/*
 * Drives one production line's action button by working out its state (locked, unlockable,
 * upgradable, maxed or resettable) from the line's level, the player's level and money, and the
 * line's reset and wheel counts. That state sets the button's interactability, its localized
 * label, a jitter animation and an optional guide object. Start takes the shared upgrade and
 * unlock panels from PowerStationManager. It registers Observer listeners only while the line is
 * in view and removes them when it leaves. Clicks open the unlock or upgrade panel by state, and
 * incoming events re-run CheckSelfState, some of them one frame later.
 */
using DG.Tweening;
using DalmeRex;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ProductLineUIEvent : KLBehavior, IPointerClickHandler
{
    /// <summary>
    /// 生产线
    /// </summary>
    public ProductLine line;
    /// <summary>
    /// 升级面板
    /// </summary>
    ProductLineUpgrade upgrade;
    /// <summary>
    /// 解锁面板
    /// </summary>
    UnlockProductLinePanel unlockPanel;
    public Button selfButton;
    public Text selfText;

    /// <summary>
    /// Starts as LOCK; CheckSelfState refreshes the label only when the computed state differs, so
    /// Start calls UpdateText itself to cover an unchanged LOCK.
    /// </summary>
    ProductLineState state = ProductLineState.LOCK;
    public ConditionGuide c_productup;
    Animation btnAnimation;
    Tweener tw;
    /// <summary>
    /// Cached in Start from GetProductLineLevelMax and compared with line.level on click to pick
    /// the reset branch.
    /// </summary>
    int max;

    public override void Awake()
    {
        // Moving the label under BtnImg makes it follow the scale changes of the jitter animation,
        // which CheckBtnAnimtion later resets on that same transform.
        btnAnimation = transform.Find("BtnImg").GetComponent<Animation>();      
        selfText.transform.SetParent(btnAnimation.transform);
        
    }

    void Start()
    {
        PowerStationManager pm = Singleton.GetInstance<PowerStationManager>();
        upgrade = pm.upgrade;
        unlockPanel = pm.unlockLinePanel;

        // Re-reads the localized label for the current state whenever the language changes.
        pm.OnLanguageChanged += () =>
        {
            UpdateText();
        };
        // Loops without end (-1) and starts paused.
        tw = transform.DOShakeScale(shakeTime, shakeStrength, 10, 90, true).SetLoops(-1);
        tw.Pause();
        max = GameAlgorithm.GetProductLineLevelMax();

        // Sets the button and state from current data before any listener is registered.
        CheckSelfState();

        // The listening flag keeps repeated in-view callbacks from registering the same listener
        // twice; OutViewAction clears it so events are ignored while off screen.
        line.InViewAction += () =>
        {
            if (!listening)
            {
                listening = true;
                Observer.AddListener(this, UniEventType.OnUpdateMoney, UniEventType.OnProductLineUpgrade,UniEventType.OnProductLineUpgradeWithFive, UniEventType.OnLevelup, UniEventType.OnProductLineUnlock);
            }
        };
        line.OutViewAction += () =>
        {
            if (listening)
            {
                listening = false;
                Observer.RemoveListener(this);
            }
        };

        UpdateText();
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        // Locked lines ignore clicks entirely, with no vibration or sound.
        if (state == ProductLineState.LOCK)
            return;
        SDKSupervisorDemo._ins.Vibrator();
        // At max level in RESET state, the upgrade panel opens in reset mode.
        if (line.level == max && state == ProductLineState.RESET)
        {
            upgrade.Initialize(new ProductLineIntro(line.GetCurrentProductLineName(), line.level, line.index, line), true);
            int _resetNum = GameController.GetProdcutlineResetCount(line.index);
        }
        else if (line.level == 0 && state == ProductLineState.UNLOCK)
        {
            unlockPanel.Initialize(line,()=> 
            {
                CheckSelfState();
            }, line.currentWheel);
        }
        else
        {
            upgrade.Initialize(new ProductLineIntro(line.GetCurrentProductLineName(), line.level, line.index, line),false);
        }

        CommonWorkFlow.SoundManager.MSoundManager.PlaySound("se", 1);
    }

    public override void UniEventHandler(UniEventArgs arg)
    {
        base.UniEventHandler(arg);

        // Upgrade, five-level upgrade and money events defer the check by one frame; level-up and
        // unlock events check at once.
        switch (arg.eventType)
        {
            case UniEventType.OnProductLineUpgrade:
                {
                    StartCoroutine(DelayCheckCheckState());

                    break;
                }
            case UniEventType.OnLevelup:
                {
                    CheckSelfState();
                    break;
                }
            case UniEventType.OnProductLineUnlock:
                {
                    // The event content must be a boxed int line index; only the matching line
                    // refreshes.
                    int index = (int)arg.content;
                    if (index == line.index)
                        CheckSelfState();
                    break;
                }
            case UniEventType.OnProductLineUpgradeWithFive:
            case UniEventType.OnUpdateMoney:
                StartCoroutine(DelayCheckCheckState());
                break;

        }
    }

    IEnumerator DelayCheckCheckState()
    {
        // Yielding 0 resumes on the next frame, so values changed later in the current frame are
        // seen by the check.
        yield return 0;
        CheckSelfState();
    }

    void UpdateText()
    {
        // Labels are looked up by enum name; MAX shows the RESET text instead of its own.
        if(state == ProductLineState.MAX)
        {
            selfText.text = DalmeRex.LocalizedText.GetCurrentLanguageText(ProductLineState.RESET.ToString());
            return;
        }
        selfText.text = DalmeRex.LocalizedText.GetCurrentLanguageText(state.ToString());
    }
    /// <summary>
    /// 检查并更改自己的状态
    /// </summary>
    public void CheckSelfState()
    {
       // Passes a null tween so no tween is toggled, and the button's interactability set inside
       // is read below for the animation and guide.
       ProductLineState productLineState = CheckProductlineState(line.level, line.index, selfButton, new Text[] { selfText },null, false);
        if (productLineState != state)
        {
            state = productLineState;
            UpdateText();
        }
        // The guide is optional; the Unity object check skips all of this when none is assigned.
        if (c_productup)
        {
            // The jitter runs exactly while the button is clickable.
            CheckBtnAnimtion(selfButton.interactable);
            if (selfButton.interactable)
            {
                //生产线升级引导
                if (c_productup.type == ConditionGuideType.ProductLineUp && !GameController.GetConditionProductLineUp()&& state == ProductLineState.UPGRADE )
                {
                    c_productup.gameObject.SetActive(true);
                }

                //解锁产线的引导
                if (c_productup.type == ConditionGuideType.UnlockProductLine && !GameController.GetConditionUnlockProductLine() && state == ProductLineState.UNLOCK&& GameController.GetProductLineLevel(line.index)==0)
                {
                    c_productup.gameObject.SetActive(true);
                }

            }
            else
            {
                //生产线升级引导
                if (c_productup.type == ConditionGuideType.ProductLineUp && !GameController.GetConditionProductLineUp() && state == ProductLineState.UPGRADE)
                {
                    c_productup.gameObject.SetActive(false);
                }
                // Unlike the show branch, hiding doesn't check that the stored line level is 0.
                if (c_productup.type == ConditionGuideType.UnlockProductLine && !GameController.GetConditionUnlockProductLine() && state == ProductLineState.UNLOCK)
                {
                    c_productup.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Stopping leaves the transform at whatever scale the clip reached, so the scale is restored
    /// to one.
    /// </summary>
    void CheckBtnAnimtion(bool isPlay)
    {
        if (isPlay && !btnAnimation.isPlaying)
        {
            btnAnimation.Play("ButtonJitter_ani");
        }
        if (!isPlay && btnAnimation.isPlaying )
        {
            btnAnimation.Stop();
            btnAnimation.transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// 检查生产线状态并设置按钮交互
    /// </summary>
    public static ProductLineState CheckProductlineState(int lineLevel, int lineIndex, Button btn, Text[] txts,Tweener tw,bool isHadLvUpFiveButton)
    {
        //检查生产线进度决定功能
        ProductLineState state = ProductLineState.LOCK;
        //解锁 
        if (lineLevel == 0)
        {
            // The player's level must reach this line's unlock level; below it the line stays LOCK
            // and disabled.
            if (GameController.GetLevel() >= GameAlgorithm.GetProductLineUnlockLevel(lineIndex))
            {
                state = ProductLineState.UNLOCK;
                //钱够了
                if (GameController.GetMoney() >= GameAlgorithm.ProductLineUnlockCost(lineIndex) && GameController.GetProductLineLevel(lineIndex - 1) != 0)
                {                   
                    UIUtility.SetButtonInteraction(true, btn, txts, null);
                }
                else //钱不够
                {                   
                    UIUtility.SetButtonInteraction(false, btn, txts, null);
                }
                // When a tween is given, it plays only while the button is clickable.
                if (tw != null)
                {
                    if (btn.interactable)
                        tw.Play();
                    else
                        tw.Pause();
                }
                return ProductLineState.UNLOCK;
            }
            else
            {
                state = ProductLineState.LOCK;
                UIUtility.SetButtonInteraction(false, btn, txts, null);
                return ProductLineState.LOCK;
            }
        }
        //升级
        else
        {
            // At max level a reset is offered only while fewer than 3 resets were used and the
            // wheel count is exactly 10; for example 2 resets and 10 wheels gives RESET, while 3
            // resets gives MAX with the button disabled.
            if (lineLevel == (GameAlgorithm.GetProductLineLevelMax()))
            {
                state = ProductLineState.MAX;
                //可重置
                if (GameController.GetProdcutlineResetCount(lineIndex)<3&& GameController.GetProductLineWheelCount(lineIndex) == 10)
                {
                    state = ProductLineState.RESET;
                    // A reset is only clickable when a video ad is ready.
                    if (ADS.Instance.hasVideoAD)
                    {
                        UIUtility.SetButtonInteraction(true, btn, txts, null);
                    }
                    else
                    {
                        UIUtility.SetButtonInteraction(false, btn, txts, null);
                    }
                }
                else //不可重置
                {
                    UIUtility.SetButtonInteraction(false, btn, txts, null);
                }
            }
            else
            {
                state = ProductLineState.UPGRADE;
                // The base cost for this level and line passes through LevelupCharge before being
                // compared with the player's money.
                BigInteger nextCost = ProductLineUpgrade.LevelupCharge(GameAlgorithm.ProductLineLevelupCost(lineLevel, lineIndex));
                //钱够了
                if (GameController.GetMoney() >= nextCost)
                {                    
                    UIUtility.SetButtonInteraction(true, btn, txts, null);
                }
                else //钱不够                
                {                   
                    UIUtility.SetButtonInteraction(false, btn, txts, null);
                }
            }

            // Same tween rule as the unlock branch, applied to UPGRADE, RESET and MAX.
            if (tw != null)
            {
                if (btn.interactable)
                    tw.Play();
                else
                    tw.Pause();
            }
            return state;
        }
    }

    /// <summary>
    /// Duration and strength of the shake tween built in Start; public, so they can be set in the
    /// inspector.
    /// </summary>
    public float shakeTime = .1f;
    public float shakeStrength = .1f;
    /// <summary>
    /// True while this component is registered with Observer.
    /// </summary>
    bool listening = false;
}
