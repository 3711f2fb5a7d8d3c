/*
 * Drives a daily sign-in panel whose index cycles from 0 to 6. Awake caches the child widgets and
 * fills each slot's reward count. Init resets the slots and starts a repeating refresh of the
 * claim buttons. RequestWebParam takes a time string and a signed flag, then shows either the
 * claim buttons with today's slot highlighted or the signed label. Every claim, whether from the
 * single button, the double button or today's slot, goes through Award. Award grants diamonds,
 * advances the sign-in index in the user data, stores the time string and redraws the slots, and
 * isSign lets only one claim through.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SignInView : MonoBehaviour
{
    //单倍奖励按钮
    private Button button_Single;
    //双倍奖励按钮
    private Button button_Double;
    /// <summary>
    /// Attention animation on the double button; it is played only while that button is
    /// interactable and stopped otherwise.
    /// </summary>
    private Animation doubleBtnAnim;

    private Text button_SingleText;
    private Text button_DoubleText;

    private Text signedText;

    private Image button_DoubleAdsImage;

    //签到列表
    private Button[] signInItems;
    //签到行文本
    private Text[] itemLineText;

    private Text[] awardCountText;
    //完成签到对象
    private GameObject[] finishSignInObj;

    /// <summary>
    /// True after Init and after a claim; every claim handler returns early while it is set, so
    /// only RequestWebParam passing false opens claiming.
    /// </summary>
    private bool isSign;

    /// <summary>
    /// Time string from RequestWebParam; Award stores it in the user data as the last sign time.
    /// </summary>
    private string webTimeStr;
    /// <summary>
    /// Highlight sprite put on today's slot; the normal sprite to restore is read from slot 0 in
    /// Awake, so all slots are expected to share it.
    /// </summary>
    public Sprite signInItemsSprite;
    private Sprite signInItemsOriginSprite;

    private Color originLineTextColor;

    private void Awake()
    {
        button_Single = transform.Find("Button_Single").GetComponent<Button>();
        button_Double = transform.Find("Button_Double").GetComponent<Button>();

        doubleBtnAnim = button_Double.GetComponent<Animation>();

        signedText = transform.Find("SingInedText").GetComponent<Text>();

        // Slot order follows the child order under ItemList, and a slot's index is also its index
        // into DailSignGemNum and its sign-in index.
        signInItems = transform.Find("ItemList").GetComponentsInChildren<Button>();



        button_SingleText = button_Single.transform.Find("Text").GetComponent<Text>();
        button_DoubleText = button_Double.transform.Find("Text").GetComponent<Text>();

        button_DoubleAdsImage = button_Double.transform.Find("Image").GetComponent<Image>();

        signInItemsOriginSprite = signInItems[0].image.sprite;

        itemLineText = new Text[signInItems.Length];
        finishSignInObj = new GameObject[signInItems.Length];
        awardCountText = new Text[signInItems.Length];

        // DailSignGemNum needs at least as many entries as there are slots, or the reward-count
        // lookup throws.
        for (int i = 0; i < finishSignInObj.Length; i++)
        {
            itemLineText[i] = signInItems[i].transform.Find("Line/Text").GetComponent<Text>();

            finishSignInObj[i] = signInItems[i].transform.Find("Finish").gameObject;


            awardCountText[i] = signInItems[i].transform.Find("AwardCount").GetComponent<Text>();

            awardCountText[i].text = GameAlgorithm.DailSignGemNum[i].ToString();
        }

        originLineTextColor = itemLineText[0].color;

        button_Single.onClick.AddListener(OnButton_SingleClick);
        button_Double.onClick.AddListener(OnButton_DoubleClick);

        for (int i = 0; i < signInItems.Length; i++)
        {
            AddSignInItemsButtonListener(i);
        }
    }

    public void Init()
    {
        // Blocks all claims until RequestWebParam supplies the real signed state.
        isSign = true;
        signedText.gameObject.SetActive(false);
        UpdateUI();
        LoopAdsButtonState();
    }

    public void RequestWebParam(string _timeStr, bool _isSign)
    {
        webTimeStr = _timeStr;
        isSign = _isSign;
        if (!isSign)
        {
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "diamond_sign" });
            signedText.gameObject.SetActive(false);
            // The single button appears only after a delay, while the double button is shown at
            // once.
            delaySimpleBtn();
            button_Double.gameObject.SetActive(true);
            if (button_Double.interactable)
            {
                doubleBtnAnim.Play();
            }
            else
            {
                doubleBtnAnim.Stop();
            }
            // Highlights today's slot; Award restores the normal colour and sprite on this slot
            // before advancing the index.
            itemLineText[GameController.GainUserData().signInIndex].color = Color.white;
            signInItems[GameController.GainUserData().signInIndex].image.sprite = signInItemsSprite;
        }
        else
        {
            signedText.gameObject.SetActive(true);
            button_Single.gameObject.SetActive(false);
            button_Double.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resets every slot to its normal look and marks only slots below the sign-in index as
    /// finished, e.g. with index 3, slots 0 to 2 show Finish and slots 3 onward hide it; the
    /// highlight is reapplied only by RequestWebParam.
    /// </summary>
    private void UpdateUI()
    {
        for (int i = 0; i < finishSignInObj.Length; i++)
        {
            itemLineText[i].color = originLineTextColor;
            signInItems[i].image.sprite = signInItemsOriginSprite;
            if (i < GameController.GainUserData().signInIndex)
            {
                if (!finishSignInObj[i].activeSelf)
                {
                    finishSignInObj[i].SetActive(true);
                }
            }
            else
            {
                if (finishSignInObj[i].activeSelf)
                {
                    finishSignInObj[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Applies the same play or stop rule as RequestWebParam, so the animation can be re-synced
    /// after the double button's interactable state changes.
    /// </summary>
    public void checkAdsBtnAnim()
    {
        if (button_Double.interactable)
        {
            doubleBtnAnim.Play();
        }
        else
        {
            doubleBtnAnim.Stop();
        }
    }

    private void OnButton_SingleClick()
    {
        if (isSign)
            return;
        CommonWorkFlow.SoundManager.MSoundManager.PlaySound("se", 1f);
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" }, new[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "diamond_sign", "0", "0" });
        SDKSupervisorDemo.NewDesignEvent("Signin_Haploidbtn_click");
        Award(1);
    }
    private void OnButton_DoubleClick()
    {
        if (isSign)
            return;
        CommonWorkFlow.SoundManager.MSoundManager.PlaySound("se", 1f);
        SDKSupervisorDemo.NewDesignEvent("Signin_Doublebtn_click");
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" }, new[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "diamond_sign", "0", "0" });

        SDKSupervisorDemo._ins.DelayScends(new[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "diamond_sign", "0", "0" });
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" }, new[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "diamond_sign", "0", "0" });
        SDKSupervisorDemo.NewDesignEvent("Signin_ads_end:2");
        SDKSupervisorDemo.NewDesignEvent("Signin_diamond_get");
        Award(2);
    }

    /// <summary>
    /// mutil is the reward multiplier: 1 from the single button or today's slot, 2 from the double
    /// button. Both buttons are hidden and greyed before the grant.
    /// </summary>
    private void Award(int mutil)
    {
        this.signedText.gameObject.SetActive(true);
        this.button_Single.gameObject.SetActive(false);
        this.button_Double.gameObject.SetActive(false);
        ADS.Instance.PlayAnimation_Gather(2);

        button_Single.interactable = false;
        UIUtility.OnImageGrey(button_Single.image);
        UIUtility.OnTextGrey(button_SingleText);


        button_Double.interactable = false;
        UIUtility.OnImageGrey(button_Double.image);

        UIUtility.OnImageGrey(button_DoubleAdsImage);

        UIUtility.OnTextGrey(button_DoubleText);

        isSign = true;

        // The reward is the table entry for the current index times mutil, e.g. an entry of 50
        // with mutil 2 adds 100 diamonds; it is read before the index advances below.
        GameController.AddDiamond(GameAlgorithm.DailSignGemNum[ADS.Instance._userData.signInIndex] * mutil);
        SDKSupervisorDemo._ins.log2TT("gt_get_coins", new[] { "lev", "coin_type", "method", "coin_num", "coin_num_unit", "coin_left", "coin_left_unit" }, new[] { GameController.GetUiLevel().ToString(), "钻石", "method：diamond_sign", (GameAlgorithm.DailSignGemNum[ADS.Instance._userData.signInIndex] * mutil).ToString(), "0", GameController.GainUserData().diamondCount.ToString(), "0" });

        itemLineText[ADS.Instance._userData.signInIndex].color = originLineTextColor;
        signInItems[ADS.Instance._userData.signInIndex].image.sprite = signInItemsOriginSprite;
        // Advance, then wrap: claiming at index 6 sends Sign_finish_7 and resets the index to 0,
        // giving a seven-day cycle.
        ADS.Instance._userData.signInIndex++;
        SDKSupervisorDemo.NewDesignEvent("Sign_finish_" + ADS.Instance._userData.signInIndex);

        if (ADS.Instance._userData.signInIndex > 6)
        {
            ADS.Instance._userData.signInIndex = 0;
        }
        // Checked before the stored sign time is overwritten below, so the guide event fires only
        // while no time has been stored yet.
        if (ADS.Instance._userData.signTimeStr == string.Empty)
        {
            SDKSupervisorDemo._ins.log2TT("gt_guide", new[] { "lev", "guide_id", "guide_name" }, new[] { GameController.GetUiLevel().ToString(), "105", "sign_award" });
        }
        ADS.Instance._userData.signTimeStr = webTimeStr;
        ADS.Instance._userData.isSignPrevious = "Signed";

        // Redraws with the advanced index, so the slot just claimed now shows Finish.
        UpdateUI();


        ADS.Instance._canvas_Main_Ctrl.SignInRedPointObjSign(false);
    }

    /// <summary>
    /// Hides the single button and shows it again after 2 only if still unsigned, so a claim made
    /// during the delay keeps it hidden.
    /// </summary>
    private void delaySimpleBtn()
    {
        this.button_Single.gameObject.SetActive(false);
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            //基本按钮

            if (!isSign)
                this.button_Single.gameObject.SetActive(true);
        }, 2f);


    }

    /// <summary>
    /// A separate method gives each listener its own captured index; capturing the for-loop
    /// variable directly would share one variable and pass its final value to every slot.
    /// </summary>
    private void AddSignInItemsButtonListener(int index)
    {
        signInItems[index].onClick.AddListener(() => OnSignInItemsButtonClick(index));
    }

    /// <summary>
    /// Only the slot that matches the current sign-in index claims, and it pays the single reward.
    /// </summary>
    private void OnSignInItemsButtonClick(int index)
    {
        if (isSign)
            return;

        if (ADS.Instance._userData.signInIndex != index)
            return;

        Award(1);
    }
    /// <summary>
    /// Refreshes the buttons on every tick: the single button is always re-enabled, and the double
    /// button is enabled or greyed depending on video availability. It reschedules itself under the
    /// key that StopLoop cancels, so it keeps running until StopLoop is called.
    /// </summary>
    private void LoopAdsButtonState()
    {

        button_Single.interactable = true;
        button_SingleText.text = "领取";
        button_SingleText.color = CommonWorkFlow.HexColor.HexColor.HexToColor("FFD05AFF");
        button_DoubleText.color = CommonWorkFlow.HexColor.HexColor.HexToColor("765000FF");
        button_Single.image.material = null;
        button_SingleText.material = null;

        if (SDKSupervisorDemo._ins.HasVideoADS)
        {
            button_Double.image.material = null;
            button_Double.interactable = true;
            button_DoubleAdsImage.material = null;
            button_DoubleText.material = null;
        }
        else
        {
            button_Double.interactable = false;
            UIUtility.OnImageGrey(button_Double.image);
            UIUtility.OnImageGrey(button_DoubleAdsImage);
            UIUtility.OnTextGrey(button_DoubleText);
        }
        GameController._instance.mLogicScheduler.Schedule(LoopAdsButtonState, 1, "LoopAdsButtonState");
    }

    public void StopLoop()
    {
        GameController._instance.mLogicScheduler.UnSchedule("LoopAdsButtonState");
    }

    void OnVideoAdCallback()
    {
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" }, new[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "diamond_sign", "0", "0" });
        SDKSupervisorDemo.NewDesignEvent("Signin_ads_end:2");
        SDKSupervisorDemo.NewDesignEvent("Signin_diamond_get");
        Award(2);
    }
}
