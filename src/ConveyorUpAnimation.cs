/*
 * Drives a vertical feeder belt graphic with an endless linear tween from its current y toward
 * point_top, scaled by a storage-level speed and a temporary swipe boost. A ConveyorSpeedup event
 * sets the boost, which is held for the slide duration and then decays toward 1. Update writes the
 * tween's timeScale every frame. Before guide step 2 the belt stays paused, and a speedup at step
 * 1 starts it.
 */
using UnityEngine;
using DG.Tweening;
using DalmeRex;

[Subscribe(new UniEventType[] { UniEventType.ConveyorSpeedup })]
public class ConveyorUpAnimation : KLBehavior {

    public float speed { get { return GameAlgorithm.GetLeftConveyorAndBatterySpeedScaleWithStroageLevel(GameController.GetStorageLevel()); } }
    public RectTransform rect;
    public float point_top = 105;
    public float time = 1;
    private Tweener tw;
    private float point_bottom;
    float speedScale = 1;

    void Start() {
        tw = DOTween.To(() => rect.anchoredPosition, x => { rect.anchoredPosition = x; }, new Vector2(rect.anchoredPosition.x, point_top), time);
        tw.OnComplete(() => {
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, point_bottom);
        });
        // With false the tween runs on Unity's scaled time, so a changed Time.timeScale also
        // affects it.
        tw.SetUpdate(false);
        tw.SetEase(Ease.Linear);
        tw.SetLoops(-1);
        if (Guide.Step < 2) {
            tw.Pause();
        }
        // Logs the previous left-conveyor slide count, then clears it.
        SDKSupervisorDemo.NewDesignEvent("WhenStart_TransformSlice_Num:" + GameController.SDKInteractionCount(GameController.GetLeftConveyorSlideCount()));
        GameController.ResetLeftConveyorSlideCount();
    }
    float speedUPTime;
    float lastTriggerTime = 0;
    public override void UniEventHandler(UniEventArgs arg) {
        base.UniEventHandler(arg);
        switch (arg.eventType) {
            case UniEventType.ConveyorSpeedup: {
                    speedScale = GameAlgorithm.GetConveyorSpeedSlideScale();
                    speedUPTime = Time.time;
                    if (Guide.Step == 1) {
                        Singleton.GetInstance<Guide>().Hide();
                        tw.Play();
                    }
                    // One slide is counted per duration window; swipes inside the window only
                    // refresh the boost and its start time.
                    if (Time.time - lastTriggerTime > GameAlgorithm.GetConveyorSpeedSlideDuration()) {
                        lastTriggerTime = Time.time;
                        GameController.LeftConveyorSlideCount();
                    }
                    break;
                }
        }
    }

    void Update() {
        if (speedScale > 1) {
            float time = Time.time - speedUPTime;
            if (time > GameAlgorithm.GetConveyorSpeedSlideDuration()) {
                // Decays linearly after the hold period, down to 1.
                speedScale = Mathf.Max(1f, speedScale - Time.deltaTime / GameAlgorithm.GetConveyorSpeedSlideAttenuation());
            }
        }
        // Example: level speed 1.2 and boost 2 give timeScale 2.4.
        tw.timeScale = speed * speedScale;
    }
}
