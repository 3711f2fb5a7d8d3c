// Stand-in for DOTween (DG.Tweening.Core, Plugins.Options, Core.Surrogates): the value tweener and its option types.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly DOGetter<T1> getter;
        private readonly DOSetter<T1> setter;
        private readonly Func<T1, T2, float, T1> lerp;
        private readonly Func<T1, T1, T1> apply;
        private readonly T2 endValue;
        private T1 startValue;

        // lerp maps (start, end, eased 0..1) to a value; apply, when given, keeps the parts of the
        // current value that the tween leaves alone (one axis, alpha only).
        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp, Func<T1, T1, T1> apply)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.apply = apply;
        }

        internal override bool Startup()
        {
            try
            {
                startValue = getter();
                return true;
            }
            catch (Exception e)
            {
                Lost(e);
                return false;
            }
        }

        internal override bool Render()
        {
            float t;
            int loop;
            if (duration <= 0f || position >= FullDuration)
            {
                t = 1f;
                loop = Math.Max(loops, 1) - 1;
            }
            else
            {
                loop = (int)(position / duration);
                t = (float)((position - loop * duration) / duration);
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = 1f - t;
            }
            T1 value = lerp(startValue, endValue, EaseCurves.Evaluate(ease, t));
            try
            {
                if (apply != null)
                {
                    value = apply(getter(), value);
                }
                setter(value);
                return true;
            }
            catch (Exception e)
            {
                Lost(e);
                return false;
            }
        }

        // Safe mode: a getter or setter that fails (its object is gone) kills the tween.
        private void Lost(Exception e)
        {
            Debug.LogWarning("DOTween: a tween's getter or setter failed and the tween was killed: " + e.Message);
            DoKill(false);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }

    public struct VectorOptions
    {
    }

    public struct ColorOptions
    {
    }
}

namespace DG.Tweening.Core.Surrogates
{
    // src imports this namespace (FinalGoods.cs) without using anything from it.
    internal static class SurrogatesNamespace
    {
    }
}
