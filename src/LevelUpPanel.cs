/*
 * Shows the level-up reward popup. Enabling it counts a window, vibrates and sets the base reward
 * to half of what the current level-up needs. LevelUp is the button entry point: type 2 is the
 * ad-backed triple reward and any other type is the plain one. Both paths go through
 * LevelupAction, which levels the player, pays value_base times the rate and resets experience.
 * The plain path may also show an interstitial ad on every third level above 8, limited by a
 * cooldown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;



using CommonWorkFlow;

[DisallowMultipleComponent]
public class LevelUpPanel : NormalPanel
{

    public UnityEngine.UI.Text txt_money_x1;

    public Button btn_x2;

    public Button btn_Close;

    public Text txt_money_x2;

    public Image img_x2;

    public Text txt_ShowMoney;

    public Text txt_triple;

    /// <summary>
    /// Minimum seconds between interstitial ads from this panel; compared with real time, so it
    /// ignores time scale.
    /// </summary>
    public float screenADCd = 90f;

    private BigInteger value_base;

    /// <summary>
    /// Stays zero until an interstitial's callback runs, and the cooldown check treats zero as
    /// never shown.
    /// </summary>
    private float lastShowScreenTime;

    private Button closeButton;

    private bool hasAD = false;
    /// <summary>
    /// Setting it enables or disables the triple-reward button together with its label and image.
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
            if (hasAD)
            {
                UIUtility.SetButtonInteraction(true, btn_x2, new Text[] { txt_triple }, img_x2);
            }
            else
            {

                UIUtility.SetButtonInteraction(false, btn_x2, new Text[] { txt_triple }, img_x2);
            }
        }
    }

    private void Awake()
    {
        btn_Close.onClick.AddListener(() =>
        {
            SDKSupervisorDemo.NewDesignEvent("PlayerLvUp_Close");
        });
    }


    new void OnEnable()
    {
        base.OnEnable();

        GameController.WindowsCount(1);

        SDKSupervisorDemo._ins.Vibrator();

        // The base reward is half the current level-up need, e.g. a need of 1000 shows 500 for the
        // plain reward and 1500 for the triple.
        Initialize(GameController.GetCurrentLevelupNeed() / 2);
    }

    public void Initialize(BigInteger profit)
    {
        value_base = profit;
        txt_ShowMoney.text = "$" + profit.ToUnitDecimal(1);

        txt_money_x1.text = "$" + profit.ToUnitDecimal(1);
        // The second button shows three times the base, matching rate 3 in LevelupAction.
        txt_money_x2.text = "$" + (profit * 3).ToUnitDecimal(1);

        SDKSupervisorDemo.NewDesignEvent("PlayerLvUp_Appear");

        SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "levelUP" });
    }

    public void LevelUp(int type)
    {
        // The task entry is read, changed and written back, which keeps the increment even if
        // TaskPlayerDataIndex holds a value type.
        TaskPlayerDataIndex taskData = GameAlgorithm.TaskPlayerDataIndex[ETaskType.levelupNum.ToString()];
        taskData.CurrtntInt_taskGoal += 1;
        GameAlgorithm.TaskPlayerDataIndex[ETaskType.levelupNum.ToString()] = taskData;

        // Type 2 is the ad reward path; apart from the vibration and animation, the calls here log
        // and time the ad, and the reward itself comes from LevelupAction(2).
        if (type == 2)
        {
            SDKSupervisorDemo.NewDesignEvent("PlayerLvUp_x2Click");
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" }, new[] { GameController.GetUiLevel().ToString(), "vedio", "多倍奖励", "levelUP", "0", "0" });

            SDKSupervisorDemo._ins.DelayScends(new[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "levelUP", "0", "0" });
            SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" }, new[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "levelUP", "0" });
            LevelupAction(type);
            SDKSupervisorDemo._ins.Vibrator();
            ADS.Instance.PlayAnimation_Gather(1);
        }
        else
        {
            LevelupAction(type);
            // Read after LevelupAction, so this is the new level plus one, e.g. GetLevel 11 gives
            // 12, which passes both >8 and %3==0, while 10 and 13 do not.
            int uiLevel = GameController.GetLevel() + 1;
            if (uiLevel > 8 && uiLevel % 3 == 0)
            {
                // Allowed when screenADCd seconds have passed since lastShowScreenTime or none has
                // been recorded; the timestamp is set only inside the callback passed to
                // ShowScreenAD.
                if (Time.realtimeSinceStartup - lastShowScreenTime > screenADCd || lastShowScreenTime == 0)
                {
                    if (ADS.Instance.hasScreenAD)
                    {
                        Debug.LogWarning("调用插屏广告!");

                        SDKSupervisorDemo.NewDesignEvent("levelup_screenADS_Appear");

                        string tt_id = SDKSupervisorDemo._ins.DelayScends(new[] { GameController.GetUiLevel().ToString(), "Interstitial", "多倍奖励", "top_Banner", "0", "0" });
                        ADS.Instance.ShowScreenAD(0, () =>
                        {
                            SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" }, new[] { GameController.GetUiLevel().ToString(), "Interstitial", "多倍奖励", "top_Banner", "0" });
                            SDKSupervisorDemo.NewDesignEvent("levelup_screenADS_Success");
                            lastShowScreenTime = Time.realtimeSinceStartup;
                        }, tt_id);
                    }
                    else
                    {
                        Debug.LogWarning("想调用插屏广告却没有!");
                    }
                }
                else
                    Debug.Log("小于90秒,插屏广告取消!");

            }
            ADS.Instance.PlayAnimation_Gather(0);
        }
        PLaybtnClickSound();
    }

    public void PLaybtnClickSound()
    {
        SoundManager.MSoundManager.PlaySound("se", 1f);
    }

    private void LevelupAction(int type)
    {
        // Type 2 triples the payout; every other type pays the base.
        int rate = 1;
        if (type == 2)
        {
            rate = 3;
        }

        GameController.Levelup();

        if(GameController.GainUserData().level == 3)
        {
            ADS.Instance._canvas_Main_Ctrl.ShowOrHideCapaticyWarningButton();
        }

        SDKSupervisorDemo._ins.GameUserLevel(GameController.GainUserData().level);
        SDKSupervisorDemo._ins.FBDataLevel(GameController.GetUiLevel());

        // Logged only when a level-up method has been recorded, then cleared so the next level
        // does not report it again; the experience is read here before ExpReset below.
        if (Config.headline_Method != string.Empty)
        {
            SDKSupervisorDemo._ins.log2TT("gt_levelup", new[] { "lev", "get_exp", "get_exp_unit", "aflev", "method" }, new[] { GameController.GetUiLevel().ToString(), GameController.SplitStr(GameController.GetCurrentExp().ToString()), GameController.ReturnStrLength(GameController.GetCurrentExp().ToString()), GameController.GetUiLevel().ToString(), Config.headline_Method });
            Config.headline_Method = string.Empty;
        }

        // Money is sent before experience is reset, e.g. value_base 500 with type 2 sends 1500.
        DalmeRex.Observer.Send(this, UniEventType.OnUpdateMoney, value_base * rate);

        GameController.ExpReset();

        // OnLevelup goes out after ExpReset, so listeners reading experience see the reset value.
        DalmeRex.Observer.Send(this, UniEventType.OnLevelup);

      

        SoundManager.MSoundManager.PlaySound("getGold", 1f);

    }
}
