/*
 * Launches the child sprites one after another toward a target point and reports each arrival and
 * the end of the whole run through callbacks. InitAnimation arms a run by restoring the scale,
 * storing the callbacks, resetting the index and playing the glow particles and the Animation.
 * StartPlayAnimation then sends the first sprite, and WaitForPlayAnimation feeds each following
 * one back through PlayAnimation. Sprites are parked at (5000, 5000) while idle. isPlaying blocks
 * a new run until the last sprite's tween completes.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayEffectAnimation : MonoBehaviour {

    private ParticleSystem flashEffect;
    private Animation mineAnimation;
    private Transform[] childsTransform;
    private int playAniamtionIndex = 0;
    [HideInInspector]
    public bool isPlaying = false;
    private Vector2 targetPosition;
    private CommonWorkFlow.Callback callback;
    private CommonWorkFlow.Callback finish;
    private Vector2 originScale;

    // Use this for initialization
    void Awake() {
        flashEffect = transform.Find("glow").GetComponent<ParticleSystem>();
        mineAnimation = GetComponent<Animation>();
        // The last child is left out. With four children, children 0 to 2 are collected and
        // parked, and child 3 is never moved by this class.
        childsTransform = new Transform[transform.childCount - 1];
        for (int i = 0; i < transform.childCount - 1; i++) {
            childsTransform[i] = transform.GetChild(i);
            childsTransform[i].position = Vector2.one * 5000;
        }

        originScale = transform.localScale;
    }
    /// <summary>
    /// Ignored while a run is in progress, so the current run's callbacks and target are not
    /// replaced midway.
    /// </summary>
    public void InitAnimation(Vector2 targetPosition, CommonWorkFlow.Callback _callback,CommonWorkFlow.Callback _finish=null) {
        if (isPlaying)
        {
            return;
        }
        transform.localScale = originScale;
        isPlaying = true;
        callback = _callback;
        finish = _finish;
        flashEffect.Play();
        mineAnimation.Play();
        playAniamtionIndex = 0;
        this.targetPosition = targetPosition;
    }

    public void StartPlayAnimation()
    {
        if (childsTransform != null)
            PlayAnimation(targetPosition);
    }

    /// <summary>
    /// 播放子弹拖尾动画
    /// </summary>
    private void PlayAnimation(Vector2 targetPosition) {

        // Guards against a call arriving after every sprite has already been launched.
        if (playAniamtionIndex >= childsTransform.Length) {
            StopCoroutine("WaitForPlayAnimation");
            return;
        }

        MoveToTargetPosition(childsTransform[playAniamtionIndex], targetPosition);
        playAniamtionIndex++;
        if (playAniamtionIndex >= childsTransform.Length)
        {
            StopCoroutine("WaitForPlayAnimation");
            return;
        }
        // Started by name so the StopCoroutine("WaitForPlayAnimation") calls can reach it. With
        // three sprites, launches happen at 0, 0.1 and 0.2 s and arrivals at 0.3, 0.4 and 0.5 s.
        StartCoroutine("WaitForPlayAnimation");
    }
    IEnumerator WaitForPlayAnimation() {

        yield return new WaitForSeconds(0.1f);
        PlayAnimation(targetPosition);
    }

    /// <summary>
    /// 移动到目标位置
    /// </summary>
    /// <param name="mineTransform"></param>
    /// <param name="targetPosition"></param>
    private void MoveToTargetPosition(Transform mineTransform,Vector3 targetPosition)
    {
        // Tweens localPosition, with the Vector2 target widened to z = 0, over 0.3 s. callback
        // runs once per sprite on arrival, and then the sprite is parked again in world space.
        var tweener = DOTween.To(() => mineTransform.localPosition, x => mineTransform.localPosition = x, targetPosition, 0.3f).OnComplete(delegate ()
        {
            if (callback != null)
                callback();
            mineTransform.position = Vector2.one * 5000;

            // The sprites fly for the same time in launch order, so the last one launched lands last.
            if (mineTransform == childsTransform[childsTransform.Length - 1])
            {
                isPlaying = false;
                if (finish != null)
                    finish();
                // Cleared so a finish handler fires at most once per run.
                finish = null;
            }
        });
        tweener.SetAutoKill(true);
    }

    //stopttt the animation
    private void StopAnimation()
    {
        transform.localScale = Vector3.zero;
    }
}
