/*
 * Shows the end-of-PK result panel. When the "OpenPkGameOverPanel" event arrives, it ranks the
 * player's finish time against the robot hamsters' record times, fills four result rows, picks a
 * diamond reward by that rank and sends analytics. The close button pays the base reward and the
 * double button pays twice that, and both then run ClosePkGamePanel. Closing clears the robot
 * data, dispatches the scene-close and panel-show events, and cancels the half-second poll that
 * CheckAdsButton keeps scheduling while no video ad is ready.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using CommonWorkFlow.SoundManager;
using CommonWorkFlow.HexColor;
using DalmeRex;


public class GameOverRewardPanel : NormalPanel
{
    private GameObject GameOverRewardPanelObj;
    private Text RewardTip;
    private Text rewardNumText;
    private Button CloseButton;
    private Button DoubleRewadButton;
    private Transform HamsterContent;

    public PK_HamasterOverItem prefabItem;
    List<PK_HamasterOverItem> itemList;

    public Sprite[] rankSpriteArray;
    private Animation doubleRewardButtonAnimation;
    private Text buttonText;
    private Image buttonImage;

    float x;
    float y;
    private int rewardNum;

    void Awake()
    {
        GameOverRewardPanelObj = transform.gameObject;
        RewardTip = transform.Find("RewardTip").GetComponent<Text>();
        rewardNumText = transform.Find("diamondNum").GetComponent<Text>();
        CloseButton = transform.Find("CloseButton").GetComponent<Button>();
        HamsterContent = transform.Find("HamsterContent");
        DoubleRewadButton = transform.Find("DoubleRewadButton").GetComponent<Button>();
        doubleRewardButtonAnimation = DoubleRewadButton.GetComponent<Animation>();
        buttonText = DoubleRewadButton.transform.Find("Text").GetComponent<Text>();
        buttonImage = DoubleRewadButton.transform.Find("Image").GetComponent<Image>();
        itemList = new List<PK_HamasterOverItem>();
        // Four result rows are built once here. InitPanelInfo reads list[i] and rankSpriteArray[i]
        // for each row, so both need at least four entries.
        for (int i = 0; i < 4; i++)
        {
            var item = Instantiate(prefabItem, HamsterContent);
            itemList.Add(item);
        }

        // Close path: start the close animation, then pay the reward with multiplier 1.
        CloseButton.onClick.AddListener(delegate ()
        {
            SDKSupervisorDemo.NewDesignEvent("pk_settlement_close");
            ClosePkGamePanel();
            GetRewardd();
            MSoundManager.PlaySound("se", 1);
        });

        // Double path: DoubleReward pays rewardNum * 2 before closing, so each button grants the
        // reward once.
        DoubleRewadButton.onClick.AddListener(delegate ()
        {
            DoubleReward();
            ClosePkGamePanel();
            MSoundManager.PlaySound("se", 1);
        });
        // The listener is registered in Awake, so it is in place before Start hides the object.
        CEventMonitor<CEventObj>.AddKeyEventListener("OpenPkGameOverPanel", OpenPkGameOverPanel);
    }
    void Start()
    {
        GameOverRewardPanelObj.gameObject.SetActive(false);
    }

    private void OpenPkGameOverPanel(string str, CEventObj obj)
    {
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "pk_settlement_double" });
        PlayPanelAnimation(() =>
        {
            doubleRewardButtonAnimation.transform.localScale = Vector3.one;
            CheckAdsButton();
            GameOverRewardPanelObj.gameObject.SetActive(true);
            transform.parent.position = Vector3.zero;
            // obj.commonFloat carries the player's finish time, which is both ranked here and
            // bucketed below.
            InitPanelInfo(obj.commonFloat, obj.commonInt);

            float time = obj.commonFloat;
            float holdAccleratorSeconds = obj.floatArGreenTime;

            // Share of the race spent holding the accelerator. For example, 6 s of a 30 s race
            // gives 20.
            float holdAccleratorPercent = holdAccleratorSeconds / time * 100;

            // Buckets finish time into 5-second bands, so 32 s gives x = 2. A time outside 20–90
            // leaves x at its value from the previous run.
            if (time >= 20 && time < 25) { x = 0; }
            else if (time >= 25 && time < 30) { x = 1; }
            else if (time >= 30 && time < 35) { x = 2; }
            else if (time >= 35 && time < 40) { x = 3; }
            else if (time >= 40 && time < 90) { x = 4; }
            // Buckets the accelerator share into 20-point bands, so 10 gives y = 0. A share of 80
            // or above leaves y unchanged.
            if (holdAccleratorPercent >= 0f && holdAccleratorPercent < 20f) { y = 0; }
            else if (holdAccleratorPercent >= 20f && holdAccleratorPercent < 40f) { y = 1; }
            else if (holdAccleratorPercent >= 20f && holdAccleratorPercent < 60f) { y = 2; }
            else if (holdAccleratorPercent >= 60f && holdAccleratorPercent < 80f) { y = 3; }

            // For example, x = 2 and y = 0 sends "pk_main_finish_2_0".
            SDKSupervisorDemo.NewDesignEvent("pk_main_finish_" + x + "_" + y);

        });
    }
    /// <summary>
    /// Rank is the number of robots with a strictly lower record time, so 0 means first. For
    /// example, robots at 28, 31 and 35 with the player at 30 give Rank 1. A tie with a robot
    /// places the player ahead of it.
    /// </summary>
    private void InitPanelInfo(float userResult, int playRank)
    {
        int Rank = 0;
        List<PKHamsterData> list = new List<PKHamsterData>();

        for (int i = 0; i < GameAlgorithm.pkRobotHamsterData.Count; i++)
        {
            list.Add(GameAlgorithm.pkRobotHamsterData[i]);
        }

        // Ascending order by time, so inserting the player at index Rank keeps the list in
        // finishing order.
        list.Sort((L, R) =>
        {
            return L.personalRecordTime.CompareTo(R.personalRecordTime);
        });

        for (int i = 0; i < list.Count; i++)
        {
            if (userResult > list[i].personalRecordTime)
            {
                Rank++;
            }
        }
        if (Rank == 0)
        {
            GameAlgorithm.pkUserHamsterData.championTimes += 1;
        }
        // A stored record of 0 means no record yet. Otherwise only a faster (lower) time replaces
        // it.
        if (GameAlgorithm.pkUserHamsterData.personalRecordTime != 0)
        {
            if (GameAlgorithm.pkUserHamsterData.personalRecordTime > userResult)
            {
                GameAlgorithm.pkUserHamsterData.personalRecordTime = userResult;
            }
        }
        else
        {
            GameAlgorithm.pkUserHamsterData.personalRecordTime = userResult;
        }

        // With the player inserted, the list reads in finishing order, and row i shows place i.
        list.Insert(Rank, GameAlgorithm.pkUserHamsterData);
        for (int i = 0; i < itemList.Count; i++)
        {
            // Only the row whose index equals Rank is flagged as the player's row.
            itemList[i].InitOverItemData(i == Rank, i, list[i], rankSpriteArray[i], userResult, Rank);
        }
        // The reward table is indexed by rank, so it needs an entry for each place.
        rewardNum = GameAlgorithm.PkGameRewardInfoList[Rank].pkDiamondNum;

        // Rank 3, last of the four rows, gets the encouraging message; every other place gets the
        // praise message.
        if (Rank == 3)
        {
            RewardTip.text = "您的仓鼠在这次PK中发挥不佳，赠送您" + rewardNum + "钻石，下次加油！";
        }
        else
        {
            RewardTip.text = "您的仓鼠在这次PK中发挥出色，赠送您" + rewardNum + "钻石，再接再厉！";
        }
        rewardNumText.text = rewardNum.ToString();
        SDKSupervisorDemo.NewDesignEvent("pk_settlement_show:" + Rank);
    }
    public void ClosePkGamePanel()
    {
        // The cleanup runs in the close-animation callback, after the panel has animated out.
        ClosePanelAnimation(() =>
        {
            // Resets the robot data so the next PK builds a fresh field.
            GameAlgorithm.pkRobotHamsterData = new List<PKHamsterData>();
            CEventMonitor<CEventObj>.DisPatchEvent("OnPKGameSceneClose", null);
            CEventMonitor<CEventObj>.DisPatchEvent("OnUIPKGamePanelShow", null);
            // Stops the ad-availability poll started by CheckAdsButton, so it does not keep
            // running after the panel closes.
            GameController._instance.mLogicScheduler.UnSchedule("GameOverRewardPanelCheckAdsButton");
            GameOverRewardPanelObj.gameObject.SetActive(false);
            // Restores the doubled time scale if a speed buff is still counting down.
            if (ADS.Instance.randombuff.countdownTime > 0 && ADS.Instance.randombuff.type == RandomBuffType.Speed)
            {
                Time.timeScale = 2;
            }
        });
    }
    /// <summary>
    /// Mul is 1 from the close button and 2 from the double button. It scales the diamonds added,
    /// and the same value picks the method name in the coin log.
    /// </summary>
    private void GetRewardd(int Mul = 1)
    {
        MSoundManager.PlaySound("getGold");
        ADS.Instance.PlayAnimation_Gather(2);
        GameController.AddDiamond(rewardNum * Mul);
        if (Mul == 1)
        {
            SDKSupervisorDemo._ins.log2TT("gt_get_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new string[] { GameController.GetUiLevel().ToString(), "钻石", "pk_settlement_close", (rewardNum * Mul).ToString(), "0", GameController.GainUserData_DiamondCount().ToString(), "0" });
        }
        else
        {
            SDKSupervisorDemo._ins.log2TT("gt_get_coins", new string[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new string[] { GameController.GetUiLevel().ToString(), "钻石", "pk_settlement_double", (rewardNum * Mul).ToString(), "0", GameController.GainUserData_DiamondCount().ToString(), "0" });
        }
    }
    private void DoubleReward()
    {
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "pk_settlement_double", "0", "0" });
        SDKSupervisorDemo.NewDesignEvent("pk_settlement_double_click");
        SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "pk_settlement_double", "0", "0" });
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "pk_settlement_double", "0" });
        // The doubled reward is paid right after the logging calls.
        GetRewardd(2);
        SDKSupervisorDemo.NewDesignEvent("pk_settlement_double_ad");
    }
    /// <summary>
    /// When a video ad is available, the button is enabled, animated and coloured. Otherwise it is
    /// dimmed, reset to normal scale, and this check reschedules itself every 0.5 s under a fixed
    /// key until an ad appears or ClosePkGamePanel unschedules it.
    /// </summary>
    private void CheckAdsButton()
    {
        GameController._instance.CloseOpenButton(ADS.Instance.hasVideoAD, DoubleRewadButton, DoubleRewadButton.image);

        if (ADS.Instance.hasVideoAD)
        {
            doubleRewardButtonAnimation.Play();
            buttonText.color = HexColor.HexToColor("765000FF");
            buttonImage.color = HexColor.HexToColor("765000FF");
        }
        else
        {
            doubleRewardButtonAnimation.Stop();
            doubleRewardButtonAnimation.transform.localScale = Vector3.one;
            buttonText.color = HexColor.HexToColor("2A2A2AFF");
            buttonImage.color = HexColor.HexToColor("2A2A2AFF");

            GameController._instance.mLogicScheduler.Schedule(CheckAdsButton, 0.5F, "GameOverRewardPanelCheckAdsButton");
        }
    }
}
