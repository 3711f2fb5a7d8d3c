/*
 * Shows the player level and an experience bar, and enables a level-up button once experience
 * reaches 100%. Each experience update reruns LevelHandler, which sets the button's interactivity
 * and then calls UpdateUI. UpdateUI reads that state to start or stop the jitter highlight and
 * tweens the bar to the current percent. A level-up event disables the button before refreshing,
 * so the highlight stops.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using DalmeRex;

[Subscribe(new UniEventType[] { UniEventType.OnUpdateExperience, UniEventType.OnLevelup })]
public class Experience : KLBehavior {
    public Text txt_level;
    public Progress progress;
    public Button btn_levelup;
    public Text txt_levelup;
    public ConditionGuide c_levelup;
    public EvaluatePanel evaluatePanel;
    private Animation btnAnimation;
    public Animation txt_levelAniamtion;
    private Color originColor;
    public Color finishColor;
    public Image fillImage;
    public GameObject fillFinish;
    public float shakeTime = 0.8f;
    public float shakeStrength = 0.1f;

    void Start() {
        originColor = txt_level.color;
        // The jitter animation sits on the parent's "FillFinish" child; the level-up label is
        // moved under it so it jitters along.
        btnAnimation = transform.parent.Find("FillFinish").GetComponent<Animation>();
        txt_levelup.transform.SetParent(btnAnimation.transform);
        StartCoroutine(LevelHandler());
        UpdateUI();
    }

    public override void UniEventHandler(UniEventArgs arg) {
        base.UniEventHandler(arg);
        switch (arg.eventType) {
            case UniEventType.OnUpdateExperience: {
                    StartCoroutine(LevelHandler());
                    break;
                }
            case UniEventType.OnLevelup: {
                    UIUtility.SetButtonInteraction(false, btn_levelup, new Text[] { txt_levelup }, null);
                    UpdateUI();
                    break;
                }
        }
    }

    // The isPlaying guards keep repeated calls from restarting the animation or reapplying colors;
    // stopping also sets both animated transforms back to scale 1.
    void CheckBtnAnimtion(bool isPlay) {
        if (isPlay && !btnAnimation.isPlaying) {
            txt_level.color = finishColor;
            fillFinish.SetActive(true);
            btnAnimation.Play("ButtonJitter_ani");
            txt_levelAniamtion.Play("ButtonJitter_ani");
        }
        if (!isPlay && btnAnimation.isPlaying) {
            txt_level.color = originColor;
            btnAnimation.Stop();
            fillFinish.SetActive(false);
            txt_levelAniamtion.Stop();
            btnAnimation.transform.localScale = Vector2.one;
            txt_levelAniamtion.transform.localScale = Vector2.one;
        }
    }

    int ProgressPercent() {
        return GameController.GetExpPercent();
    }

    // The loop body runs once and ends at yield break, so each start performs one check
    // immediately.
    IEnumerator LevelHandler() {
        int percent = 0;
        while (true) {
            percent = ProgressPercent();
            if (percent >= 100) {
                UIUtility.SetButtonInteraction(true, btn_levelup, new Text[] { txt_levelup }, null);
                // The condition guide is shown only while the level-up condition flag is unset and
                // a guide object is assigned.
                if (!GameController.GetConditionLevelup() && c_levelup) {
                    c_levelup.gameObject.SetActive(true);
                }
            } else {
                UIUtility.SetButtonInteraction(false, btn_levelup, new Text[] { txt_levelup }, null);
            }
            UpdateUI();
            yield break;
        }
    }
    void UpdateUI() {
        CheckBtnAnimtion(btn_levelup.interactable);
        // Example: 45% gives 0.45, tweened over 0.3 s; at 100% the label shows the fixed level-up
        // text instead of a level number.
        float targetValue = ProgressPercent() / 100f;
        DOTween.To(() => progress.Value, x => { progress.Value = x; }, targetValue, 0.3f);

        if (targetValue < 1)
            txt_level.text = string.Format("{0} {1}", LocalizedText.GetCurrentLanguageText("Level"), GameController.GetLevel() + 1);
        else
            txt_level.text = "升级";
    }
}
