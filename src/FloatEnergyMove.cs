/*
 * Drives a marker inside a bar: each mouse click gives it a push to the right, and between clicks
 * the push drops steadily, so the marker falls back toward the left edge. Update does nothing
 * until InitOpen(true) sets isOpenFloatMove. From then on, each frame moves the marker in fixed
 * steps of TimeInterval seconds and widens and narrows a sibling "Green" image. While the marker's
 * trigger overlaps an object named "colliderGreen", PlayerMoveSpeed is MaxSpeed and greenTime
 * grows; otherwise it is MinSpeed and the warning animation is played.
 */
using DG.Tweening;
using UnityEngine;

public class FloatEnergyMove : MonoBehaviour
{
    [Header("玩家速度")]
    public float MinSpeed;
    public float MaxSpeed;
    [HideInInspector]
    public float acceleration;
    [HideInInspector]
    public float speedD_Value;
    private RectTransform floatRect;
    private RectTransform GreenImgRect;
    private BoxCollider2D floatBoxCollider;
    private BoxCollider2D GreenAreaCollider;//绿色目标区域碰撞器
    /// <summary>
    /// The parent rect; its sizeDelta.x is the full track length and the right-hand limit for the
    /// marker.
    /// </summary>
    private RectTransform Witdh;
    [Header("点击增加值")]
    public float ClickAddPower = 20f;
    [Header("时间间隔")]
    public float TimeInterval = 0.1f;
    [Header("函数系数")]
    public float A = -0.012f;
    [Header("函数系数")]
    public float B = 1.2f;
    [Header("函数系数")]
    public float C = 20f;
    private float dampingPersent;//阻尼
    /// <summary>
    /// Target x of the marker in track units, clamped to 0..track width on each step.
    /// </summary>
    private float totalPersent;//总共进度
    private float tScale;//缩放系数
    private float tScaleDeltaTime;//时间
    private Vector2 OverPos;
    private float x;
    private float clickAddSpeed;
    /// <summary>
    /// Current push, in percent of track width per second; it goes negative between clicks and then
    /// pulls the marker left.
    /// </summary>
    private float clickPersent;//点击产生的值
    private bool isStopReduceSpeed = false;//是否停止减速
    private bool isCanAddSpeed = true;//是否不在滑动块区域
    private float playerMoveSpeed = 0;
    public float PlayerMoveSpeed { get => playerMoveSpeed; set => playerMoveSpeed = value; }
    private bool isOpenFloatMove;
    public float greenTime = 0;
    public Animation warningAnimation;//警报动画播放器
    private float currentReduceTime = 0;//减少绿色区域时间
    /// <summary>
    /// Seconds since the last position step; starting at 1 makes the first open frame take a step
    /// whenever TimeInterval is at most 1.
    /// </summary>
    private float reduceTimeInterval = 1f;//减少绿色区域时间间隔
    private float greenWidth;
    private bool greenIsAdd = true;//绿色大小
    private float timeCount;//时间记录器
    /// <summary>
    /// Horizontal scale of the green image, swept between about 0.3 and 1.4 by
    /// RandomReduceGreenArea.
    /// </summary>
    private float reducePersent = 1;
    private void Awake()
    {
        Witdh = transform.parent.GetComponent<RectTransform>();
        floatRect = transform.GetComponent<RectTransform>();
        GreenImgRect = transform.parent.Find("Green").GetComponent<RectTransform>();
        GreenAreaCollider = GreenImgRect.transform.GetComponent<BoxCollider2D>();
        floatBoxCollider = floatRect.transform.GetComponent<BoxCollider2D>();
        greenWidth = GreenImgRect.sizeDelta.x;
        // Pins the marker at the right end with y set to 0.
        OverPos = new Vector2(Witdh.sizeDelta.x, 0);
        playerMoveSpeed = MinSpeed;
        acceleration = (MaxSpeed - MinSpeed) / 2f;
        speedD_Value = MaxSpeed - MinSpeed;
    }

    private void Update()
    {
        if (!isOpenFloatMove)
        {
            return;
        }
        FloatMove();
        RandomReduceGreenArea();//减少绿色区域

    }

    private void FloatMove()
    {
        tScaleDeltaTime += Time.unscaledDeltaTime;
        tScale = 1f;
        reduceTimeInterval += Time.unscaledDeltaTime;
        x = floatRect.anchoredPosition.x / Witdh.sizeDelta.x * 100;
        //点击事件
        if (Input.GetMouseButtonDown(0))
        {
            SDKSupervisorDemo.NewDesignEvent("pk_main_click");
            // A click sets the push rather than adding to it, so two clicks within one step push
            // no harder than one.
            clickPersent = ClickAddPower;
        }
        //每个时间间隔更新一次位置
        if (reduceTimeInterval >= TimeInterval)
        {
            // With track width 500, TimeInterval 0.1 and a fresh push of 20, the target moves 20 ×
            // 0.1 / 100 × 500 = 10 units. The push then drops by 20 to 0, next to -20, which moves
            // the target 10 units left, and each later step moves it faster.
            totalPersent += clickPersent * TimeInterval / 100 * Witdh.sizeDelta.x;
            // At the left edge isStopReduceSpeed halts this decrease, so the push keeps its last
            // negative value instead of growing while the marker rests at 0.
            if (!isStopReduceSpeed)//减速
            {
                clickPersent += (-200 * TimeInterval);
            }
            totalPersent = totalPersent < 0 ? 0 : totalPersent;
            totalPersent = totalPersent > Witdh.sizeDelta.x ? Witdh.sizeDelta.x : totalPersent;
            // Each step tweens toward the new target over exactly one step's duration with InQuad
            // easing; the tween also sets y to 0.
            DOTween.To(() => floatRect.anchoredPosition, x => floatRect.anchoredPosition = x, new Vector2(totalPersent, 0), TimeInterval).SetEase(Ease.InQuad);
            // These checks read the position the rect holds now, which trails the tween just
            // started, and snap it at either end.
            if (floatRect.anchoredPosition.x > 0)
            {
                if (floatRect.anchoredPosition.x >= Witdh.sizeDelta.x) //最右边
                {
                    floatRect.anchoredPosition = OverPos;
                    isCanAddSpeed = false;
                    isStopReduceSpeed = false;
                }
                else
                {
                    isCanAddSpeed = true;
                    isStopReduceSpeed = false;
                }
            }
            else//归零
            {
                floatRect.anchoredPosition = new Vector2(0, floatRect.anchoredPosition.y);
                isCanAddSpeed = true;
                isStopReduceSpeed = true;
            }
            reduceTimeInterval = 0;
        }
        // Exact comparison works because the trigger handlers assign MaxSpeed itself; Play is
        // called on every frame spent off the green area.
        if (playerMoveSpeed == MaxSpeed)
        {
            greenTime += Time.unscaledDeltaTime;
        }
        else
        {
            warningAnimation.Play();
        }
    }
    /// <summary>
    /// Opening puts the marker at the left and the green area at full size and centered; closing
    /// only disables the object, which also stops Update. Neither path clears totalPersent or
    /// clickPersent, which InitFloat resets.
    /// </summary>
    public void InitOpen(bool isOpen)
    {
        isOpenFloatMove = isOpen;
        if (isOpen)
        {
            GreenImgRect.transform.localScale = Vector2.one;
            floatRect.anchoredPosition = new Vector2(0, floatRect.anchoredPosition.y);//onPos
            randomDir();
            x = 0;
        }
        playerMoveSpeed = MinSpeed;
        tScaleDeltaTime = 0;
        gameObject.SetActive(isOpen);
        greenIsAdd = true;
    }
    /// <summary>
    /// Resets marker, push, progress and green scale and activates the object, but leaves
    /// isOpenFloatMove as it is.
    /// </summary>
    public void InitFloat()
    {
        GreenImgRect.transform.localScale = Vector2.one;
        floatRect.anchoredPosition = new Vector2(0, floatRect.anchoredPosition.y);//onPos
        x = 0;
        playerMoveSpeed = MinSpeed;
        gameObject.SetActive(true);
        tScaleDeltaTime = 0;
        dampingPersent = 0;
        clickPersent = 0;
        totalPersent = 0;
        currentReduceTime = 0;
        reducePersent = 1;
    }
    /// <summary>
    /// 重置绿色区域位置
    /// </summary>
    private void randomDir()
    {
        // Centers the green area with a centered pivot, so later x scaling grows and shrinks it
        // evenly on both sides.
        GreenImgRect.anchoredPosition = new Vector2(0, GreenImgRect.anchoredPosition.y);
        GreenImgRect.pivot = Vector2.one * 0.5f;
    }
    /// <summary>
    /// 控制绿色目标区域
    /// </summary>
    private void RandomReduceGreenArea()
    {
        // The direction flips only at the ends: 1.39 plus a random step of 0.02 gives 1.41, which
        // turns it to shrinking on the next frame. Steps happen once per frame, so the sweep speed
        // depends on frame rate.
        if (reducePersent <= 0.3f)
        {
            greenIsAdd = true;
        }
        else if (reducePersent >= 1.4f)
        {
            greenIsAdd = false;
        }

        if (greenIsAdd)
        {
            reducePersent += Random.Range(0, 0.02f);
            GreenImgRect.transform.localScale = new Vector2(reducePersent, 1);
        }
        else
        {
            reducePersent -= Random.Range(0, 0.03f);
            GreenImgRect.transform.localScale = new Vector2(reducePersent, 1);
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only the object named colliderGreen counts, and the analytics event is sent once per
        // entry.
        if (other.gameObject.name.Equals("colliderGreen"))
        {
            playerMoveSpeed = MaxSpeed;
            SDKSupervisorDemo.NewDesignEvent("pk_main_wellplay");
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.name.Equals("colliderGreen"))
        {
            playerMoveSpeed = MaxSpeed;
        }
    }

    /// <summary>
    /// Leaving any collider, not only colliderGreen, drops the speed back to MinSpeed.
    /// </summary>
    private void OnTriggerExit2D(Collider2D other)
    {
        playerMoveSpeed = MinSpeed;
    }
}
