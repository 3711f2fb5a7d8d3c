/*
 * Spins a wheel sprite and reports each full turn to its product. While the product's line is on
 * and the product is workable, each frame advances the angle by a step derived from
 * clickWheel.Fps. Each full turn invokes product.onFinishOnce. Clicks go to clickWheel.SpeedUp,
 * while OnClickSpeedup flashes a highlight material and makes an unlocked product workable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

using Lean.Pool;
using DalmeRex;

public class WheelAnimation : KLBehavior, IPointerClickHandler
{
    public ClickWheel clickWheel;

    bool round;
    int count;

    float lastDur;
    public float duration = 3;
  
  
	public ProductItem product;
    public ProductItem _product
    {
        get { return product; }
    }

    public Transform wheel;
    public Material mat_normal;
    public Material mat_highLight;
    public SpriteRenderer sp;

    private float currAngle;

    public void OnPointerClick(PointerEventData eventData)
    {
        clickWheel.SpeedUp();
    }

    /// <summary>
    /// Sets the click wheel's speedup scale to 2 and switches to the highlight material for 0.1
    /// seconds.
    /// </summary>
    public void OnClickSpeedup()
    {
        if (Guide.Step == 0 && product.staff && product.staff.onPosition)
        {
            Singleton.GetInstance<Guide>().Hide();
        }

        clickWheel.wheelSpeedupScale = 2;
        sp.material = mat_highLight;
        Invoke("ResetColor", 0.1f);

        if (product.State == WheelState.unlock)
            product.workable = true;

    }

    private void ResetColor()
    {
        sp.material = mat_normal;
    }

    void Update()
    {
        if (product.line.line_on && product.workable)
        {
            GenerationRotate();
        }
    }

    public void AnimationSpeedController(float speed)
    {
        if (product.staff && product.staff.onPosition)
        {
            product.staff.SetAnimationScale(speed);
        }
    }

    /// <summary>
    /// Example: an Fps of 30 gives 12 degrees per frame, so a turn completes after 30 frames. The
    /// angle advances even off screen, so turns keep being counted when the wheel is not drawn. Any
    /// overshoot past 360 is dropped when the angle resets.
    /// </summary>
    void GenerationRotate()
    {
        if (Guide.Step < 1)
        {
            return;
        }

        if (clickWheel.Fps > 0)
        {
            float rotationOnFrame = 360 / clickWheel.Fps;
            currAngle += rotationOnFrame;

            if (product.line._inView)
            {
                wheel.rotation = Quaternion.Euler(0, 0, currAngle);
            }
        }

        if (currAngle >= 360)
        {
            currAngle = 0;
            round = true;
        }

        if (round)
        {
            round = false;
            product.onFinishOnce.Invoke();
            count++;
        }
    }

}
