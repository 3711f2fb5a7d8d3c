/*
 * Shrinks the parent RectTransform to zero over 0.2 seconds. It then lowers the open-window count,
 * hides the grandparent object and runs the stored callback, and Closing stays true while the
 * shrink plays.
 */
using DG.Tweening;
using UnityEngine;
using CommonWorkFlow;

public class PanelClose : MonoBehaviour
{
    private bool closing = false;
    public CommonWorkFlow.Callback _callback;
    public bool Closing
    {
        get { return closing; }
    }

    public void Close()
    {
        // 音效播放
        SoundManager.MSoundManager.PlaySound("se");

        Tweener tween = transform.parent.GetComponent<RectTransform>().DOScale(0f, 0.2f);
        closing = true;
        tween.SetEase(Ease.Linear);
        tween.OnComplete(() =>
        {
            GameController.WindowsCount(-1);
            closing = false;
            transform.parent.parent.gameObject.SetActive(false);
            if (_callback != null)
            {
                _callback();
                // Cleared after running, so each assignment of the callback fires at most once.
                _callback = null;
            }
        });
    }
}
