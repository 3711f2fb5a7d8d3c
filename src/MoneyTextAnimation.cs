/*
 * Floating money text. StartAnimation tints it by resetCount and sets the string, with a "+$ "
 * prefix for doll labels. It then plays a 0.5 s linear rise followed by a 0.5 s InCubic fade to
 * zero alpha, and despawns to the pool. Callers spawn it first and then call StartAnimation, as
 * Hamal's ShowMoney does.
 */
using UnityEngine;
using DG.Tweening;
using Lean.Pool;
using UnityEngine.UI;
using TooSimpleFramework.UI;

public class MoneyTextAnimation : MonoBehaviour
{
    public Color normalColor;
    public Color resetOneColor;
    public Color resetTwoColor;
    public Color resetThirdColor;
    
    public Text text;
    private Tweener tw_move;
    private Tweener tw_alpha;
    public bool doll = false;
    private float x;
    private float y;
    public float height = 180;
    private float random_height;
    Vector3 initScale = new Vector3(1f, 1f, 1);

    private Sequence sequence;
    private OutlineEx _outlineEx;
    DG.Tweening.Core.TweenerCore<Vector2, Vector2, DG.Tweening.Plugins.Options.VectorOptions> textMoveDoTween;
    DG.Tweening.Core.TweenerCore<Color, Color, DG.Tweening.Plugins.Options.ColorOptions> textColorDoTween;

    private void Awake()
    {
        _outlineEx = GetComponent<OutlineEx>();
    }

    private void Start()
    {
        // Runs once at first spawn; paused, so they leave the rise and fade to StartAnimation's sequence.
        textMoveDoTween = DOTween.To(() => text.rectTransform.anchoredPosition, v => text.rectTransform.anchoredPosition = v, new Vector2(x, y + random_height), 0.5f).Pause();
        textColorDoTween = DOTween.ToAlpha(() => text.color, c => text.color = c, 0, 0.5f).Pause();
    }
    
    public void StartAnimation(string money,int resetCount = 0)
    {
        if (_outlineEx != null)
        {
            _outlineEx.followAlpha = true;
        }

        // Counts 0, 1 and 2 get their own colors, and any other value gets the third reset color.
        // Setting the color also replaces the alpha that the last fade left at zero.
        if (resetCount == 0)
        {
            text.color = normalColor;
        }
       else if (resetCount == 1)
        {
            text.color = resetOneColor;
        }
        else if (resetCount == 2)
        {
            text.color = resetTwoColor;
        }
        else
        {
            text.color = resetThirdColor;
        }

        text.rectTransform.localScale = initScale;

        if (doll)
        {
            text.text = string.Format("+$ {0}",money);
        }
        else
        {
            text.text = money;
        }

        // The rise starts from wherever the text sits now, not from a stored origin.
        x = text.rectTransform.anchoredPosition.x;
        y = text.rectTransform.anchoredPosition.y;
        // With the default height of 180, the text rises between 80 and 140 units.
        random_height = Random.Range(height - 100 , height - 40);
        tw_move = DOTween.To(() => text.rectTransform.anchoredPosition, v => text.rectTransform.anchoredPosition = v, new Vector2(x, y + random_height), 0.5f).SetEase(Ease.Linear);
        tw_alpha = DOTween.ToAlpha(() => text.color, c => text.color = c, 0, 0.5f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            LeanPool.Despawn(gameObject);
        });

        // The sequence plays the two tweens one after the other, so the fade begins only after the
        // rise ends.
        sequence = DOTween.Sequence();
        sequence.Append(tw_move);
        sequence.Append(tw_alpha);
    }
}
