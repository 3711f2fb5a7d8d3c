/*
 * Offers a timed random buff (triple speed or fivefold money) and then runs it. A realtime
 * coroutine waits a delay that grows with each offer, then shows a buff button with a fill bar;
 * Update advances that bar, and when it fills the offer lapses and the wait restarts. Taking the
 * offer runs StartBuff, which applies the effect, sets the static flags other code reads, and
 * starts a countdown. When the countdown ends it undoes the effect and restarts the wait, so only
 * one cycle of offer, buff and wait is active at a time.
 */
using System.Collections;
using System.Collections.Generic;
using CommonWorkFlow.SoundManager;
using DalmeRex;
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow.HexColor;

[Singleton]
public class RandomBuff : KLBehavior
{
    /// <summary>
    /// Start subtracts this canvas's anchored y from this object's own y.
    /// </summary>
    public RectTransform Canvas;
    public RandomBuffPanel randomBuffPanel;
    public GameObject buff;
    public Text buffDescriptText;
    public Image fill;
    public Image img_buff;
    public GameObject timerPanel;
    public Text txt_timer;
    public Image video_0;
    public Image video_1;
    public Text cost;
    public Text txt_tierIntro;
    public RandomEvent randomEvent;
    public ConditionGuide c_randombuffShow;
    /// <summary>
    /// Indexed by (int)type, and its Length bounds the random roll in ShowBuffButton, so its order
    /// must follow RandomBuffType.
    /// </summary>
    public Sprite[] RandombuffSprites;

    /// <summary>
    /// Show uses entry 0 for Speed and entry 1 for Value.
    /// </summary>
    public Sprite[] randombuffIcons;


    private bool hasAD;
    /// <summary>
    /// Setting the value calls DecidedButton, so the button's state follows ad availability even
    /// while an offer is on screen.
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
            DecidedButton();
        }
    }

    /// <summary>
    /// Chosen in ShowBuffButton and read later by Show, StartBuff and TimeCountDown, so one value
    /// spans a whole offer and buff.
    /// </summary>
    public RandomBuffType type = RandomBuffType.Speed;
    /// <summary>
    /// Cleared by the first StartBuff, which turns the zero-count case in ShowBuffButton from Speed
    /// to Value.
    /// </summary>
    private bool firstShow = true; 
    /// <summary>
    /// Delay before each offer, in real seconds, is startTime + clamp(intervalTime * count, 0,
    /// maxTime): 90, 120, 150 and so on, capped at 240 once count reaches 5.
    /// </summary>
    public float startTime = 90;
    public float intervalTime = 30;
    /// <summary>
    /// Seconds of scaled game time an offer stays up, as the fill goes from 0 to 1.
    /// </summary>
    public float fadeTime = 15f;
    public float maxTime = 150;
    /// <summary>
    /// Buff length in real seconds, one countdown step per second.
    /// </summary>
    public int durTime = 180;
    public int countdownTime;//秒
    private bool initPos;
    /// <summary>
    /// Static, set in StartBuff and cleared at the end of TimeCountDown; ShowBuffButton and Show
    /// return early while it is set.
    /// </summary>
    private static bool runing;
    public static bool Runing
    {
        get
        {
            return runing;
        }
    }
    private bool readyToShow;
    /// <summary>
    /// Grows both when an offer lapses and when a buff starts, lengthening the next wait.
    /// </summary>
    private int count;
    private RectTransform rect;
    private string speedText;
    private string valueText;
    /// <summary>
    /// Each flag is true only while its buff's countdown runs.
    /// </summary>
    private static bool randomBuffValueOn;
    private static bool randomBuffSpeedOn;

    public static bool RandomBuffValueOn
    {
        get
        {
            return randomBuffValueOn;
        }
    }

    public static bool RandomBuffSpeedOn
    {
        get
        {
            return randomBuffSpeedOn;
        }
    }
    void Start()
    {
        rect = transform.GetComponent<RectTransform>();
        // Shifts this object down by the canvas's y offset so its position does not depend on
        // where the canvas sits.
        rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y - Canvas.anchoredPosition.y);
        StartCoroutine(RandomBuffShow());
    }

    private void UpdateText()
    {
        speedText = LocalizedText.GetCurrentLanguageText("Increase three times  hamster speed  for 3 minutes");
        valueText = LocalizedText.GetCurrentLanguageText("Gain five times money for 3 minutes");
    }
    IEnumerator RandomBuffShow()
    {
        // Uses real time, so the speed buff's Time.timeScale does not shorten the wait.
        var waitTime = startTime + Mathf.Clamp(intervalTime * count, 0, maxTime);
        yield return new WaitForSecondsRealtime(waitTime);
        // When neither check passes, the coroutine starts itself again with the same count,
        // polling every delay until an ad is ready.
        if (CheckProtect())
        {
            ShowBuffButton(2);
        }
        else
        {
            if (HasAD)
            {
                ShowBuffButton(2);
            }
            else
            {
                StartCoroutine(RandomBuffShow());
            }
        }
    }
    private void DecidedButton()
    {
        if (CheckProtect())
        {
            UIUtility.SetButtonInteraction(true, randomBuffPanel.btn, new Text[] { randomBuffPanel.txt_btn }, randomBuffPanel.img_video);
        }
        else
        {
            if (hasAD)
            {
                randomBuffPanel.btnAnimation.Play();
            }
            else
            {
                randomBuffPanel.btnAnimation.Stop();
                randomBuffPanel.btnAnimation.transform.localScale = Vector2.one;
            }
            UIUtility.SetButtonInteraction(hasAD, randomBuffPanel.btn, new Text[] { randomBuffPanel.txt_btn }, randomBuffPanel.img_video);
        }
    }

    /// <summary>
    /// Sets type, art and text for a new offer, arms the fill timer in Update and logs analytics
    /// events.
    /// </summary>
    public void ShowBuffButton(int testType = 2)
    {
        if (runing)
        {
            Debug.LogWarning("buff运行中,取消!");
            return;
        }
        if (!GameController.GetConditionRandombuff() && this.c_randombuffShow != null)
        {
            c_randombuffShow.gameObject.SetActive(true);
        }
        UpdateText();
        // While the stored buff count is zero, the first offer is Speed; later offers, after
        // firstShow is cleared, are Value.
        if (GameController.GetRandomBuffCount() == 0)//第一次
        {
            if (firstShow)
            {
                type = RandomBuffType.Speed;//保证第一次刷出来的是加速buff
                SDKSupervisorDemo._ins.log2TT("gt_guide", new string[] { "lev", "guide_id", "guide_name" }, new string[] { GameController.GetUiLevel().ToString(), "104", "guide_Buff" });
            }
            else
            {
                type = RandomBuffType.Value;
            }
        }
        else
        {

            // testType 0 forces Value and 1 forces Speed, each setting its own description and
            // color.
            if (testType == 0)
            {
                type = RandomBuffType.Value;
                SDKSupervisorDemo._ins.log2TT("gt_get_items", new string[] { "lev", "item_type", "item_name", "method", "item_num" }, new string[] { GameController.GetUiLevel().ToString(), "随机事件道具", "超级电池事件", "随机出现", "1" });
                this.buffDescriptText.text = "电池价格X5";
                this.buffDescriptText.color = HexColor.HexToColor("08D1D7FF");
            }
            else if (testType == 1)
            {
                type = RandomBuffType.Speed;
                SDKSupervisorDemo._ins.log2TT("gt_get_items", new string[] { "lev", "item_type", "item_name", "method", "item_num" }, new string[] { GameController.GetUiLevel().ToString(), "随机事件道具", "奶酪事件", "随机出现", "1" });
                this.buffDescriptText.text = "全局速度X3";
                this.buffDescriptText.color = HexColor.HexToColor("FDD149FF");
            }
            // Random.Range with int bounds excludes the upper bound, so two sprites give 0 or 1.
            if (testType == 2)
            {
                type = (RandomBuffType)Random.Range(0, RandombuffSprites.Length);
            }
        }
        img_buff.sprite = RandombuffSprites[(int)type];
        UpdateUI();
        Debug.LogFormat("第{0}次出现buff按钮", count + 1);
        // The fill restarts at 0, so each offer gets the full fadeTime.
        readyToShow = true;
        fill.fillAmount = 0;
        buff.SetActive(true);
        DecidedButton();

        if (type == RandomBuffType.Speed)
        {
            SDKSupervisorDemo.NewDesignEvent("RandomBuff1_Appear");
            if (!CheckProtect())
            {
                SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "buff_Cheese" });
            }
        }
        else if (type == RandomBuffType.Value)
        {
            SDKSupervisorDemo.NewDesignEvent("RandomBuff2_Appear");
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_show", new string[] { "lev", "ad_type", "ad_position_type", "ad_position" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "buff_Battery" });
        }
    }

    /// <summary>
    /// Opens the panel for the current type; the cost label and design event depend on it, and the
    /// click event is sent for any type.
    /// </summary>
    public void Show()
    {
        if (Runing)
        {
            return;
        }
        MSoundManager.PlaySound("se", 1f);

        if (CheckProtect())
        {
            cost.text = LocalizedText.GetCurrentLanguageText("FREE");
        }
        else
        {
            cost.text = LocalizedText.GetCurrentLanguageText("GAIN");
        }
        switch (type)
        {
            case RandomBuffType.Speed:
                randomBuffPanel.Initialize(speedText, randombuffIcons[0]);
                SDKSupervisorDemo.NewDesignEvent("RandomBuff1_Click");
                break;
            case RandomBuffType.Value:
                randomBuffPanel.Initialize(valueText, randombuffIcons[1]);
                SDKSupervisorDemo.NewDesignEvent("RandomBuff2_Click");
                break;
        }
        Observer.Send(this, UniEventType.OnRandombuffClick);

    }


    /// <summary>
    /// The fill grows by Time.deltaTime / fadeTime, which follows the time scale; with fadeTime 15
    /// that is 15 seconds at scale 1.
    /// </summary>
    void Update()
    {
        if (readyToShow)
        {
            if (fill.fillAmount < 1)
            {
                fill.fillAmount += Time.deltaTime / fadeTime;
            }
            else
            {
                // A lapsed offer counts toward the delay, hides the button and restarts the wait
                // coroutine.
                count += 1;
                readyToShow = false;
                StartCoroutine(RandomBuffShow());
                buff.SetActive(false);
                if (c_randombuffShow != null && !GameController.GetConditionRandombuff())
                {
                    c_randombuffShow.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Applies the chosen buff. Clearing readyToShow stops Update's fill, so a taken offer cannot
    /// also lapse.
    /// </summary>
    private void StartBuff()
    {
        if (firstShow)
        {
            firstShow = false;
        }
        buff.SetActive(false);

        timerPanel.SetActive(true);
        runing = true;
        readyToShow = false;

        switch (type)
        {
            case RandomBuffType.Speed:
                // The scale comes from GameAlgorithm, and the music pitch rises to match;
                // TimeCountDown sets both back to 1.
                Time.timeScale = GameAlgorithm.GetRandomBuff_SpeedScale();
                CommonWorkFlow.CommonFlowEventMonitor._ins.DispatchDBEvent("SetParachuteAnimSpeed", null);
                MSoundManager.ChangeMusicPitch(1.2f);
                txt_tierIntro.text = "速度 x3";
                randomBuffSpeedOn = true;
                break;
            case RandomBuffType.Value:
                randomBuffValueOn = true;
                txt_tierIntro.text = "$ x5";
                Observer.Send(this, UniEventType.OnRandomBuffValueOn);
                break;
        }
        count += 1;
        // The countdown starts at durTime and drops by one per second, so 180 shows 03:00.
        countdownTime = durTime;
        UpdateUI();
        StartCoroutine(TimeCountDown());
        GameController.RandomBuffCounter();
    }

    /// <summary>
    /// Runs durTime one-second realtime steps, refreshing the label each step, then undoes the
    /// effect by type and clears runing. Restarting RandomBuffShow here is the only way back to new
    /// offers after a buff.
    /// </summary>
    IEnumerator TimeCountDown()
    {
        countdownTime = durTime;

        for (int i = 1; i <= durTime; i++)
        {
            yield return new WaitForSecondsRealtime(1);
            countdownTime -= 1;
            UpdateUI();
        }

        // Pins the label state at zero before the effect is removed.
        countdownTime = 0;

        switch (type)
        {
            case RandomBuffType.Speed:
                Time.timeScale = 1;
                MSoundManager.ChangeMusicPitch(1);
                randomBuffSpeedOn = false;
                Debug.Log("speed buff off");
                break;
            case RandomBuffType.Value:
                randomBuffValueOn = false;
                Debug.Log("value buff off");
                break;
        }
        timerPanel.SetActive(false);
        runing = false;
        StartCoroutine(RandomBuffShow());
    }

    /// <summary>
    /// Places the cost label and video icons for the current mode, then formats countdownTime as
    /// minutes and seconds.
    /// </summary>
    void UpdateUI()
    {
        //广告文字
        if (CheckProtect())
        {
            video_0.enabled = false;
            video_1.enabled = false;
            cost.rectTransform.anchoredPosition = new Vector2(0, 5);
        }
        else
        {
            cost.rectTransform.anchoredPosition = new Vector2(58, 5);
            video_0.enabled = true;
            video_1.enabled = true;
        }

        // Runs once; without the guard, each call would scale the timer parent's y again.
        if (!initPos)
        {
            initPos = true;
            var pRect = txt_timer.transform.parent.GetComponent<RectTransform>();
            pRect.anchoredPosition = new Vector2(pRect.anchoredPosition.x, pRect.anchoredPosition.y * Singleton.GetInstance<ResolutionAdaptation>().GetIncrementScale());
        }

        //倒计时
        var min = (countdownTime % 86400) / 60;
        // Minutes do not wrap at 60, so 3700 seconds shows 61:40.
        var sec = (countdownTime % 60) % 60;
        txt_timer.text = string.Format("{0}:{1}", min.ToString("00"), sec.ToString("00"));
    }

    private bool CheckProtect()
    {
        return false;
    }
    /// <summary>
    /// Logs the ad click and calls DelayScends, then runs StartBuff and logs the show end for the
    /// current type.
    /// </summary>
    public void GetRandomBuff()
    {
        if (CheckProtect())
        {
            StartBuff();
            return;
        }
        if (type == RandomBuffType.Speed)
        {
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" }, new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "buff_Cheese", "0", "0" });
            SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "buff_Cheese", "0", "0" });
        }
        else if (type == RandomBuffType.Value)
        {
            SDKSupervisorDemo._ins.log2TT("gt_ad_button_click", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "buff_Battery", "0", "0" });
            SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "buff_Battery", "0", "0" });

        }
        StartBuff();
        if (type == RandomBuffType.Speed)
        {
            SDKSupervisorDemo.NewDesignEvent("RandomBuff1_Ads:2");
            SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" }, new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "buff_Cheese", "0" });
        }

        else if (type == RandomBuffType.Value)
        {
            SDKSupervisorDemo._ins.log2TT("gt_ad_show_end", new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" }, new string[] { GameController.GetUiLevel().ToString(), "video", "多倍奖励", "buff_Battery", "0" });

            SDKSupervisorDemo.NewDesignEvent("RandomBuff2_Ads:2");
        }
    }
}
