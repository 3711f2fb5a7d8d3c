// Stand-in for DOTween (DG.Tweening): the tween types; values move on the engine's simulated clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Only six ease types exist here. DOTween's Ease has many more and begins with Unset, so the
    /// numbers behind these names differ from the library's.
    /// </summary>
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InCubic,
        InOutBack,
        OutElastic
    }

    /// <summary>
    /// DOTween's LoopType also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        public float timeScale = 1f;

        internal object target;
        internal Sequence sequence;
        internal float sequenceStart;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool independentUpdate;
        internal bool autoKill = true;
        internal bool active = true;
        internal bool playing = true;
        internal bool started;
        internal bool completed;
        internal float duration;
        internal double position;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        internal Tween()
        {
        }

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        // Reads the start value; false when the getter fails (the tween is then killed).
        internal abstract bool Startup();

        // Applies the state at 'position'; false when the tween was killed meanwhile.
        internal abstract bool Render();

        internal bool TargetGone()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return target != null && o == null;
        }

        internal void Goto(double to)
        {
            if (!active || completed)
            {
                return;
            }
            if (TargetGone())
            {
                DoKill(false);
                return;
            }
            if (!started)
            {
                started = true;
                if (!Startup())
                {
                    return;
                }
                Call(onStart);
                if (!active)
                {
                    return;
                }
            }
            float full = FullDuration;
            // the frame step (0.02f) is a little under 0.02: a tween ends on the frame its duration is reached
            position = to >= full - 1e-4 ? full : to;
            if (!Render())
            {
                return;
            }
            Call(onUpdate);
            if (active && position >= full)
            {
                completed = true;
                playing = false;
                Call(onComplete);
                if (autoKill && sequence == null)
                {
                    DoKill(false);
                }
            }
        }

        internal virtual void DoKill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete && !completed && loops >= 0)
            {
                Goto(FullDuration);
            }
            active = false;
            playing = false;
        }

        // Safe mode: an error in a callback is logged and the tween goes on.
        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();

        internal Sequence()
        {
        }

        internal void Add(Tween t)
        {
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            t.sequence = this;
            t.sequenceStart = duration;
            children.Add(t);
            duration += t.FullDuration;
        }

        internal override bool Startup()
        {
            return true;
        }

        internal override bool Render()
        {
            foreach (Tween t in children)
            {
                if (position >= t.sequenceStart)
                {
                    t.Goto(position - t.sequenceStart);
                }
                if (!active)
                {
                    return false;
                }
            }
            return true;
        }

        internal override void DoKill(bool complete)
        {
            if (!active)
            {
                return;
            }
            base.DoKill(complete);
            foreach (Tween t in children)
            {
                t.DoKill(false);
            }
        }
    }

    internal static class EaseCurves
    {
        /// <summary>
        /// The overshoot of InOutBack and the period of OutElastic are fixed constants here, where
        /// DOTween lets SetEase pass its own values.
        /// </summary>
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.InOutBack:
                    {
                        const float s = 1.70158f * 1.525f;
                        float u = t * 2f;
                        if (u < 1f)
                        {
                            return 0.5f * (u * u * ((s + 1f) * u - s));
                        }
                        u -= 2f;
                        return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                    }
                case Ease.OutElastic:
                    {
                        if (t <= 0f || t >= 1f)
                        {
                            return t <= 0f ? 0f : 1f;
                        }
                        const float p = 0.3f;
                        return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - p / 4f) * (2 * Math.PI) / p)) + 1f;
                    }
            }
            return t;
        }
    }
}
