/*
 * A guide finger image animated with DOTween. Click bobs it in place, while SlideUp and SlideRight
 * move it to a fixed local spot and sweep it along one axis. Every animation loops forever on
 * unscaled time. Guide reaches these methods by broadcasting their names. A click on the finger
 * either deactivates it (evaluation mode with clickDisable) or asks the Guide singleton to hide
 * and advance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FingerAnimation : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    public Image img;
    public Tweener tw;
    public bool isEvaluate;
    public bool clickDisable;
    void Start()
    {
        // Only evaluation-mode fingers start animating on their own; the others wait for a
        // broadcast from Guide.
        if (isEvaluate)
        {
            Click();
        }
    }

    protected void Stop()
    {
        if (tw != null)
        {
            tw.Pause();
        }
    }

    public void Click()
    {
        img.enabled = true;
        tw.Kill();
        tw = img.rectTransform.DOAnchorPos(new Vector2(img.rectTransform.anchoredPosition.x - 20, img.rectTransform.anchoredPosition.y + 50), 0.5f);
        tw.SetUpdate(true);
        tw.SetLoops(-1, LoopType.Yoyo);
    }

    public void SlideUp()
    {
        img.enabled = true;
        tw.Kill();
        // The local position is set before the target is read, so the sweep runs from world y to
        // world y + 560 over 0.8 s, with linear easing.
        transform.localPosition = new Vector3(-258, -483);
        tw = transform.DOMoveY(transform.position.y + 560, 0.8f).SetEase(Ease.Linear);
        tw.SetUpdate(true);
        tw.SetLoops(-1, LoopType.Yoyo);

        Debug.Log("slide up");
    }

    public void SlideRight()
    {
        img.enabled = true;
        tw.Kill();
        // Same pattern as SlideUp, but horizontal: it sweeps world x by +386 over 0.6 s.
        transform.localPosition = new Vector3(112, 500);
        tw = transform.DOMoveX(transform.position.x + 386, 0.6f).SetEase(Ease.Linear);
        tw.SetUpdate(true);
        tw.SetLoops(-1, LoopType.Yoyo);
    }


    /// <summary>
    ///   <para>OnPointerClick is called by BaseInputModule when a PointerClick event is executed.</para>
    /// </summary>
    /// <param name="eventData">Current event data.</param>
    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // In evaluation mode a click only hides the finger, and only if clickDisable is set; it
        // never advances the guide step.
        if (isEvaluate)
        {
            if (clickDisable)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            // Outside evaluation mode, every click advances the shared guide step through Hide.
            Singleton.GetInstance<Guide>().Hide();
        }
    }
}
