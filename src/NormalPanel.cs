/*
 * Pops a panel in and out by scaling its inner rect. Enabling the object plays an elastic grow
 * animation, PlayPanelAnimation restarts that animation from zero with an optional completion
 * callback, and ClosePanelAnimation shrinks the rect to zero, guarded by isClosing.
 */
using DG.Tweening;
using UnityEngine;
using CommonWorkFlow;
using DalmeRex;

public class NormalPanel : MonoBehaviour
{
    [HideInInspector] public bool isLevelUp; // 是否已升级？

    /// <summary>
    /// Raised during the 0.2 second close tween; further close calls return early until it
    /// finishes.
    /// </summary>
    public bool isClosing;                  //  这个界面是否正在关闭？

    /// <summary>
    /// 里面小界面的大小，为了设为0执行放大动画后，再次打开界面的时候小界面为原大小
    /// </summary>
    public RectTransform rect;

    /// <summary>
    /// 每次打开该界面的时候就会执行默认函数
    /// </summary>
    public void OnEnable()
    {
        // Runs on every activation, including through Show; the cross extension is closed only
        // when ADS already exists.
        NormalUIShow.Show(rect).SetEase(Ease.OutElastic);       // 播放放大动画

        if (ADS.Instance != null)
        {
            ADS.Instance._headLine_CrossExtension.CloseCrossExtension();
        }
       
    }

    //执行弹窗动画
    public void PlayPanelAnimation(Callback callback=null)
    {
        ADS.Instance._headLine_CrossExtension.CloseCrossExtension();

        // Starts from zero so the grow animation is visible even if the panel is already open.
        rect.transform.localScale = Vector2.zero;
        NormalUIShow.Show(rect).SetEase(Ease.OutElastic).OnComplete(()=>
        {
            if (callback!=null)
            {
                callback();
            }
                       
        }); // 播放放大动画
    }

    //关闭弹窗动画
    public void ClosePanelAnimation(Callback _callback)
    {
        // Ignores close requests while one is running, so the callback runs once per close.
        if (isClosing) return;
        Tweener tweener = rect.DOScale(0, 0.2f); // 关闭动画变化
        isClosing = true;
        tweener.SetEase(Ease.Linear).OnComplete(() =>
        {
            if (_callback != null)
            {
                _callback();
            }
            // Cleared after the callback, so a close call made inside the callback is still
            // ignored.
            isClosing = false;
        });
    }


    //展示
    public void Show()
    {
        // Activating the object triggers OnEnable, which plays the opening animation.
        this.gameObject.SetActive(true);  
    }
}
