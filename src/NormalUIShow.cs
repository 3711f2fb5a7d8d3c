using DG.Tweening;
using UnityEngine;

public static class NormalUIShow
{
    /// <summary>
    /// Tweens the scale to 1 over half a second and returns the tweener, so callers can set an
    /// ease.
    /// </summary>
    public static Tweener Show(this RectTransform rect)
    {
        return rect.DOScale(1f, 0.5f);
    }
}
