/*
 * Shows a claw that tracks a hamster and, once released, plays its animation and slides off to the
 * left before going back to the pool. LateUpdate pins it above the hamster by offset_y until
 * IDontNeedYouAnymore sets runaway. The next LateUpdate then starts a single tween, guarded by
 * runing. Update shows or hides the three parts only when the line's view flag changes.
 */
using Lean.Pool;
using DG.Tweening;
using UnityEngine;

public class Claw : MonoBehaviour
{
    public float offset_y = 10f;

    private Transform hamster;
    private RectTransform rect;
    public Animation ani;
    public GameObject left;
    public GameObject right;
    public GameObject piece;
    float runawaySpeed = 500;
    private bool runaway;
    private bool runing;
    private bool showing;

    private ProductLine line;

    private Tweener tw;

    /// <summary>
    /// Resets the flags for reuse from the pool. This must be called before LateUpdate reaches the
    /// runaway branch, because rect is only fetched here.
    /// </summary>
    public Claw Initalize(Transform _hamster, ProductLine _line)
    {
        hamster = _hamster;
        runaway = false;
        runing = false;
        line = _line;
        rect = GetComponent<RectTransform>();
        ani.Play("Claw_ani_init");
        return this;
    }

    private void Update()
    {
        if (line._inView)
        {
            if (!showing)
                Show();
        }
        else
        {
            if (showing)
                Hide();
        }
    }

    public void Show()
    {
        showing = true;
        left.SetActive(true);
        right.SetActive(true);
        piece.SetActive(true);
    }

    public void Hide()
    {
        showing = false;
        left.SetActive(false);
        right.SetActive(false);
        piece.SetActive(false);
    }

    private void LateUpdate()
    {
        if (hamster && !runaway)
        {
            transform.position = new Vector2(hamster.position.x, hamster.position.y + offset_y);
        }
        else if (runaway && !runing)
        {
            runing = true;
            // The duration grows with the current world x. At x 0 it is (1000 + 0) / 500 / 2 = 1
            // second; at x 500 it is 1.5 seconds.
            float time = (1000 + transform.position.x) / runawaySpeed / 2f;
            float y = rect.anchoredPosition.y;

            tw = DOTween.To(() => rect.anchoredPosition, x => rect.anchoredPosition = x, new Vector2(-526, y), time).SetEase(Ease.Linear).OnComplete(() =>
            {
                LeanPool.Despawn(gameObject);
            });
        }
    }

    void Play()
    {
        ani.Play("Claw_ani");
    }

    public void IDontNeedYouAnymore()
    {
        runaway = true;
        Play();
    }
}
