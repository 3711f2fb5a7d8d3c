/*
 * Runs the offline-earnings popup: Initialize stores the earned profit and fills the labels, and
 * Collect or the loading-countdown path hands a scale to CollectAction. CollectAction turns the
 * scale into money and experience, applies the production-line multipliers, broadcasts both
 * amounts, logs analytics and closes the panel. The HasAD setter keeps the double button's look in
 * step with ad availability. The static showing flag is raised by Initialize and cleared by
 * OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class OfflinePanel : NormalPanel
{
    public Text txt_money;

    public Text tip_money_x1;
    public Text tip_money_x2;

    /// <summary>
    /// Static, so other code can ask whether a popup is up without a reference to the panel.
    /// </summary>
    public static bool showing = false;

    public Button btn_double;
    public Button btn_Close;

    private Animation btn_DoubleAniamtion;
    public Text txt_double;
    public Image img_double;

    public PanelClose closer;

    public Transform loadingAds;
    public Text CountLoadingTimeSecond;

    private bool hasAD = false;

    /// <summary>
    /// Set by Initialize and read by every CollectAction call, so Initialize must run before any
    /// collect path.
    /// </summary>
    private BigInteger profit;

    /// <summary>
    /// Accumulates frame time in BeginLoadingAds. Each time it reaches one second, the countdown
    /// steps down by one and this resets to zero.
    /// </summary>
    private float checkVedioTime = 0.1f;

    /// <summary>
    /// Seconds left on the ad-loading countdown. OpenLoadingAdsUI and the single-collect path both
    /// reset it to 10.
    /// </summary>
    private float countTime = 10f;//IOS 10S

    /// <summary>
    /// Gates BeginLoadingAds. It is raised by OpenLoadingAdsUI and lowered when an ad arrives or
    /// the countdown runs out.
    /// </summary>
    private bool isBeginLoingAds = false;

    private void Awake()
    {
        btn_DoubleAniamtion = btn_double.GetComponent<Animation>();
    }

    private void Update()
    {
    }

    #region HasAD
    public bool HasAD
    {
        get { return hasAD; }
        set
        {
            // Setting false always disables the button. Setting true enables it only if it is not
            // already interactable.
            hasAD = value;
            if (hasAD)
            {
                if (!btn_double.interactable)
                {
                    UIUtility.SetButtonInteraction(true, btn_double, new Text[] { txt_double }, img_double);
                }
                if (btn_DoubleAniamtion != null)
                {
                    btn_DoubleAniamtion.Play();
                }
            }
            else
            {
                if (btn_DoubleAniamtion != null)
                {
                    btn_DoubleAniamtion.Stop();
                    // Stopping the animation leaves the button at whatever scale the current frame
                    // had, so the scale is reset by hand.
                    btn_DoubleAniamtion.transform.localScale = Vector2.one;
                }
                UIUtility.SetButtonInteraction(false, btn_double, new Text[] { txt_double }, img_double);
            }
        }
    }
    #endregion

    #region Initialize

    public void Initialize(BigInteger _profit)
    {
        GameController._instance.HideButtonAtFirst(btn_Close, 1f);
        GameController.WindowsCount(1);//弹窗++
        // The main label shows three decimal places. The tips show one, and the second tip is the
        // tripled amount that the ad reward pays.
        txt_money.text = "$" + _profit.ToUnitDecimal(3);
        tip_money_x1.text = _profit.ToUnitDecimal(1);
        tip_money_x2.text = (_profit * 3).ToUnitDecimal(1);
        profit = _profit;
        SDKSupervisorDemo.NewDesignEventNoTimeCheck("OffLine_Appear");
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "offline" });
        // Raised last, after the labels and logging are done.
        showing = true;
    }

    #endregion

    #region Collect

    public void Collect(int scale)
    {
        // When scale is 2 but hasAD is false, nothing happens and the panel stays open. Any scale
        // other than 2 collects the single amount.
        if (scale == 2)
        {
            if (hasAD)
            {
                SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" }, new string[] { GameController.GetUiLevel().ToString(), "vedio", "多倍奖励", "offline", "0", "0" });
                SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "offline", "0", "0" });
                SDKSupervisorDemo.NewDesignEvent("OffLine_x2Click_ADS");
                CollectAction(2);
                ADS.Instance.PlayAnimation_Gather(1);
                SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "offline", "0" });
                return;
            }
        }
        else
        {
            SDKSupervisorDemo.NewDesignEventNoTimeCheck("OffLine_Close");
            CollectAction(1);
            // Single collection also resets the ad countdown to its full 10 seconds.
            countTime = 10f;
            ADS.Instance.PlayAnimation_Gather(0);
        }
    }

    public void OpenLoadingAdsUI()
    {
        loadingAds.gameObject.SetActive(true);
        CountLoadingTimeSecond.text = 10 + string.Empty;
        countTime = 10f;
        checkVedioTime = 0f;
        isBeginLoingAds = true;
    }

    public void CloseLoadingAdsUI()
    {
        loadingAds.gameObject.SetActive(false);
        CountLoadingTimeSecond.text = 0 + string.Empty;
    }

    public void BeginLoadingAds()
    {
        // Does nothing until OpenLoadingAdsUI has raised the flag. It must be called every frame
        // to advance the countdown.
        if (isBeginLoingAds)
        {
            checkVedioTime += Time.deltaTime;
            if (checkVedioTime >= 1f)
            {
                countTime--;
                Debug.LogError("countTime" + countTime);
                // countTime counts down from 10 in whole steps, so the cast only drops the zero
                // fraction. For example, after three ticks the label shows 7.
                CountLoadingTimeSecond.text = ((int)countTime).ToString();
                checkVedioTime = 0f;
                //视频
                if (SDKSupervisorDemo._ins.HasVideoADS)
                {
                    // The flag is lowered before collecting, so the reward is granted only once
                    // per OpenLoadingAdsUI.
                    isBeginLoingAds = false;
                    loadingAds.gameObject.SetActive(false);
                    SDKSupervisorDemo.NewDesignEvent("OffLine_x2Click_ADS");
                    SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "offline", "0", "0" });
                    SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "offline", "0" });
                    Debug.LogError("offline callback execute");
                    // Scale 2 is the ad reward, which CollectAction turns into three times the profit.
                    CollectAction(2);
                }
                // This check also runs on the tick that collected the ad reward. It hides the
                // loading UI once ten ticks have gone by.
                if (countTime <= 0)
                {
                    CloseLoadingAdsUI();
                    isBeginLoingAds = false;
                    return;
                }
            }
        }
        
    }

    /// <summary>
    /// The last granted money and experience, kept after the panel closes.
    /// </summary>
    private BigInteger lastProfit;
    private BigInteger lastExp;
    /// <summary>
    /// 领取动作:1 2
    /// </summary>
    private void CollectAction(int scale)
    {
        #region Reward
        // Because scale 2 is rewritten to 3 here, later checks on scale see 1 or 3.
        if (scale == 2)
        {
            scale = 3;//IOS 玩牛逼的加钱手段
        }
        lastProfit = profit * scale;
        lastExp = lastProfit;
        MutilPowerData m = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
        if (m != null)
        {
            // The multiplier is truncated to thousandths and applied as multiply-then-divide on
            // the BigInteger. With profit 100 and scale 3, 300 × 1500 / 1000 gives 450 for a 1.5
            // multiplier. A multiplier of 1.2345 becomes 1234.
            lastProfit = lastProfit * (int)(m.profitTypeMulti * 1000) / 1000;
            lastExp = lastExp * (int)(m.expTypeMulti * 1000) / 1000;
        }

        DalmeRex.Observer.Send(this, UniEventType.OnUpdateMoney, lastProfit);
        DalmeRex.Observer.Send(this, UniEventType.OnUpdateExperience, lastExp);

        CommonWorkFlow.SoundManager.MSoundManager.PlaySound("getGold", 1f);
        // The logged amounts are profit × scale, taken before the multipliers, so they can differ
        // from what was actually sent.
        if (scale == 2 || scale == 3)
        {
            SDKSupervisorDemo._ins.log2TT("gt_scene_levup", new string[] { "lev", "scene_id", "scene_lev", "get_exp", "get_exp_unit", "method", "scene_aflev", "reset" }, new string[] { GameController.GetLevel().ToString(), "1", GameController.GetLevel().ToString(), GameController.SplitStr((profit * scale).ToString()), GameController.ReturnStrLength((profit * scale).ToString()), "离线收益多倍", (GameController.GetExpPercent() / 100) < 1 ? GameController.GetLevel().ToString() : (GameController.GetLevel() + 1).ToString(), "0" });
            SDKSupervisorDemo._ins.log2TT("gt_get_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new string[] { GameController.GetUiLevel().ToString(), "金币", "offline_award_ad", GameController.SplitStr((profit * scale).ToString()), GameController.ReturnStrLength((profit * scale).ToString()), GameController.SplitStr(GameController.GetMoney().ToString()), GameController.ReturnStrLength(GameController.GetMoney().ToString()) });
        }
        else
        {
            SDKSupervisorDemo._ins.log2TT("gt_scene_levup", new string[] { "lev", "scene_id", "scene_lev", "get_exp", "get_exp_unit", "method", "scene_aflev", "reset" }, new string[] { GameController.GetLevel().ToString(), "1", GameController.GetLevel().ToString(), GameController.SplitStr((profit * scale).ToString()), GameController.ReturnStrLength((profit * scale).ToString()), "离线收益单倍", (GameController.GetExpPercent() / 100) < 1 ? GameController.GetLevel().ToString() : (GameController.GetLevel() + 1).ToString(), "0" });
            SDKSupervisorDemo._ins.log2TT("gt_get_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new string[] { GameController.GetUiLevel().ToString(), "金币", "offline_award_normal", GameController.SplitStr(profit.ToString()), GameController.ReturnStrLength(profit.ToString()), GameController.SplitStr(GameController.GetMoney().ToString()), GameController.ReturnStrLength(GameController.GetMoney().ToString()) });
        }
        // The method is recorded only once, while it is still empty and the experience percentage
        // is 100 or more.
        if (Config.headline_Method == string.Empty && (GameController.GetExpPercent() / 100) >= 1)
        {
            if (scale == 2 || scale == 3)
            {
                Config.headline_Method = "offline_award_ad";
            }
            else
            {
                Config.headline_Method = "offline_award_normal";
            }
        }
        // Every collect path ends here, so the panel closes after any reward is granted.
        closer.Close();
        #endregion
    }
    #endregion

    private void OnDisable()
    {
        showing = false;
    }

    /// <summary>
    /// Same reward and logging as the ad branch of Collect, but without the click logging or the
    /// DelayScends call.
    /// </summary>
    private void CollectWithAdReward()
    {
        CollectAction(2);
        ADS.Instance.PlayAnimation_Gather(1);
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "offline", "0" });
    }

    private void OnVideoAdCallback()
    {
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "offline", "0" });
        Debug.LogError("offline callback execute");
        CollectAction(2);
    }
}
