/*
 * A worker that drops onto a product's work spot and leaves when tired. Initialize places it above
 * its line and tweens it left to the product's x. It then falls to the product, marks the product
 * workable and starts running. A coroutine drains endurance once a second while it is in position.
 * At zero, or on ResetHamster, EnduranceOut frees the product and drops the worker to the ground,
 * and it then walks right and despawns. Update shows or hides its renderers with the line's
 * visibility.
 */
using System.Collections;
using System.Collections.Generic;
using Lean.Pool;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.Events;

public class HamsterGenerator : MonoBehaviour
{

    public bool isSpriteHamster = false;

    public Animator ani;
    public SpriteRenderer sprite;

    public ProductItem product;

    public int enduranceMax = 25;


    public int currentEndurance;

    public bool onPosition;

    public float speed = 300f;

    public bool runAway = false;

    public Vector2 offset_y;

    Claw mine;

    WaitForSeconds wait = new WaitForSeconds(1);

    RectTransform rect;
    RectTransform rect_product;

    public HamsterEmoji emoji;

    public float selfScale = 0.8f;


    public float ground = -170;
    public RuntimeAnimatorController[] ani_ctrl;

    public SkeletonGraphic sp;


    public void Initialize(ProductItem _product,Claw _mine)
    {

        if (!rect)
        {
            rect = GetComponent<RectTransform>();
        }

        mine = _mine;
        PlayAnimation("Hang", true);

        emoji.Hide();


        rect.anchoredPosition3D = new Vector3(rect.anchoredPosition3D.x, rect.anchoredPosition3D.y, -1);
        rect_product = _product.GetComponent<RectTransform>();
        _product.staff = this;
        currentEndurance = enduranceMax;
        product = _product;
        onPosition = false;
        runAway = false;
        rect.localScale = new Vector3(selfScale, selfScale, 1);

        // Start point for line index 1: y = -35 - 530 + 40 = -525.
        Vector2 hamsterOrig = new Vector2(574.6f, -35);

        hamsterOrig.y -= GetOffsetY();
        hamsterOrig.y += 40;
        transform.localPosition = hamsterOrig;

        Vector2 pos;
        pos = new Vector2(rect_product.anchoredPosition.x, rect.anchoredPosition.y);


        float disHorizontal = rect.anchoredPosition.x - pos.x;

        // Moves at 152 units per second before the line's EntryScale is applied as the tween's
        // timeScale.
        float dur_horizontal = disHorizontal / 152;


        if (ani)
        {

            // Uses the line index to pick the animator controller; if the index is out of range,
            // it logs an error and keeps the current controller.
            int index = product.line.index;

            if (index < GameAlgorithm.hamsterAnimationList.Count)
            {
                ani.runtimeAnimatorController = GameAlgorithm.hamsterAnimationList[index];
            }
            else
            {
                Debug.LogError("Json有错误:仓鼠动画_HamsterGenerator");
            }
        }

        // On arrival the worker starts falling, and the claw is notified here; EnduranceOut
        // notifies it instead when a reset cuts this tween short.
        tw_move_horizontal = DOTween.To(() => rect.anchoredPosition, v => rect.anchoredPosition = v, pos, dur_horizontal).OnComplete(
              () =>
              {
                  PlayAnimation("Fall");
                  MoveToWheel();
                  mine.IDontNeedYouAnymore();
              }).SetEase(Ease.Linear);
        tw_move_horizontal.timeScale = product.line.EntryScale;

        cor_endurance = StartCoroutine(EnduranceExpend());
        SetAnimationScale(1);
    }
    private float GetOffsetY()
    {
        return product.line.index * 530f;
    }

    Tweener tw_move_horizontal;
    void MoveToWheel()
    {
        Vector2 pos;

        // The target is the product's y shifted down by the line offset, plus offset_y on both
        // axes; the fall runs at 500 units per second.
        pos = new Vector2(rect.anchoredPosition.x, rect_product.anchoredPosition.y - GetOffsetY()) + offset_y;

        float disVertical = Mathf.Abs(rect.anchoredPosition.y - pos.y);
        float dur_vertical = disVertical / 500f;

        tw_move_vertical = DOTween.To(() => rect.anchoredPosition, v => rect.anchoredPosition = v, pos, dur_vertical).OnStart(() =>
        {
            Drop();
        }).OnComplete(
             () =>
             {
                 // onPosition is set only here, which is what lets EnduranceExpend start draining.
                 product.workable = true;

                 Run();
                 onPosition = true;

                 if (Guide.Step == 0)
                 {
                     Singleton.GetInstance<Guide>().StartGuide();
                 }
             }).SetEase(Ease.Linear);

    }
    void Run()
    {
        PlayAnimation("Run", true);

        // During the first guide step the run animation is frozen, and it resumes when the guide
        // hides at a step below 1.
        if (Guide.Step < 1)
        {

            if (sp)
            {
                sp.timeScale = 0;

                Guide.OnHide += (step) =>
                {
                    if (step < 1)
                    {
                        sp.timeScale = 1;
                    }
                };
            }
            else if (ani)
            {
                ani.SetFloat("Speed", 0);

                Guide.OnHide += (step) =>
                {
                    if (step < 1)
                    {
                        ani.SetFloat("Speed", 1);
                    }
                };
            }
        }
    }

    Spine.TrackEntry PlayAnimation(string aniName, bool loop = false)
    {
        // Sprite workers use Animator.Play, which ignores loop, and return null; Spine workers
        // play on track 0 and return null when sp or its state is missing.
        if (isSpriteHamster)
        {
            ani.Play(aniName);
            return null;
        }

        else
        {
            return sp?.AnimationState?.SetAnimation(0, aniName, loop);

        }
    }
    Coroutine cor_endurance;
    /// <summary>
    /// Ticks once per second. With enduranceMax 25 the worker lasts 25 decrements plus the tick
    /// that finds 0, about 26 seconds after the guide reaches step 1.
    /// </summary>
    IEnumerator EnduranceExpend()
    {
        while (true)
        {
            yield return wait;
            if (onPosition)
            {
                if (currentEndurance <= 0)
                {
                    EnduranceOut(false);
                    yield break;
                }
                else
                {
                    //引导的时候不掉体力
                    if (Guide.Step >= 1)
                    {
                        currentEndurance--;
                    }

                }
            }
        }
    }

    public void ResetHamster()
    {
        // Stops draining first, so the coroutine cannot run EnduranceOut a second time.
        StopCoroutine(cor_endurance);
        EnduranceOut(true);
    }

    void EnduranceOut(bool isReset)
    {
        CancelInvoke();
        if (tw_move_horizontal != null)
        {
            // Only a reset kills tweens still in flight. Kill(false) skips their OnComplete, so
            // the claw is notified here instead of at arrival.
            if (tw_move_horizontal.IsActive() && tw_move_horizontal.IsPlaying())
            {
                if (isReset)
                {
                    mine.IDontNeedYouAnymore();
                    tw_move_horizontal.Kill(false);
                }
            }
        }
        if (tw_move_vertical != null)
        {
            if (tw_move_vertical.IsActive() && tw_move_vertical.IsPlaying())
            {
                if (isReset)
                {
                    tw_move_vertical.Kill(false);
                }

            }
        }
        product.workable = false;

        // With ground -170, the fall takes 170 / 700 ≈ 0.24 s and ends at -170 below the line
        // offset.
        float disVertical = Mathf.Abs(ground);
        float dur_vertical = disVertical / 700;
        product.staff = null;

        // Only natural exhaustion clears the work spot; a reset leaves that to the caller.
        if (!isReset)
        {
            product.SetWorkSpotEmpty();
        }
        Vector2 pos;
        pos = new Vector2(rect.anchoredPosition.x, -GetOffsetY() + ground);
        Tweener tw_fall = DOTween.To(() => rect.anchoredPosition, v => rect.anchoredPosition = v, pos, dur_vertical).OnStart(
        () =>
        {
            rect.localScale = new Vector3(selfScale, selfScale, 1);
            PlayAnimation("Fall2");
        }
        )
        .OnComplete(
            () =>
            {
                PlayAnimation("Whereabouts");
                // Starts the rightward walk in Update at 225 units per second until x passes 600.
                runAway = true;
                if (product.line._inView)
                {
                    emoji.Show();
                }
            }).SetEase(Ease.Linear);
    }

    void Whereabouts()
    {
        PlayAnimation("Whereabouts");
    }


    void Kneeling()
    {
        PlayAnimation("Kneeling");
    }


    void Drop()
    {
        PlayAnimation("Drop");

    }



    void Update()
    {


        if (product.line._inView)
        {
            if (sp)
            {
                sp.enabled = true;

            }
            if (ani)
            {
                ani.enabled = true;
                sprite.enabled = true;
            }
        }
        else
        {
            if (sp)
            {
                sp.enabled = false;

            }
            if (ani)
            {
                ani.enabled = false;
                sprite.enabled = false;
            }
        }
        if (runAway)
        {
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + Time.deltaTime * 225, rect.anchoredPosition.y);
            if (rect.anchoredPosition.x > 600)
            {
                LeanPool.Despawn(gameObject);
            }
        }

    }

    float lastScale;
    public void SetAnimationScale(float scale)
    {
        // lastScale persists across pooled reuse, so repeating the last scale is skipped. For
        // Spine, the scale is checked against product.staff, which Initialize sets to this worker.
        if (lastScale == scale)
        {
            return;
        }
        if (sp)
        {
            if (product.staff.sp.timeScale != scale)
            {
                sp.timeScale = scale;
            }
        }
        if (ani)
        {
            ani.SetFloat("Speed", scale);
        }

        lastScale = scale;
    }

    private Tweener tw_move_vertical;

    void OnDisable()
    {
        // Hides the sprite for sprite workers; Update turns it on again while the line is in view.
        if (isSpriteHamster)
        {
            sprite.enabled = false;
        }
    }

}
