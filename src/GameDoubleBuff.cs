/*
 * Runs a timed "x2" boost with a button that grants boost time, a countdown label, and a caption
 * saying how many minutes the next press adds. Start refreshes the UI and starts a coroutine that,
 * once per real second, calls GameController.DoubleBuffDurationCountDown. When that returns zero,
 * the coroutine resets the press count and hides the countdown. A press logs ad events and then
 * calls DoubleBuffAction, which reads the press count to pick a duration, then increments the
 * count, adds the duration and hides the button. The caption suffix is reloaded on enable and on
 * each language change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DalmeRex;

[Singleton]
public class GameDoubleBuff : KLBehavior {
    public Text txt_timeShow;
    public Text txt_show;
    public GameObject btn;
    private string content;
    private bool hasAD;
    private bool initPos;
    /// <summary>
    /// Setting true shows the button only if it is hidden and the player's level meets
    /// GameAlgorithm's minimum, so the appear events are logged once per hidden-to-shown change;
    /// setting false always hides it.
    /// </summary>
    public bool HasAD
    {
        get{return hasAD;}
        set
        {
            hasAD = value;
            if(hasAD)
            {
                if(!btn.activeSelf && GameController.GetLevel() >= GameAlgorithm.GetDoubleBuffMinLevelShow())
                {
                    btn.SetActive(true);
                    // The event number is the press count plus one, clamped to 0..5, so the fifth
                    // and every later appearance all report x5.
                    SDKSupervisorDemo.NewDesignEvent(string.Format("DoubleClick_x{0}_Appear", Mathf.Clamp(GameController.GetDoubleBuffCount()+1, 0, 5)));
                   SDKSupervisorDemo._ins.log2TT("gt_ad_button_show",
                        new string[] { "lev", "ad_type", "ad_position" },
                        new string[] { GameController.GetLevel().ToString(), "video", "buff_Double" });
                }
                
            }
            else
                btn.SetActive(false);
        }
    }
    void Start () {
            UpdateUI();
        StartCoroutine(Timer());
    }
    void OnEnable () {
        UpdateText();
        Observer.AddListener(this, UniEventType.OnLanguageChanged);
	}
	void OnDisable () {
		Observer.RemoveListener(this);
	}
    public override void UniEventHandler(UniEventArgs arg) {
        base.UniEventHandler(arg);
		var _type = arg.eventType;

		switch (_type) {
		case UniEventType.OnLanguageChanged:
			UpdateText();
			break;
		default:
			break;
		}
    }
    void UpdateText() {
        // OnEnable runs before Start, so this suffix is set before the first UpdateUI builds the
        // caption.
        content = LocalizedText.GetCurrentLanguageText("min BOOST!");        
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    /// <returns></returns>
    IEnumerator Timer(){
        // WaitForSecondsRealtime ignores Time.timeScale, so the countdown ticks once per real
        // second even when game speed changes.
        while(true){
            yield return new WaitForSecondsRealtime(1);
            
            if(GameController.DoubleBuffDurationCountDown() == 0)
            {
                // The count is reset before UpdateButton so the caption shows the duration for the
                // first press again.
                GameController.DoubleCountReset();
                UpdateButton();
                txt_timeShow.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                UpdateUI();
            }
        }
    }
    void UpdateUI () {  
        int duration = GameController.GetDoubleBuffDuration();
        if(duration>0)
        {
            txt_timeShow.transform.parent.gameObject.SetActive(true);
            // initPos limits the resolution scaling to one application; repeating it would
            // multiply the y offset on every call.
            if(!initPos)
            {
                initPos = true;
                RectTransform rect = txt_timeShow.transform.parent.GetComponent<RectTransform>();
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y * Singleton.GetInstance<ResolutionAdaptation>().GetIncrementScale());
            }
        }
        else
        {
            txt_timeShow.transform.parent.gameObject.SetActive(false);
        }
        // Example: duration 3725 gives hour 1, minute 125/60 = 2, second 5, shown as "01:02:05";
        // the second % 60 leaves the value unchanged.
        int hour = duration/(3600);
        int minute = (duration % 3600) /60;
        int second = duration % 60 % 60;
        UpdateButton();
        // The label text is rewritten even while its parent is hidden.
        txt_timeShow.text = string.Format("$ x2\r\n{0}:{1}:{2}", hour.ToString("00"), minute.ToString("00"), second.ToString("00"));
    }

    void UpdateButton(){
        int count = GameController.GetDoubleBuffCount();
        int nextDuration = GetDurationWithCount(count);
                
        // With the current table, 432000 / 60 puts "7200" in front of the localized suffix.
        txt_show.text = string.Concat((nextDuration/60).ToString(),  content);
    }
    public void StartDoubleBuff () {
        { CommonWorkFlow.SoundManager.MSoundManager.PlaySound("se", 1.0f); }
        SDKSupervisorDemo._ins.log2TT("gt_ad_button_click",
           new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason", "ad_reasonid" },
           new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "buff_Double", "0", "0" });

        SDKSupervisorDemo._ins.DelayScends(new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "buff_Double", "0", "0" });
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end",
            new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" },
            new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "buff_Double", "0" });

        DoubleBuffAction();
    }
    /// <summary>
    /// 激活双倍奖励
    /// </summary>
    public void DoubleBuffAction()
    {
        // The count is read before AddDoubleBuffCount, so both the duration and the event number
        // refer to this press: the first press has count 0 and logs x1.
        var count = GameController.GetDoubleBuffCount();
        int duration = GetDurationWithCount(count);
        SDKSupervisorDemo.NewDesignEvent(string.Format("DoubleClick_x{0}:2", Mathf.Clamp(count + 1, 0, 5)));
        GameController.AddDoubleBuffCount();
        GameController.AddDoubleBuffDuration(duration);
        UpdateUI();
        btn.SetActive(false);
    }
    public void DoubleBuffShow()
    {
        btn.SetActive(true);
    }

    /// <summary>
    /// Every branch returns 60*60*24*5 = 432000 seconds (five days), so the press count, including
    /// a negative one, does not change the duration.
    /// </summary>
    int GetDurationWithCount(int count){
        if(count == 0){
            return 60*60*24*5;
        }else if(count == 1){
            return 60*60*24*5;
        }else if(count == 2){
            return 60*60*24*5;
        }else{
            return 60*60*24*5;
        }
    }

    /// <summary>
    /// Logs the same show-end event as StartDoubleBuff and then applies the boost.
    /// </summary>
    void OnVideoAdCallback()
    {
        SDKSupervisorDemo._ins.log2TT("gt_ad_show_end",
           new string[] { "lev", "ad_type", "ad_position_type", "ad_position", "ad_reason" },
           new string[] { GameController.GetUiLevel().ToString(), "video", "加速", "buff_Double", "0" });
        DoubleBuffAction();
    }
}
