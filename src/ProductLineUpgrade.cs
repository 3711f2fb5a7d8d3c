/*
 * Panel that upgrades or resets one production line. Initialize must run first: it shows the
 * panel, stores the ProductLineIntro, derives state through
 * ProductLineUIEvent.CheckProductlineState and fills every label. Levelup and MangLevelup either
 * charge money and raise the level by one or by several when state is UPGRADE, or run the reset
 * flow when it is RESET. While enabled, the panel listens for money updates and re-evaluates its
 * buttons one frame later. LoopResetButtonState polls once a second until video ads are available,
 * and the close button cancels that polling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using DalmeRex;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ProductLineUpgrade : NormalPanel, IObserver
{
	public Text txt_intro;
	public Text txt_level;
	public Text cost;
	public Text costWithFive;
	public Text txt_fixed;
	public Text txt_fixedFive;
	public Text left_profit;
	public Text right_profit;
	public Text left_capacity;
	public Text right_capacity;
	public Text left_speed;
	public Text right_speed;
	public Text left_entrySpeed;
	public Text right_entrySpeed;
	public Button btn_levelup;
	public Button btn_levelUpWithFive;
	public Text upgradeText;
    public PanelClose closer;
    public GameObject go_upgrade;
    public GameObject go_reset;
    public Image img_icon;
    public Button btn_reset;
    public Text txt_reset;
    public Image img_reset;
    public Sprite[] reset_icons;
    public Button closeButton;
    RectTransform btnLevelUpRectTr;
    /// <summary>
    /// Layout pair: when the five-level button is shown, the main button moves left and shrinks to
    /// 330 wide; otherwise it is centred at 480 wide.
    /// </summary>
    Vector3 btnLevelUpRectTrLeftPos = new Vector3(-200, -431, 0);
    Vector3 btnLevelUpRectTrMediatePos = new Vector3(0, -431, 0);
    Vector2 SmallBtnSide = new Vector2(330, 160);
    Vector2 NormalBtnSide = new Vector2(480, 160);
    public PassAllLevelPanel passPanel;
    private bool hasAD;
    private BigInteger cost_five;
    private string max="Max";
	private ProductLineIntro currentIntro;
	private BigInteger levelUpCost;
    /// <summary>
    /// Set by Initialize and CheckSelfState. It selects the branch in Levelup, MangLevelup,
    /// UpdateUI and LoopResetButtonState.
    /// </summary>
    private ProductLineState state=ProductLineState.LOCK;
    /// <summary>
    /// The setter only changes the reset button's interactability while state is RESET. In other
    /// states the new value is just stored.
    /// </summary>
    public bool HasAD
    {
        get
        {
            return hasAD;
        }

        set
        {
            hasAD = value;
            if (state == ProductLineState.RESET)
            {
                UIUtility.SetButtonInteraction(hasAD, btn_reset, new Text[] { txt_reset }, img_reset);
            }
        }
    }

    private void Awake()
    {
		// Closing refreshes the capacity warning once if an upgrade happened, then clears the
		// flag. It also cancels the LoopResetButtonState polling by its schedule name.
		closeButton.onClick.AddListener (delegate {
			
			if(isLevelUp)
			{
				isLevelUp = false;
				ADS.Instance._canvas_Main_Ctrl.ShowOrHideCapaticyWarningButton();
			}

			GameController._instance.mLogicScheduler.UnSchedule("LoopResetButtonState");
		});
        btnLevelUpRectTr = btn_levelup.GetComponent<RectTransform>();
        // The layout is chosen once here. CheckSelfState and CheckUpgradeFive move the main button
        // later as state changes.
        if (GameController.IsOpenLvUpFiveLvButton())
        {
            btn_levelUpWithFive.gameObject.SetActive(true);
            btnLevelUpRectTr.anchoredPosition = btnLevelUpRectTrLeftPos;
            btnLevelUpRectTr.sizeDelta = SmallBtnSide;
        }
        else
        {
            btn_levelUpWithFive.gameObject.SetActive(false);
            btnLevelUpRectTr.anchoredPosition = btnLevelUpRectTrMediatePos;
            btnLevelUpRectTr.sizeDelta = NormalBtnSide;
        }
    }
    private void OnEnable()
    {
        base.OnEnable();
        GameController.WindowsCount(1);
        // Registered on enable and removed on disable, so money events only reach the panel while
        // it is open.
        Observer.AddListener(this, new UniEventType[] { UniEventType.OnUpdateMoney });
    }

    private void OnDisable()
    {
        Observer.RemoveListener(this);
    }

    public void Initialize(ProductLineIntro intro,bool isFirstOpen=false)
    {
        Show();
		currentIntro = intro;

		// State must be known before UpdateUI and LoopResetButtonState, because both read it.
		state = ProductLineUIEvent.CheckProductlineState(this.currentIntro.level, this.currentIntro.index,  btn_levelup, new Text[] { txt_fixed, cost },null,false);
        LoopResetButtonState();
		
		UpdateUI();
		
		CheckSelfState ();

        if (GameController.IsOpenLvUpFiveLvButton())
         cost_five = GameAlgorithm.ProductLineCostWithFiveLevel(this.currentIntro.level, this.currentIntro.index);

        // Reset counts 0, 1 and 2 each pick an appear event; a count of 3 or more sends none.
        if (isFirstOpen)
        {
            switch (GameController.GetProdcutlineResetCount(currentIntro.index))
            {
                case 0:
                    SDKSupervisorDemo.NewDesignEvent("Reset_Coppery_appear");
                    break;
                case 1:
                    SDKSupervisorDemo.NewDesignEvent("Reset_Silvery_appear");
                    break;
                case 2:
                    SDKSupervisorDemo.NewDesignEvent("Reset_Golden_appear");
                    break;
                default:
                    break;
            }

        }
    }
    void UpdateUI()
    {
		// Stage number is shown 1-based, and the name is looked up in hamsterName by line index.
		txt_intro.text =string.Format("{0} {1}",DalmeRex.LocalizedText.GetCurrentLanguageText("stage"),currentIntro.index+1)+GameAlgorithm.hamsterName[currentIntro.index];
        int resetCount = GameController.GetProdcutlineResetCount(currentIntro.index);
        if(GameController.IsOpenLvUpFiveLvButton())
            cost_five = GameAlgorithm.ProductLineCostWithFiveLevel(currentIntro.level, currentIntro.index);

        txt_level.text = string.Format ("{0} {1}",DalmeRex.LocalizedText.GetCurrentLanguageText("Level"),currentIntro.level)+"/50";

        // Shows the charged price from LevelupCharge, not the base levelupCost, so the label
        // matches what Levelup deducts.
        cost.text = "$" + LevelupCharge(currentIntro.levelupCost).ToUnitDecimal(1);

        txt_fixed.text = string.Format("{0} +1", DalmeRex.LocalizedText.GetCurrentLanguageText("Level"));
        if (GameController.IsOpenLvUpFiveLvButton())
        {
            costWithFive.text = "$" + LevelupCharge(cost_five).ToUnitDecimal(1);
            txt_fixedFive.text = DalmeRex.LocalizedText.GetCurrentLanguageText("Level") + " +" + GameAlgorithm.CountProductlineLvUpNum(currentIntro.level);
        }
        else
        {
            Debug.Log("no five");
        }
		left_profit.text=GameAlgorithm.LevelProfit(currentIntro.level, currentIntro.index).ToUnitDecimal(1);
        left_capacity.text = GameAlgorithm.BatteryCapacity(currentIntro.level, currentIntro.index).ToUnitDecimal(1);
        left_entrySpeed.text = currentIntro.GetSpeedRate(0);
        left_speed.text = currentIntro.GetSpeedRate(0);
        go_reset.SetActive(false);
        go_upgrade.SetActive(true);
        img_icon.enabled = false;


        // At the maximum level, reset_icons is indexed by reset count, so it needs an entry for
        // every count that can reach the RESET or MAX branch.
        if (currentIntro.level == GameAlgorithm.GetProductLineLevelMax())
        {
            right_profit.text = max;
            right_capacity.text = max;
            right_speed.text = max;
            right_entrySpeed.text = max;
            if (state == ProductLineState.RESET)
            {
                go_reset.SetActive(true);
                go_upgrade.SetActive(false);
                img_icon.enabled = true;
                img_icon.sprite = reset_icons[resetCount];
                btn_levelUpWithFive.gameObject.SetActive(false);
                upgradeText.text = "已满足条件，快去强化生产线吧！";
            }
            else if (state == ProductLineState.MAX)
            {
                UIUtility.SetButtonInteraction(false, btn_reset, new Text[] { txt_reset }, img_reset);
                go_reset.SetActive(true);
                go_upgrade.SetActive(false);
                img_icon.enabled = true;
                img_icon.sprite = reset_icons[resetCount];
                btn_levelUpWithFive.gameObject.SetActive(false);
                // The number shown is 10 minus the line's wheel count; for example, 7 wheels shows
                // 3.
                upgradeText.text = "解锁" + (10 - GameController.GetProductLineWheelCount(currentIntro.index)) + "个笼子后，可进行强化";
            }
            else
            {
                upgradeText.text = "满级后可进行强化，提高全局金钱收益";
            }
        }
        else
        {
            upgradeText.text = "满级后可进行强化，提高全局金钱收益";
            // The right column shows the gain of one level, for example LevelProfit(level + 1)
            // minus LevelProfit(level), while entry speed shows the full next-level rate.
            right_profit.text = string.Format("+ {0}", (GameAlgorithm.LevelProfit(currentIntro.level + 1, currentIntro.index) - GameAlgorithm.LevelProfit(currentIntro.level, currentIntro.index)).ToUnitDecimal(1));
            right_capacity.text = string.Format("+ {0}", (GameAlgorithm.BatteryCapacity(currentIntro.level + 1, currentIntro.index) - GameAlgorithm.BatteryCapacity(currentIntro.level, currentIntro.index)).ToUnitDecimal(1));
            right_speed.text = "+ 3%";
			right_entrySpeed.text= currentIntro.GetSpeedRate(1);
        }
    }

    public void Levelup()
    {
        if (state == ProductLineState.UPGRADE)
        {
			// Priced through LevelupCharge, the same function the cost label uses.
			BigInteger _levelupCost = LevelupCharge(currentIntro.levelupCost);

            if (GameController.GetMoney() >=  _levelupCost)
			{
                isLevelUp = true;
				SDKSupervisorDemo._ins.Vibrator ();
				// The payment is sent as a negative amount on OnUpdateMoney, and the upgrade is
				// announced with the line index.
				Observer.Send(this,UniEventType.OnUpdateMoney, -_levelupCost);
                Observer.Send(this, UniEventType.OnProductLineUpgrade, currentIntro.index);
                SDKSupervisorDemo._ins.log2TT("gt_cost_coins", new string[] { "lev","coin_type","method","coin_num","coin_num_unit","coin_left","coin_left_unit" },
                    new string[] { GameController.GetUiLevel().ToString(),"金币","productionLine_levup",
                                   GameController.SplitStr(currentIntro.levelupCost.ToString()),
                                   GameController.ReturnStrLength(currentIntro.levelupCost.ToString()),
                                   GameController.SplitStr(GameController.GetMoney().ToString()),
                                   GameController.ReturnStrLength(GameController.GetMoney().ToString())});
                // UpdateLevel also recomputes levelupCost for the new level, so the UpdateUI call
                // below shows the next price.
                int currentLevel = currentIntro.UpdateLevel(1);

                // Reaching the maximum closes the panel and clears isLevelUp here, so the close
                // button handler does not refresh the warning a second time. Wheel unlocks and
                // UpdateUI still run afterwards.
                if (currentLevel == GameAlgorithm.GetProductLineLevelMax())
                {
                    PassAllLevel();
					closer.Close();
					if(isLevelUp)
					{
						isLevelUp = false;
						ADS.Instance._canvas_Main_Ctrl.ShowOrHideCapaticyWarningButton();
					}
                }
				
					CheckUnlockWleel ();
                UpdateUI();
                MSoundManager.PlaySound("se");
                                
			}

		}
        else if (state == ProductLineState.RESET)
        {
            
            // Skipped while the panel is already closing, so repeated taps during the close do not
            // reset twice.
            if (!closer.Closing)
            {
                ProductlineReset();
            }
            
        }
        // State is rechecked after every tap, whether or not anything was bought.
        CheckSelfState();
    }
    /// <summary>
    /// The price of levels listed at levelupCost, as Levelup and MangLevelup charge it and the
    /// cost labels and buttons show it.
    /// </summary>
    public static BigInteger LevelupCharge(BigInteger levelupCost)
    {
			BigInteger _levelupCost =levelupCost;
			
			// Percentages become per-mille integers before MultiplyBigInteger: 10 becomes 100 and
			// 2.5 becomes 25, while anything below 0.1 truncates to 0.
			if(Config.moreAccount > 0)
			{
				_levelupCost = levelupCost -GameAlgorithm.MultiplyBigInteger(levelupCost, (int)(Config.moreAccount / 100f * 1000));
			}

            if (GameAlgorithm.hallowData.HallowMoreDiscount > 0)
            {
                // The hallow discount replaces the moreAccount price instead of applying on top of
                // it.
                _levelupCost = levelupCost - GameAlgorithm.MultiplyBigInteger(levelupCost, (int)(GameAlgorithm.hallowData.HallowMoreDiscount / 100f * 1000));
            }

            // The multiplier is looked up by GameController.GetMaxProductLineLevel(), not by this
            // line's level. When no data is returned, the discounted price stands unchanged.
            MutilPowerData powerData = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
            if (powerData != null)
            {
                // Scales by a per-mille multiplier: costTypeMulti 1.5 gives cost * 1500 / 1000.
                _levelupCost = (_levelupCost * (int)(powerData.costTypeMulti * 1000)) / 1000;
            }
        return _levelupCost;
    }

    void PassAllLevel()
    {
        // Only the last line in the manager's list, and only before its first reset, opens the
        // pass panel.
        if (currentIntro.index == (ADS.Instance._powerStationManager.productLineList.Count - 1) && currentIntro.line.reset == 0)
        {
            passPanel.Init();
        }
    }

    /// <summary>
    /// 生产线一次升级5级
    /// </summary>
	public void MangLevelup()
	{
		if (state == ProductLineState.UPGRADE)
		{
            // The level count is taken before paying, so it matches the "+N" label that UpdateUI
            // built from the same level.
            int lvUpLv = GameAlgorithm.CountProductlineLvUpNum(currentIntro.level);

            // Same pricing as LevelupCharge, applied to cost_five. cost_five is only filled when
            // the five-level button feature is on.
            BigInteger _levelupCost = cost_five;
            if (Config.moreAccount > 0)
			{
				_levelupCost = cost_five - GameAlgorithm.MultiplyBigInteger(cost_five, (int)(Config.moreAccount / 100f * 1000));
			}

            if (GameAlgorithm.hallowData.HallowMoreDiscount > 0)
            {
                _levelupCost = cost_five - GameAlgorithm.MultiplyBigInteger(cost_five, (int)(GameAlgorithm.hallowData.HallowMoreDiscount / 100f * 1000));
            }

            MutilPowerData powerData = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
            if(powerData != null)
            {
                _levelupCost = (_levelupCost * (int)(powerData.costTypeMulti * 1000)) / 1000;
            }

			if (GameController.GetMoney() >=  _levelupCost)
			{
				isLevelUp = true;
				SDKSupervisorDemo._ins.Vibrator ();
				Observer.Send(this,UniEventType.OnUpdateMoney, -_levelupCost);
                // A separate event type from single upgrades, carrying the line index.
                Observer.Send(this, UniEventType.OnProductLineUpgradeWithFive, currentIntro.index);
				SDKSupervisorDemo._ins.log2TT ("gt_cost_coins", new string[]{ "lev","coin_type","method","coin_num","coin_num_unit","coin_left","coin_left_unit" }
                    , new string[]{ GameController.GetUiLevel().ToString(),"金币","productionLine_levup",
                                    GameController.SplitStr(cost_five.ToString()),
                                    GameController.ReturnStrLength(cost_five.ToString()),
                                    GameController.SplitStr(GameController.GetMoney().ToString()),
                                    GameController.ReturnStrLength(GameController.GetMoney().ToString())});
                int currentLevel = currentIntro.UpdateLevel(lvUpLv);
                // Uses >= because a jump of several levels can land on or past the maximum.
                if (currentLevel >= GameAlgorithm.GetProductLineLevelMax())
                {
                    PassAllLevel();
                    closer.Close();
					if(isLevelUp)
					{
						isLevelUp = false;
						ADS.Instance._canvas_Main_Ctrl.ShowOrHideCapaticyWarningButton();
					}
                }

					CheckUnlockWleel ();
                UpdateUI();
                MSoundManager.PlaySound("se");

			}

		}
		else if(state == ProductLineState.RESET)
		{

            if (!closer.Closing)
            {
                ProductlineReset();
            }

		}
		CheckSelfState ();
	}

	public void CheckUnlockWleel(){

		if(currentIntro.level >= 50 && currentIntro.line.index == 0 && GameController.GetCurrentLineResetCount(0)==0)
		{
			SDKSupervisorDemo.NewDesignEvent("newPlayer_line1_lv50");
            SDKSupervisorDemo._ins.log2TT("gt_guide", new string[] { "lev", "guide_id", "guide_name" },
                new string[] { GameController.GetUiLevel().ToString(), "110", "productLine1_max" });
        }
        if (GameController.IsOpenUnlockWleelByProductlineLvUp())
        {
            int prodLvInterval = GameAlgorithm.ProductLineUnlockWheelInterval();
            // The cap of 10 is checked once before the loop, not inside it.
            if (currentIntro.line.unlockCount < 10)
            {
                // Example with interval 5, level 12 and unlockCount 1: 12 / 5 = 2, minus 1 gives
                // 1, so the loop runs twice. A result of 0 still runs it once.
                int needToUnlockWheels = (currentIntro.level / prodLvInterval) - (currentIntro.line.unlockCount);
                if (needToUnlockWheels >= 0)
                {
                    for (int i = 0; i < needToUnlockWheels + 1; i++)
                    {
                        currentIntro.line.UnlockWheel();
                    }
                }
            }
        }
    }

    void ProductlineReset()
    {
        MSoundManager.PlaySound("se");
        // Read before GameController.ProductlineReset, so 0 means this is the first reset.
        int resetCount = GameController.GetProdcutlineResetCount(currentIntro.index);

        if (resetCount == 0)
        {
            if (currentIntro.index == 0)
            {
                SDKSupervisorDemo._ins.log2TT("gt_guide", new string[] { "lev", "guide_id", "guide_name" },
                    new string[] { GameController.GetUiLevel().ToString(), "111", "productLine1_reset" });
            }
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" },
                        new string[] { GameController.GetUiLevel().ToString(), "video", "升级物品", "reset_Coppery", currentIntro.line.index.ToString(), currentIntro.line.index.ToString() });
        }
        else if (resetCount == 1)
        {
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" },
                       new string[] { GameController.GetUiLevel().ToString(), "video", "升级物品", "reset_Silvery", currentIntro.line.index.ToString(), currentIntro.line.index.ToString() });
        }
        else if (resetCount == 2)
        {
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" },
                       new string[] { GameController.GetUiLevel().ToString(), "video", "升级物品", "reset_Golden", currentIntro.line.index.ToString(), currentIntro.line.index.ToString() });
        }

        SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "升级物品", "reset", "0", "0" });
        GAClick();
        // Global reset state is changed first, then the line object itself.
        GameController.ProductlineReset (currentIntro.index);
		currentIntro.line.ProductlineReset ();
        GAADs ();
		// The callback is assigned before Close so it applies to this close.
		closer._callback = new CommonWorkFlow.Callback (delegate {
			MSoundManager.PlaySound ("metal");
		});
		closer.Close ();
		SDKSupervisorDemo._ins.log2TT ("gt_ad_show_end", new string[]{ "lev","ad_type","ad_position_type","ad_position","ad_reason" }, 
            new string[]{ GameController.GetUiLevel().ToString(),"video","升级物品","reset","0" });

		ADS.Instance._canvas_Main_Ctrl.ShowOrHideCapaticyWarningButton ();
    }

    void GAClick()
    {
        string resetStageStr = string.Empty;
        int resetCount = GameController.GetProdcutlineResetCount(currentIntro.index);
        // Adds one to name the reset about to happen: a stored count of 0 becomes 1, which maps to
        // "Coppery".
        resetCount++;
        if (resetCount == 1)
            resetStageStr = "Coppery";
        else if (resetCount == 2)
            resetStageStr = "Silvery";
        else if (resetCount == 3)
            resetStageStr = "Golden";

        SDKSupervisorDemo.NewDesignEvent("Reset_"+ resetStageStr + "_Click");
    }

    void GAADs()
    {
        string resetStageStr = string.Empty;
        SDKSupervisorDemo.NewDesignEvent("Reset_"+ resetStageStr + "_Ads");
    }

	string FormatRate(int rate,int level,int offset){

		// For rate 3, level 10 and offset 1: 100 + 3 × 11 = 133, shown as "133%".
		return (100+rate*(level+offset)).ToString()+"%";
	}

    public void UniEventHandler(UniEventArgs arg)
    {
        // Only money updates are handled. The check is delayed, not run inline.
        if (arg.eventType == UniEventType.OnUpdateMoney)
        {
            StartCoroutine(DelayCheckInteractable());
        }
    }

	IEnumerator DelayCheckInteractable()
	{
		// Yields one frame, so the state check runs after the event handler has returned.
		yield return 0;
		CheckSelfState ();
	}
    /// <summary>
    /// 生产线状态检测
    /// </summary>
    void CheckSelfState()
    {
        // Recomputed from the current level and index, passing the main button and its two labels
        // exactly as Initialize does.
        state = ProductLineUIEvent.CheckProductlineState(this.currentIntro.level, this.currentIntro.index, btn_levelup, new Text[] { txt_fixed, cost }, null, false);
        if (GameController.IsOpenLvUpFiveLvButton())
        {
            CheckUpgradeFive(this.currentIntro.level, this.currentIntro.index);
        }
        // At MAX the cost label shows the enum name through ToString. The five-level button is
        // hidden and the main button is centred, while its size is left unchanged.
        if (state == ProductLineState.MAX)
        {
            cost.text = state.ToString();
            if (GameController.IsOpenLvUpFiveLvButton())
            {
                btn_levelUpWithFive.gameObject.SetActive(false);
                btnLevelUpRectTr.anchoredPosition = btnLevelUpRectTrMediatePos;
            }
        }
    }

    /// <summary>
    /// The parameters are not used; the price comes from cost_five.
    /// </summary>
    void CheckUpgradeFive(int level, int lineIndex)
    {
        BigInteger _levelupCost = cost_five;
        if (Config.moreAccount > 0)
        {
            _levelupCost = cost_five - GameAlgorithm.MultiplyBigInteger(cost_five, (int)(Config.moreAccount / 100f * 1000));
        }

        if (GameAlgorithm.hallowData.HallowMoreDiscount > 0)
        {
            _levelupCost = cost_five - GameAlgorithm.MultiplyBigInteger(cost_five, (int)(GameAlgorithm.hallowData.HallowMoreDiscount / 100f * 1000));
        }
        MutilPowerData powerData = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
        if (powerData != null)
        {
            _levelupCost = (_levelupCost * (int)(powerData.costTypeMulti * 1000)) / 1000;
        }
        // The button is interactable only when money covers the discounted and multiplied
        // five-level price.
        if (GameController.GetMoney() >= _levelupCost)
        {
            UIUtility.SetButtonInteraction(true, btn_levelUpWithFive, new Text[] { txt_fixedFive, costWithFive });
        }
        else {
            UIUtility.SetButtonInteraction(false, btn_levelUpWithFive, new Text[] { txt_fixedFive, costWithFive });
        }

        // When upgrading becomes possible again, the five-level button is shown again and the main
        // button moves back to the left.
        if (GameController.IsOpenLvUpFiveLvButton() && state == ProductLineState.UPGRADE)
        {
            if (!btn_levelUpWithFive.gameObject.activeSelf)
            {
                btn_levelUpWithFive.gameObject.SetActive(true);
            }
            btnLevelUpRectTr.anchoredPosition = btnLevelUpRectTrLeftPos;
        }
    }
	/// <summary>
	/// 轮询检测 无视频广告时每秒检测一次
	/// </summary>
	public void LoopResetButtonState()
	{
        // With video ads available, this logs a button-show event for reset counts 0 to 2 while in
        // RESET and schedules nothing further. Otherwise it reschedules itself after 1 s under the
        // name the close button cancels.
        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            if (state == ProductLineState.RESET)
            {
                int resetCount = GameController.GetProdcutlineResetCount(currentIntro.index);
                if (resetCount == 0)
                {
                    SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" },
                        new string[]{ GameController.GetUiLevel().ToString(), "video", "升级物品", "reset_Coppery", currentIntro.index.ToString(), currentIntro.index.ToString() });
                }
                else if (resetCount == 1)
                {
                    SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" },
                        new string[]{ GameController.GetUiLevel().ToString(), "video", "升级物品", "reset_Silvery", currentIntro.index.ToString(), currentIntro.index.ToString() });
                }
                else if (resetCount == 2)
                {
                    SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" },
                        new string[]{ GameController.GetUiLevel().ToString(), "video", "升级物品", "reset_Golden", currentIntro.index.ToString(), currentIntro.index.ToString() });
                }
            }
        }
        else
        {
            GameController._instance.mLogicScheduler.Schedule(LoopResetButtonState, 1f, "LoopResetButtonState");
        }
    }
}
