/*
 * Turns mouse drags into swipe events read through OnGUI. A press stores the start point. While
 * dragging, once the accumulated time passes offsetTime, the start-minus-current displacement is
 * sorted into one of four directions and the matching static action fires. The start point then
 * moves to the current point, so each sample measures a new segment. Release clears the remembered
 * direction.
 */
using System;

using UnityEngine;

/// <summary>
/// 手势操作事件
/// </summary>
public class OperationalEvent : MonoBehaviour
{
    /// <summary>
    /// 滑动距离阈值
    /// </summary>
    public float SlidingDistance = 35f;

    /// <summary>
    /// 记录上一次矢量方向
    /// </summary>
    private GestureVector currentVector;

    /// <summary>
    /// 记录初始触摸位置
    /// </summary>
    private Vector2 touchFirst = Vector2.zero;

    /// <summary>
    /// 记录触摸结束时位置
    /// </summary>
    private Vector2 touchSecond = Vector2.zero;

    /// <summary>
    /// Drag time is summed from Time.deltaTime per drag event, so with the small default almost
    /// every drag event past the first is sampled.
    /// </summary>
    public float offsetTime = 0.01f;

    private float timer = 0;

    /// <summary>
    /// 向上滑动事件
    /// </summary>
    public static Action OnUpward;

    /// <summary>
    /// 向下滑动事件
    /// </summary>
    public static Action OnDownward;

    /// <summary>
    /// 向左滑动事件
    /// </summary>
    public static Action OnLeftward;

    /// <summary>
    /// 向右滑动事件
    /// </summary>
    public static Action OnRightward;

    private void OnGUI()
    {
        //捕捉事件类型
        if (Event.current.type == EventType.MouseDown)
        {
            //记录初始位置
            touchFirst = Event.current.mousePosition;
        }

        //按住拖动事件
        if (Event.current.type == EventType.MouseDrag)
        {
            //记录当前位置
            touchSecond = Event.current.mousePosition;

            //移动当前计时器
            timer += Time.deltaTime;

            //达到固定时间
            if (timer > offsetTime)
            {
                //记录当前结束位置
                touchSecond = Event.current.mousePosition;

                // Start minus current, in GUI coordinates where y grows downward. A pointer moving
                // left gives positive x, and a pointer moving up gives positive y.
                Vector2 vector = touchFirst - touchSecond;

                float x = vector.x;
                float y = vector.y;


                //左滑
                if (y + SlidingDistance < x && y > -x + SlidingDistance)
                {
                    // A repeated direction returns before the event, so a drag fires each
                    // direction once until the direction changes or the press ends.
                    if (currentVector == GestureVector.left)
                        return;
                    // Skipped by the repeat check above, that early return also skips the timer
                    // reset and start update, so the next sample measures from the same start.
                    Execute(OnLeftward);
                    currentVector = GestureVector.left;
                }
                //右滑
                else if (y > x + SlidingDistance && y < -x - SlidingDistance)
                {
                    if (currentVector == GestureVector.right)
                        return;
                    Execute(OnRightward);
                    currentVector = GestureVector.right;
                }
                //上滑
                else if (y > x + SlidingDistance && y - SlidingDistance > -x)
                {
                    if (currentVector == GestureVector.up)
                        return;
                    Execute(OnUpward);
                    currentVector = GestureVector.up;
                }
                //下滑
                else if (y + SlidingDistance < x && y < -x - SlidingDistance)
                {
                    if (currentVector == GestureVector.down)
                        return;
                    Execute(OnDownward);
                    currentVector = GestureVector.down;
                }


                //重置计时器
                timer = 0;

                //以当前位置作为新的起点
                touchFirst = touchSecond;
            }
        }

        //抬起事件
        if (Event.current.type == EventType.MouseUp)
        {
            Debug.Log(currentVector);
            //清楚上一次记录矢量
            currentVector = GestureVector.nullVector;
        }
    }


    /// <summary>
    /// The static actions stay null until something subscribes, so an unhandled direction is
    /// silently ignored.
    /// </summary>
    private void Execute(Action act)
    {
        if (act == null)
            return;

        act();
    }
}
