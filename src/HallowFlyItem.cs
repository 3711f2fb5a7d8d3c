/*
 * Moves one Halloween creature across the UI and turns a click on it into a reward. Awake caches
 * the child animations and button, hides all three creature variants and wires the click.
 * BeginMove shows the variant for the given type and plays the fly animation. It then places the
 * object off the left side at a random height, logs a show event, and tweens it linearly to the
 * right side, destroying it when the tween completes. A click opens the reward panel for the
 * stored type and destroys the object; Out lets other code remove it early.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 万圣节同屏怪物的飞行轨迹展示脚本
/// 控制飞行轨迹并通过点击回掉脚本
/// </summary>
public class HallowFlyItem : MonoBehaviour
{
    /// <summary>
    /// 自身的RectTransform
    /// </summary>
    private RectTransform selfRectTr;

    private RectTransform itemRectTr;

    /// <summary>
    /// 用于飞动的总节点动画
    /// </summary>
    private Animation anItemFly;

    /// <summary>
    /// 移动动态的动画数组
    /// </summary>
    private Animation[] ItemFlyAnimArray = new Animation[3];

    /// <summary>
    /// 点击item的按钮对象
    /// </summary>
    private Button btnItem;

    /// <summary>
    /// 移动项的类型
    /// </summary>
    private int _type;

    /// <summary>
    /// 移动速度控制
    /// </summary>
    private float speedTime;

    #region Mono

    private void Awake()
    {
        selfRectTr = GetComponent<RectTransform>();
        // These child paths must exist, since Transform.Find returns null for a missing child and
        // GetComponent on it then throws.
        anItemFly = transform.Find("item").GetComponent<Animation>();
        btnItem = transform.Find("item").GetComponent<Button>();
        ItemFlyAnimArray[0] = transform.Find("item/shuiji_bianfu").GetComponent<Animation>();
        ItemFlyAnimArray[1] = transform.Find("item/shuiji_gulu").GetComponent<Animation>();
        ItemFlyAnimArray[2] = transform.Find("item/shuiji_nangua").GetComponent<Animation>();
        btnItem.onClick.AddListener(OnPointerClick);
        ItemFlyAnimArray[0].gameObject.SetActive(false);
        ItemFlyAnimArray[1].gameObject.SetActive(false);
        ItemFlyAnimArray[2].gameObject.SetActive(false);
    }

    #endregion

    /// <summary>
    /// 开始项目的飞行动画
    /// </summary>
    public void BeginMove(int type)
    {
        //0 is bianfu
        //1 is guling
        //2 is nangua
        ItemFlyAnimArray[0].gameObject.SetActive(type == 0);
        ItemFlyAnimArray[1].gameObject.SetActive(type == 1);
        ItemFlyAnimArray[2].gameObject.SetActive(type == 2);
        // A type outside 0..2 leaves every variant hidden and logs no show event; the stored value
        // is what the click handler passes to the reward panel.
        _type = type;
        anItemFly.Play();
        // Start and end heights fall within ±30% of Screen.height; for a 1920 pixel screen that is
        // -576..576.
        float proportionY = 0.3f;
        float startY;
        float endY =
            UnityEngine.Random.Range(-Screen.height * proportionY, Screen.height * proportionY);
        startY = UnityEngine.Random.Range(-Screen.height * proportionY, Screen.height * proportionY);
        selfRectTr.anchoredPosition = new Vector2(-1000f, startY);
        switch (type)
        {
            case 0:
                SDKSupervisorDemo.NewDesignEvent("halloween_bat_show");
                break;
            case 1:
                SDKSupervisorDemo.NewDesignEvent("halloween_ghost_show");
                break;
            case 2:
                SDKSupervisorDemo.NewDesignEvent("halloween_pumpkin_show");
                break;
        }
        // speedTime must be set here because the tween below reads it once when it is created.
        UpdateAnimTime();
        //添加动画结束监听
        DOTween.To(() => selfRectTr.anchoredPosition, x => selfRectTr.anchoredPosition = x, new Vector2(1000, endY),
                    speedTime)
                .SetEase(Ease.Linear)
                .OnComplete(() => { DestroySelf(); });
    }

    /// <summary>
    /// The flight lasts 10 seconds, or 20 when Time.timeScale is above 1; calling this later
    /// changes only speedTime, not a tween already running.
    /// </summary>
    public void UpdateAnimTime()
    {
        speedTime = 10f;

        if (Time.timeScale > 1f)
        {
            speedTime *= 2f;
        }
    }

    /// <summary>
    /// 在点击后做数据处理与显示弹出哪个奖励处理等
    /// </summary>
    private void OnPointerClick()
    {
        {
            CommonWorkFlow.SoundManager.MSoundManager.PlaySound("se", 1.0f);
        }
        // The stored creature type selects which reward the panel shows.
        GameController._instance.ClickFlyRewardPanel.InitPanel(_type);
        DestroySelf();
    }

    /// <summary>
    /// 事件外部调用的出界方法
    /// </summary>
    public void Out()
    {
        DestroySelf();
    }

    private void DestroySelf()
    {
        Destroy(gameObject);
    }
}
