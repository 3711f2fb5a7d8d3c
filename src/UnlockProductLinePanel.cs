/*
 * Shows the offer to unlock one production line. Initialize must be called first: it stores the
 * line and the completion callback, computes the cost and fills the cost text, hamster name, icon
 * and wheel sprite. UnlockProduct checks money against the cost, opens the line through OpenLine,
 * sends a negative money update, runs the callback one frame later and starts the closer's shrink
 * animation. CheckState enables the buy button only when money covers the cost and the previous
 * line has a nonzero level. It is rerun a frame after an OnDontLeaveGun event.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using DalmeRex;

[DisallowMultipleComponent]
public class UnlockProductLinePanel : NormalPanel, IObserver
{
    public Text txt_cost;

    public PanelClose closer;
    public Button btn;

    public Image wheel;

    public Image hamsterIcon;
    public Text hamsterText;
    public NewHamsterShowing newHamsterShowing;

    private ProductLine line;
    private BigInteger unlockCost;

    private Action onUnlocked;

    void Start()
    {
        // Listening starts in Start, so events are handled only after the panel has been enabled
        // at least once; the handler also ignores them while the panel is inactive.
        Observer.AddListener(this, UniEventType.OnDontLeaveGun);
    }

    public void Initialize(ProductLine _line, Action _onUnlocked, Sprite spr_wheel)
    {
        GameController.WindowsCount(1);
        Show();
        line = _line;
        onUnlocked = _onUnlocked;
        unlockCost = GameAlgorithm.ProductLineUnlockCost(line.index);
        MutilPowerData MPD = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
        if (MPD != null)
        {
            // The multiplier truncates when scaled and the division truncates too; for example,
            // 1.2345 becomes 1234, so a base cost of 1000 becomes 1234.
            unlockCost = unlockCost * (int)(MPD.costTypeMulti * 1000) / 1000;
        }
        UpdateUI();

        // The icon is set only for indices inside the sprite list, and the name also needs the
        // name list to reach that index.
        if (line.index < GameAlgorithm.hamsterRunSpriteList.Count)
        {
            if (line.index < GameAlgorithm.hamsterName.Count)
            {
                hamsterText.text = GameAlgorithm.hamsterName[line.index];
            }
            hamsterIcon.sprite = GameAlgorithm.hamsterRunSpriteList[line.index];
        }

        wheel.sprite = spr_wheel;
        CheckState();
    }

    // 更新UI 解封产线按钮显示
    void UpdateUI()
    {
        txt_cost.text = unlockCost.ToUnitDecimal(1);
    }

    public void UnlockProduct()
    {
        // The cost is recomputed at click time because the max line level may have changed since
        // Initialize; with no multiplier data, the earlier cost is kept.
        MutilPowerData MPD = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
        if (MPD != null)
        {
            // Multiplier is applied in thousandths: a multiplier of 1.25 gives cost * 1250 / 1000.
            unlockCost = GameAlgorithm.ProductLineUnlockCost(line.index) * (int)(MPD.costTypeMulti * 1000) / 1000;
        }

        // Without enough money nothing changes and only the click sound below plays.
        if (GameController.GetMoney() >= unlockCost)
        {
            OpenLine(line);

            Observer.Send(this, UniEventType.OnUpdateMoney, -unlockCost);
            SDKSupervisorDemo._ins.log2TT("gt_cost_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit"},
                new string[] { GameController.GetUiLevel().ToString(), "金币", "productionLine_unlcok", GameController.SplitStr(unlockCost.ToString()), GameController.ReturnStrLength(unlockCost.ToString()), GameController.SplitStr(GameController.GetMoney().ToString()), GameController.ReturnStrLength(GameController.GetMoney().ToString()) });
            // The callback is deferred one frame by a coroutine on this object, after the line has
            // been opened and the money update sent.
            StartCoroutine(DelayInvok());
            closer.Close();
            SDKSupervisorDemo._ins.Vibrator();
        }
        SoundManager.MSoundManager.PlaySound("se");
    }

    public void OpenLine(ProductLine currentLine)
    {
        if (currentLine.index == 1)
        {
            SDKSupervisorDemo.NewDesignEvent("newPlayer_line2_unlock");
            SDKSupervisorDemo._ins.log2TT("gt_guide", new string[] { "lev", "guide_id", "guide_name" },
                new string[] { GameController.GetUiLevel().ToString(), "107", "productLine2_unlock" });
        }
        else if (currentLine.index == 2)
        {
            SDKSupervisorDemo.NewDesignEvent("newPlayer_line3_unlock");
        }

        // 关闭产线解封推送
        ADS.Instance._headLine_CrossExtension.CloseCrossExtension();

        if (currentLine.index > 0 && (currentLine.index - 1) < ADS.Instance._userData.hamsterIntroductionLevelList.Count)
        {
            ADS.Instance._userData.hamsterIntroductionLevelList[currentLine.index - 1] = IntroductionHamsterState.canOpen;
            ADS.Instance._uIHamster_IntroductionPanel.UpdateOneHamsterItem(currentLine.index - 1);
            ADS.Instance._canvas_Main_Ctrl.ShowOrHideRedPoint_HamsterIntroduction();
            GameController.UpdateHamsterIntroductionProfit();
        }
        
        SDKSupervisorDemo._ins.FBDataUnlock(currentLine.index);
        currentLine.OpenThisProductLine(true);
        // The name is passed only when the hamster data list covers the index; otherwise an empty
        // name is used.
        if (GameAlgorithm._hamsterDataList != null && GameAlgorithm._hamsterDataList.data != null)
        {
            if (currentLine.index < GameAlgorithm._hamsterDataList.data.Count)
            {
                newHamsterShowing.Initialize(currentLine.index, wheel.sprite, currentLine.GetHamsterSp(), currentLine.GetAnimatorController(), GameAlgorithm.hamsterName[currentLine.index]);
            }
            else
            {
                newHamsterShowing.Initialize(currentLine.index, wheel.sprite, currentLine.GetHamsterSp(), currentLine.GetAnimatorController(), string.Empty);
            }
        }
        else
        {
            newHamsterShowing.Initialize(currentLine.index, wheel.sprite, currentLine.GetHamsterSp(), currentLine.GetAnimatorController(), string.Empty);
        }

        Observer.Send(this, UniEventType.OnProductLineUnlock, currentLine.index);

        ADS.Instance._powerStationManager.UpdateAllProductProfit();

        ADS.Instance._canvas_Main_Ctrl.ShowOrHideCapaticyWarningButton();
    }

    IEnumerator DelayInvok()
    {
        yield return 0;
        onUnlocked.Invoke();
    }

    // 解锁倉室消耗
    bool CheckCost()
    {
        if (GameController.GetMoney() >= unlockCost)
        {
            return true;
        }

        return false;
    }

    public void UniEventHandler(UniEventArgs arg)
    {
        switch (arg.eventType)
        {
            case UniEventType.OnDontLeaveGun:
                if (gameObject.activeSelf)
                {
                    int lastLine = line.index - 1;
                    if (lastLine >= 0)
                    {
                        if (GameController.GetUnlockLineWatchCount(lastLine) > 0)
                        {
                            StartCoroutine(DelayUpdate());
                        }
                    }
                    else
                    {
                        Debug.Log(lastLine);
                    }
                }
                break;
            default:
                break;
        }
    }

    IEnumerator DelayUpdate()
    {
        yield return 0;
        CheckState();
    }
    void CheckState()
    {
        if (CheckCost())
        {
            UIUtility.SetButtonInteraction(true, btn, new Text[] { txt_cost }, null);
        }
        else
        {
            UIUtility.SetButtonInteraction(false, btn, new Text[] { txt_cost }, null);
        }
        // 等级小于1灰显
        if (GameController.GetProductLineLevel(line.index - 1) == 0)
        {
            UIUtility.SetButtonInteraction(false, btn, new Text[] { txt_cost }, null);
        }
    }
}
