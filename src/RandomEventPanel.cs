/*
 * Shows the reward popup for a random event and pays it out as money and experience, at single
 * value or triple value after an ad. Initialize shows the panel and prints the current profit
 * field and three times that value. GetProfitNum fills that field, so it must run first for the
 * text to be current. Closing claims the single reward through GetProfit(1), which recomputes
 * profit and multiplier-adjusted totals before sending update events. Any other scale takes the ad
 * path in ProfitDoubleAction, which reuses the stored profit. Both paths bump the UFO task counter
 * and log analytics events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using DalmeRex;
using CommonWorkFlow;

public class RandomEventPanel : NormalPanel
{
    /// <summary>
    /// 广告是否存在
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
            UIUtility.SetButtonInteraction(hasAD, btn_x2, new Text[] { txt_x5content }, img_video);
        }
    }
    public Text txt_x1, txt_x2, txt_x5content;
    public Button btn_x1, btn_x2, btn_close;
    public Image img_video;
    PanelClose panelClose;
    /// <summary>
    /// 展示的金币数量
    /// </summary>
    public Text txt_Money;
    /// <summary>
    /// 总收获金额
    /// </summary>
    BigInteger profit;
    bool hasAD;

    BigInteger lastProfit;
    BigInteger lastExp;
    private void Awake()
    {
        // Closing the panel counts as taking the single reward.
        btn_close.onClick.AddListener(delegate
        {
            GetProfit(1);
            panelClose.Close();
        });
    }

    public void Initialize()
    {
        // Fetched here, so Initialize must run before the close button is pressed, or Close runs
        // on a null reference.
        panelClose = btn_close.GetComponent<PanelClose>();
        GameController.WindowsCount(1);
        Show();

        txt_Money.text = string.Format("$ {0}", profit.ToUnitDecimal(1));
        txt_x1.text = string.Format("${0}", profit.ToUnitDecimal(1));
        // The second button shows profit times 3, the same factor ProfitDoubleAction pays.
        txt_x2.text = string.Format("${0}", (profit * 3).ToUnitDecimal(1));

        SDKSupervisorDemo.NewDesignEvent("RandomEvent_Click");

    }

    public void GetProfit(int scale)
    {
        //SDK调试代喻位置，获取UFO数量
        TaskPlayerDataIndex tDataIndex = GameAlgorithm.TaskPlayerDataIndex[ETaskType.ufoNum.ToString()];
        tDataIndex.CurrtntInt_taskGoal++;
        GameAlgorithm.TaskPlayerDataIndex[ETaskType.ufoNum.ToString()] = tDataIndex;
        // Only 1 selects the single reward; any other value is treated as the ad reward.
        if (scale == 1)
        {
            #region [飞船动画表现]
            ADS.Instance.PlayAnimation_Gather(0);
            #endregion 
            SDKSupervisorDemo.NewDesignEvent("RandomEvent_x1");
            // Recomputes profit, lastProfit and lastExp, so the events below carry fresh values.
            GetProfitNum();
            Observer.Send(this, UniEventType.OnUpdateMoney, lastProfit);
            Observer.Send(this, UniEventType.OnUpdateExperience, lastExp);
            SoundManager.MSoundManager.PlaySound("getGold", 1);
            //SDK调试代喻位置，关卡信息埋点
            if (Config.headline_Method==string.Empty && GameController.GetExpPercent() / 100f >= 1)
            {
                Config.headline_Method = "offline_randomEvent_normal";
            }
            // scene_aflev reports the next level when the experience percent is at least 100,
            // otherwise the current one.
            SDKSupervisorDemo._ins.log2TT("gt_scene_levup",
            new string[] { "lev", "scene_id", "scene_lev", "get_exp", "get_exp_unit", "method", "scene_aflev", "reset" },
            new string[] { GameController.GetLevel().ToString(), "1", GameController.GetLevel().ToString(), GameController.SplitStr((profit*scale).ToString()),
                GameController.ReturnStrLength((profit * scale).ToString()), "降落伞单倍", GameController.GetExpPercent()/100f<1? GameController.GetLevel().ToString()
                :(GameController.GetLevel()+1).ToString() , "0"});
            //SDK调试代喻位置，金币流控埋点
            SDKSupervisorDemo._ins.log2TT("gt_get_coins",
            new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" },
            new string[] { GameController.GetUiLevel().ToString(), "金币", "randomEvent_normal", GameController.SplitStr(profit.ToString()),
                GameController.ReturnStrLength(profit.ToString()), GameController.SplitStr(GameController.GetMoney().ToString()), GameController.ReturnStrLength(GameController.GetMoney().ToString()) });
        }
        else
        {
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_click",
                new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" }
                , new string[] { GameController.GetUiLevel().ToString(), "vedio", "多倍奖励", "randomEvent", "0", "0" });
            SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "randomEvent", "0", "0" });
            SDKSupervisorDemo.NewDesignEvent("RandomEvent_x3");

            #region 新广告对接
            ProfitDoubleAction();
            #endregion
            SDKSupervisorDemo._ins.log2TT("gt_ad_show_end",
              new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" },
              new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "randomEvent", "0" });
        }
    }

    /// <summary>
    /// 获得profit数值
    /// </summary>
    public BigInteger GetProfitNum()
    {
        // Base reward is 20 percent of the experience needed for the current level-up.
        profit = GameController.GetCurrentLevelupNeed().MutiplyFloat(0.2f);
        MutilPowerData mutilPowerData = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
        lastProfit = profit;
        lastExp = profit;
        if (mutilPowerData != null)
        {
            // The multiplier is applied as integer thousandths; for example profit 1000 with
            // multiplier 1.5 gives 1000 × 1500 / 1000 = 1500, and digits past the third decimal
            // are dropped by the int cast. With no multiplier data both values equal profit.
            lastProfit = (profit * (int)(mutilPowerData.profitTypeMulti * 1000)) / 1000;
            lastExp = (profit * (int)(mutilPowerData.expTypeMulti * 1000)) / 1000;
        }
        return lastProfit;
    }
    /// <summary>
    /// 看广告带来的浮票翻倍
    /// </summary>
    void ProfitDoubleAction()
    {
        ADS.Instance.PlayAnimation_Gather(1);
       // Ad reward factor is 3, matching the text set in Initialize.
       int double_bouns = 3;
        SDKSupervisorDemo.NewDesignEvent("RandomEvent_ADS");
        MutilPowerData mutilPowerData = GameController.RenturnMutilPowerData(GameController.GetMaxProductLineLevel());
        lastProfit = profit * double_bouns ;
        lastExp = profit * double_bouns;
        if (mutilPowerData != null)
        {
            // Same thousandths scaling as GetProfitNum, applied after the ×3; for example profit
            // 1000 with multiplier 1.2 gives 1000 × 3 × 1200 / 1000 = 3600.
            lastProfit = (profit * double_bouns* (int)(mutilPowerData.profitTypeMulti * 1000)) / 1000;
            lastExp = (profit * double_bouns * (int)(mutilPowerData.expTypeMulti * 1000)) / 1000;
        }
        // Money and experience are sent as separate events, each with its own multiplier.
        Observer.Send(this, UniEventType.OnUpdateMoney, lastProfit);
        Observer.Send(this, UniEventType.OnUpdateExperience, lastExp);
        SoundManager.MSoundManager.PlaySound("getGold", 1);
        //SDK调试代喻位置，关卡信息埋点
        SDKSupervisorDemo._ins.log2TT("gt_scene_levup",
           new string[] { "lev", "scene_id", "scene_lev", "get_exp", "get_exp_unit", "method", "scene_aflev", "reset" },
           new string[] { GameController.GetLevel().ToString(), "1", GameController.GetLevel().ToString(), GameController.SplitStr((profit* double_bouns).ToString()),
                GameController.ReturnStrLength((profit * double_bouns ).ToString()), "降落伞多倍", GameController.GetExpPercent()/100f<1? GameController.GetLevel().ToString()
                :(GameController.GetLevel()+1).ToString() , "0"});
        //SDK调试代喻位置，金币流控埋点
        SDKSupervisorDemo._ins.log2TT("gt_get_coins",
           new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" },
           new string[] { GameController.GetUiLevel().ToString(), "金币", "offline_randomEvent_ad", GameController.SplitStr((profit * double_bouns).ToString()),
                GameController.ReturnStrLength((profit * double_bouns).ToString()), GameController.SplitStr(GameController.GetMoney().ToString()), GameController.ReturnStrLength(GameController.GetMoney().ToString()) });
        if (Config.headline_Method == string.Empty && GameController.GetExpPercent() / 100f >= 1)
        {
            Config.headline_Method = "offline_randomEvent_ad";
        }
    }
}
