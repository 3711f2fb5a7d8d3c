/*
 * Scrolls the top and bottom belt graphics of the delivery conveyor in opposite horizontal
 * directions with endless linear tweens, and keeps a static speed boost that other code reads. A
 * DeliverySpeedup event raises the boost, which holds for the speedup duration and then decays in
 * LateUpdate; a storage upgrade changes the level factor. SetSpeedScale sets both tweens' time
 * scale to speedScale × levelSpeedScale. Before guide step 3 the belts stay paused until a speedup
 * arrives at step 3.
 */
using UnityEngine;
using DG.Tweening;
using DalmeRex;

[Subscribe(new UniEventType[] { UniEventType.DeliverySpeedup, UniEventType.OnStorageUpgrade })]
public class ConveyorAnimation : KLBehavior {
    // Static, so every instance and readers such as FinalGoods.SetVelocity see the same boost; 1
    // means no boost.
    static float speedScale = 1;

    public static float levelSpeedScale {
        get {
            return GameAlgorithm.GetMoveSpeedScaleWithStorageLevel(GameController.GetStorageLevel());
        }
    }

    public RectTransform rect_top;
    public RectTransform rect_bottom;
    public Animation ani_nail;
    float speedUPTime;
    public float duration = 29;
    // Anchored x targets: the top belt tweens toward pointleft and its completion callback sets it
    // to pointright, while the bottom belt does the reverse.
    float pointleft = 1520;
    float pointright = -1460;

    Tweener tw_top;
    Tweener tw_bottom;

    public static bool speedUp {
        get {
            return SpeedScale > 1;
        }
    }

    public static float SpeedScale {
        get {
            return speedScale;
        }
    }

    void Start() {
        // Moves from the current x to pointleft over duration seconds of tween time, which
        // timeScale later stretches or shrinks.
        tw_top = DOTween.To(() => rect_top.anchoredPosition, x => { rect_top.anchoredPosition = x; }, new Vector2(pointleft, rect_top.anchoredPosition.y), duration);
        tw_top.OnComplete(() => {
            rect_top.anchoredPosition = new Vector2(pointright, rect_top.anchoredPosition.y);
        });
        SetTween(tw_top);
        tw_bottom = DOTween.To(() => rect_bottom.anchoredPosition, x => { rect_bottom.anchoredPosition = x; }, new Vector2(pointright, rect_bottom.anchoredPosition.y), duration);
        tw_bottom.OnComplete(() => {
            rect_bottom.anchoredPosition = new Vector2(pointleft, rect_bottom.anchoredPosition.y);
        });
        SetTween(tw_bottom);

        // Below guide step 3 both belts and the nail track animation (speed 0) are frozen; the
        // DeliverySpeedup handler resumes the belts when the guide is at step 3.
        if (Guide.Step < 3) {
            tw_bottom.Pause();
            tw_top.Pause();
            if (ani_nail) {
                ani_nail["Track_ani"].speed = 0;
            }
        }
        // Reports the previous top-conveyor slide count, then clears it, so each start logs and
        // resets the tally.
        SDKSupervisorDemo.NewDesignEvent("WhenStart_StorageSlice_Num:" + GameController.SDKInteractionCount(GameController.GetTopConveyorSlideCount()));
        GameController.ResetTopConveyorSlideCount();

        SetSpeedScale();
    }

    private void SetSpeedScale() {
        // Example: speedScale 2 and level factor 1.5 give timeScale 3, so a 29 s pass takes about
        // 9.7 s.
        tw_bottom.timeScale = speedScale * levelSpeedScale;
        tw_top.timeScale = tw_bottom.timeScale;
    }

    void SetTween(Tweener tw) {
        tw.SetEase(Ease.Linear);
        tw.SetLoops(-1);
    }

    float lastTriggerTime = 0;
    public override void UniEventHandler(UniEventArgs arg) {
        base.UniEventHandler(arg);
        switch (arg.eventType) {
            case UniEventType.DeliverySpeedup: {
                    speedScale = GameAlgorithm.GetHamalMoveSlideScale();
                    // Marks the start of the hold window that LateUpdate measures against.
                    speedUPTime = Time.time;
                    if (Guide.Step == 3) {
                        Singleton.GetInstance<Guide>().Hide();
                        tw_top.Play();
                        tw_bottom.Play();
                    }
                    // A slide is counted at most once per speedup-duration window, so repeated
                    // swipes inside it only refresh the boost.
                    if (Time.time - lastTriggerTime > GameAlgorithm.GetDeliverySpeedupDuration()) {
                        lastTriggerTime = Time.time;
                        GameController.TopConveyorSlideCount();
                    }
                    break;
                }
            case UniEventType.OnStorageUpgrade: {
                    SetSpeedScale();
                    break;
                }
        }
    }

    void LateUpdate() {
        // Past the hold time the boost falls by deltaTime / attenuation each frame, e.g.
        // attenuation 2 lowers it by 0.5 per second; the nail animation and tweens are refreshed
        // every frame while boosted.
        if (SpeedScale > 1) {
            float time = Time.time - speedUPTime;
            if (time > GameAlgorithm.GetDeliverySpeedupDuration()) {
                speedScale -= Time.deltaTime / GameAlgorithm.GetDeliverSpeedupAttenuation();
            }
            if (ani_nail) {
                ani_nail["Track_ani"].speed = SpeedScale;
            }
            SetSpeedScale();
        }
    }
}
