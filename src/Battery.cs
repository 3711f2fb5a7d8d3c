/*
 * Models a battery that fills with power at a production line, slides onto a conveyor once full,
 * rides it upward, and goes back to the pool when it hits the end point. Increment sets
 * alreadyToSend at 100 percent. Update then waits until the line's trigger is free and calls
 * StockInConveyor, whose tween hands the battery to the conveyor. Conveyor speedup events raise
 * speedScale, which Update later decays back to 1. Initialize must run on every spawn, because
 * OnDisable nulls the line and both power values.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DalmeRex;

[Subscribe(UniEventType.ConveyorSpeedup, UniEventType.OnRandomBuffValueOn)]
public class Battery : KLBehavior
{
    public BatteryProgressNew progress;
    public BigInteger capacity;
    public BigInteger currentPow;
    [HideInInspector]
    public ProductLine line;
    public float conveyor_x = -26.6f;
    public bool pause;

    private RectTransform rect;
    private bool stockOn;
    private bool moveWithConveyor;
    public float resetScale = 1;
    private float speedScale = 1;
    private float speedUPTime;
    private int speed = 85;
    private bool alreadyToSend;
    public bool optimize;
    public float optimizePos_y = 0;
    public float perProdutLineDistance = 610;
    public Image img_battery;
    public Image img_batteryFill;
    public Sprite spr_normal;
    public Sprite spr_normalFill;
    public Sprite spr_valueBuffOn;
    public Sprite spr_spr_valueBuffOnFill;
    private static TweenCallback ta;
    /// <summary>
    /// Resets all per-use state so a pooled battery starts empty and off the conveyor. The sprite
    /// pair follows the value buff flag at spawn time, and later buff events switch it in
    /// UniEventHandler.
    /// </summary>
    public void Initialize(BigInteger _capaticy,ProductLine _line,Vector3 pos)
    {
        if (!rect)
        {
            rect = GetComponent<RectTransform>();
        }
        this.capacity = _capaticy;
        this.line = _line;
        rect.anchoredPosition = pos;
        this.currentPow = 0;
        stockOn = false;
        progress.Value = 0;
        moveWithConveyor = false;
        alreadyToSend = false;
        if (RandomBuff.RandomBuffValueOn)
        {
            img_battery.sprite = spr_valueBuffOn;
            img_batteryFill.sprite = spr_spr_valueBuffOnFill;
        }
        else
        {
            img_battery.sprite = spr_normal;
            img_batteryFill.sprite = spr_normalFill;
        }
    }


    /// <summary>
    /// Adds power and shows the integer percent from capacity.Percent as a 0 to 1 fill. At 100 or
    /// above it sets alreadyToSend, and Update moves the battery once the line's trigger is
    /// unoccupied.
    /// </summary>
    public void Increment(BigInteger inc)
    {
        currentPow += inc;

        int percent = capacity.Percent(currentPow);
        if (percent >= 100)
        {
            alreadyToSend = true;
        }

        progress.Value = percent / 100f;
    }

    public void StockInConveyor()
    {
        // stockOn makes the slide run once per use. Update can call this every frame while
        // alreadyToSend is set, but only the first call starts a tween.
        if (stockOn)
        {
            return;
        }
        alreadyToSend = false;

        // Slides x to conveyor_x in 0.1 seconds and keeps y. Only when the tween completes does
        // the battery leave the line (BatteryOut), start riding the conveyor, tell the line a
        // battery is on, and start the guide.
        DOTween
            .To(() => rect.anchoredPosition, pos => rect.anchoredPosition = pos, new Vector2(conveyor_x,rect.anchoredPosition.y), 0.1f)
            .SetEase(Ease.Linear)
            .OnStart(() =>
            {

            })
            .OnComplete(() =>
            {
                line.BatteryOut();
                moveWithConveyor = true;
                line.BatteryOn();
                Singleton.GetInstance<Guide>().StartGuide();

            });

        stockOn = true;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Reaching the object named BatteryEndPoint reports the full capacity, not currentPow,
        // through OnUpdateStock and returns this object to the pool at once.
        if (collision.gameObject.name == "BatteryEndPoint")
        {
            this.Send(UniEventType.OnUpdateStock, capacity);
            Lean.Pool.LeanPool.Despawn(gameObject, 0f);
        }
    }

    /// <summary>
    /// Clears references so a pooled instance keeps nothing from its last use. speedScale is reset
    /// so a new spawn does not inherit a speedup.
    /// </summary>
    private void OnDisable()
    {
        line = null;
        capacity = null;
        currentPow = null;
        speedScale = 1f;
    }
    private void OnEnable()
    {
        if (!rect)
        {
            rect = GetComponent<RectTransform>();
        }
        rect.localScale = new Vector3(resetScale, resetScale, resetScale);
    }

    public override void UniEventHandler(UniEventArgs arg)
    {
        base.UniEventHandler(arg);
        switch (arg.eventType)
        {
            case UniEventType.ConveyorSpeedup:
                speedScale = GameAlgorithm.GetConveyorSpeedSlideScale();
                speedUPTime = Time.time;
                break;
            case UniEventType.OnRandomBuffValueOn:
                img_battery.sprite = spr_valueBuffOn;
                img_batteryFill.sprite = spr_spr_valueBuffOnFill;
                break;
        }
    }

    void Update()
    {
        if (optimize)
        {
            // With the field defaults (610 and 0), the images show while world y is between -915
            // and 610 and are hidden outside that range. Only drawing is switched; movement goes
            // on.
            float upView = perProdutLineDistance + optimizePos_y;
            Vector3 nowPos = img_battery.rectTransform.position;
            if (nowPos.y > upView || img_battery.rectTransform.position.y < optimizePos_y - perProdutLineDistance * 1.5f)
            {
                img_battery.enabled = false;
                img_batteryFill.enabled = false;
            }else
            {
                img_battery.enabled = true;
                img_batteryFill.enabled = true;
            }
        }
        if (alreadyToSend && !line.trigger.occupied)
        {
            StockInConveyor();
        }

        if (moveWithConveyor)
        {
            // While guide step 1 is active, the battery holds still on the conveyor.
            if (Guide.Step == 1)
                return;
            // Rises by speed times speedScale times the storage-level factor per second. For
            // example, 85 with both factors at 1 and a 60 fps frame moves about 1.42 units.
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, rect.anchoredPosition.y + speed * speedScale * GameAlgorithm.GetLeftConveyorAndBatterySpeedScaleWithStroageLevel(GameController.GetStorageLevel()) * Time.deltaTime);
        }

        if(speedScale > 1)
        {
            // After a speedup, speedScale holds for the slide duration, then drops by deltaTime
            // divided by attenuation each frame, clamped at 1. For example, from 2 with
            // attenuation 4 it takes 4 more seconds to return.
            float interval = Time.time - speedUPTime;
            if(interval > GameAlgorithm.GetConveyorSpeedSlideDuration())
            {
                // Slowly returns to normal speed.
                speedScale = Mathf.Max(1f, speedScale - (Time.deltaTime / GameAlgorithm.GetConveyorSpeedSlideAttenuation()));
            }
        }
    }
}
