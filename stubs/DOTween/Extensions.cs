// Stand-in for DOTween (DG.Tweening extension methods): tween settings, control, and the shortcuts on Transform/RectTransform.
using System;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        // a setting or control that only a live tween takes; a null or killed tween is passed on as it is
        internal static T IfActive<T>(T t, Action<T> set) where T : Tween
        {
            if (t != null && t.active)
            {
                set(t);
            }
            return t;
        }

        /// <summary>
        /// Only the ease type is set here; DOTween also has SetEase overloads that take an
        /// overshoot, or an amplitude and a period.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return IfActive(t, x => x.ease = ease);
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && t.active && !t.started)
            {
                t.loops = loops == 0 ? 1 : loops;
            }
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active && !t.started)
            {
                t.loopType = loopType;
            }
            return t.SetLoops(loops);
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return IfActive(t, x => x.independentUpdate = isIndependentUpdate);
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            return IfActive(t, x => x.autoKill = autoKillOnCompletion);
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            return IfActive(t, x => x.onStart = action);
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            return IfActive(t, x => x.onUpdate = action);
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            return IfActive(t, x => x.onComplete = action);
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active && !s.started && t != null && t.active && t.sequence == null)
            {
                s.Add(t);
            }
            return s;
        }
    }

    // Control methods accept a null tween and do nothing with it, as callers rely on.
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.completed)
            {
                t.playing = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            return TweenSettingsExtensions.IfActive(t, x => x.playing = false);
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                t.DoKill(complete);
            }
        }

        public static bool IsActive(this Tween t)
        {
            return t != null && t.active;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.playing && !t.completed;
        }
    }

    public static class ShortcutExtensions
    {
        private static readonly System.Random shakeRandom = new System.Random(0);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return Shortcut(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration, DOTween.LerpVector3, null);
        }

        /// <summary>
        /// This stub has no snapping argument, unlike DOTween's DOMoveX, DOMoveY and DOAnchorPos,
        /// which take an optional one that rounds to whole numbers.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration)
        {
            return Shortcut(target, () => target.position, v => target.position = v, new Vector3(endValue, 0f, 0f), duration, DOTween.LerpVector3,
                (current, v) => new Vector3(v.x, current.y, current.z));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration)
        {
            return Shortcut(target, () => target.position, v => target.position = v, new Vector3(0f, endValue, 0f), duration, DOTween.LerpVector3,
                (current, v) => new Vector3(current.x, v.y, current.z));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Shortcut(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, DOTween.LerpVector2, null);
        }

        // The scale leaves its start by random offsets (each roughly opposite the last, turned by up to
        // 'randomness' degrees), 'vibrato' of them a second, fading when asked, and ends where it began.
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[n + 1];
            // The offsets come from a generator seeded with 0, so shakes repeat identically from
            // run to run; DOTween draws them from UnityEngine.Random.
            double angle = shakeRandom.NextDouble() * 360.0;
            for (int i = 1; i < n; i++)
            {
                float s = fadeOut ? strength * (n - i) / n : strength;
                double rad = angle * Math.PI / 180.0;
                points[i] = new Vector3((float)Math.Cos(rad) * s, (float)Math.Sin(rad) * s, 0f);
                angle += 180.0 + (shakeRandom.NextDouble() * 2.0 - 1.0) * randomness;
            }
            Func<Vector3, Vector3, float, Vector3> shake = (start, end, e) =>
            {
                float at = Math.Clamp(e, 0f, 1f) * n;
                int i = Math.Min((int)at, n - 1);
                Vector3 offset = DOTween.LerpVector3(points[i], points[i + 1], at - i);
                return new Vector3(start.x + offset.x, start.y + offset.y, start.z + offset.z);
            };
            return Shortcut(target, () => target.localScale, v => target.localScale = v, Vector3.zero, duration, shake, null).SetEase(Ease.Linear);
        }

        private static TweenerCore<T, T, VectorOptions> Shortcut<T>(Component target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> apply)
        {
            TweenerCore<T, T, VectorOptions> t = new TweenerCore<T, T, VectorOptions>(getter, setter, endValue, duration, lerp, apply);
            t.target = target;
            return DOTween.Add(t);
        }
    }
}
