// Stand-in for DOTween (DG.Tweening.DOTween): creates tweens and advances them each frame on UnityEngine.Player.FrameUpdate.
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    /// <summary>
    /// In this stub only float, Vector2, Vector3 and Color values and sequences can be tweened;
    /// DOTween's To also has overloads for int, Quaternion, string and other types.
    /// </summary>
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;
        private static float lastClock;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, LerpFloat, null));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, LerpVector2, null));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, LerpVector3, null));
        }

        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color, Color, ColorOptions>(getter, setter, endValue, duration, LerpColor, null));
        }

        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<Color, Color, ColorOptions>(getter, setter, new Color(0f, 0f, 0f, endValue), duration, LerpColor,
                (current, v) => new Color(current.r, current.g, current.b, v.a)));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        internal static T Add<T>(T t) where T : Tween
        {
            Sync();
            if (!hooked)
            {
                hooked = true;
                Player.FrameUpdate += Update;
            }
            tweens.Add(t);
            return t;
        }

        internal static float LerpFloat(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector2 LerpVector2(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        internal static Color LerpColor(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        // Player.Reset() turns the clock back to 0: the tweens of the session before die with it.
        private static void Sync()
        {
            float now = Time.realtimeSinceStartup;
            if (now < lastClock)
            {
                foreach (Tween t in tweens)
                {
                    t.active = false;
                    t.playing = false;
                }
                tweens.Clear();
            }
            lastClock = now;
        }

        private static void Update()
        {
            Sync();
            float scaled = Time.deltaTime;
            float unscaled = Time.unscaledDeltaTime;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.sequence != null)
                {
                    continue;
                }
                if (t.TargetGone())
                {
                    t.DoKill(false);
                    continue;
                }
                float delta = (t.independentUpdate ? unscaled : scaled) * t.timeScale;
                if (t.playing && delta != 0f)
                {
                    t.Goto(t.position + delta);
                }
            }
            tweens.RemoveAll(t => !t.active || t.sequence != null);
        }
    }
}
