/*
 * Runs an endless yoyo tween from the current scale to 0.8 over 0.7 s; it is paused on disable,
 * resumed on enable and killed on destroy.
 */
using DG.Tweening;
using UnityEngine;

public class RandomBuffAnimation : MonoBehaviour
{
    private Tweener tw;
    private void OnEnable()
    {
        if (tw == null)
        {
            // Created only on the first enable; later enables resume this same tween.
            tw = transform.DOScale(0.8f, 0.7f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            tw.Play();
        }
    }

    private void OnDisable()
    {
        tw.Pause();
    }

    private void OnDestroy()
    {
        tw.Kill();
    }
}
