// Stand-in for Unity's legacy Animation (Animation, AnimationState, AnimationClip, AnimationEvent, WrapMode; no curves, no renderer): clips play over the simulated clock and fire their events by SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each enabled Animation joins a shared list that is hooked once to Player.FrameUpdate. Each
    /// frame, every playing state advances by Time.deltaTime times its speed, taking its wrap mode
    /// from the state, then the clip, then the Animation, and Once when all three are Default. A
    /// generation count on each state lets a handler that stops or replays the state cut short the
    /// events still due.
    /// </summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class AnimationEvent
    {
        public AnimationEvent()
        {
            stringParameter = string.Empty;
            functionName = string.Empty;
        }

        public string stringParameter { get; set; }
        /// <summary>
        /// These three have no setter here, unlike Unity, where they can be set, so every event
        /// carries 0, 0 and null for them.
        /// </summary>
        public float floatParameter { get; }
        public int intParameter { get; }
        public Object objectReferenceParameter { get; }
        public string functionName { get; set; }
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        List<AnimationEvent> clipEvents = new List<AnimationEvent>();
        float clipLength = -1f;

        public AnimationClip()
        {
        }

        public bool legacy { get; set; }
        public WrapMode wrapMode { get; set; }

        // There are no curves to measure, so the host gives the length; left unset, the clip ends at its last event.
        public float length
        {
            get
            {
                if (clipLength >= 0f)
                    return clipLength;
                float last = 0f;
                foreach (AnimationEvent e in clipEvents)
                    last = Math.Max(last, e.time);
                return last;
            }
            set { clipLength = value; }
        }

        public void AddEvent(AnimationEvent evt)
        {
            // Kept in time order; events at the same time keep the order they were added.
            int i = clipEvents.Count;
            while (i > 0 && clipEvents[i - 1].time > evt.time)
                i--;
            clipEvents.Insert(i, evt);
        }

        internal List<AnimationEvent> EventList { get { return clipEvents; } }
    }

    public class AnimationState
    {
        float stateSpeed = 1f;
        internal bool playing;
        internal bool fresh;
        internal int generation;

        AnimationState()
        {
        }

        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; private set; }
        public string name { get; set; }
        public float time { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip.length; } }

        public float speed
        {
            get { return stateSpeed; }
            set { stateSpeed = value; }
        }
    }

    public class Animation : Behaviour
    {
        static readonly List<Animation> active = new List<Animation>();
        static bool hooked;
        List<AnimationState> states = new List<AnimationState>();
        bool autoPlay = true;

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        public bool playAutomatically
        {
            get { return autoPlay; }
            set { autoPlay = value; }
        }

        public AnimationState this[string name]
        {
            get { return Find(name); }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states)
                    if (s.playing)
                        return true;
                return false;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = Find(newName);
            if (s != null)
                states.Remove(s);
            states.Add(new AnimationState(clip, newName));
        }

        public bool Play()
        {
            if (clip == null)
                return false;
            if (Find(clip.name) == null)
                AddClip(clip, clip.name);
            return Play(clip.name);
        }

        // As in Unity: the others stop and rewind; a state that is already playing goes on without rewinding.
        public bool Play(string animation)
        {
            AnimationState target = Find(animation);
            if (target == null)
                return false;
            foreach (AnimationState s in states)
                if (s != target)
                    StopState(s);
            if (!target.playing)
            {
                target.playing = true;
                target.fresh = true;
                target.generation++;
            }
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
                StopState(s);
        }

        AnimationState Find(string name)
        {
            foreach (AnimationState s in states)
                if (s.name == name)
                    return s;
            return null;
        }

        static void StopState(AnimationState s)
        {
            if (s.playing)
                s.generation++;
            s.playing = false;
            s.time = 0f;
        }

        void OnEnable()
        {
            if (!hooked)
            {
                hooked = true;
                Player.FrameUpdate += UpdateAll;
            }
            if (!active.Contains(this))
                active.Add(this);
            if (autoPlay)
                Play();
        }

        void OnDisable()
        {
            active.Remove(this);
            Stop();
        }

        static void UpdateAll()
        {
            active.RemoveAll(a => a == null);
            foreach (Animation a in active.ToArray())
            {
                if (a == null || !a.isActiveAndEnabled)
                    continue;
                foreach (AnimationState s in a.states.ToArray())
                    if (s.playing)
                        a.Advance(s, Time.deltaTime);
            }
        }

        WrapMode Wrap(AnimationState s)
        {
            if (s.wrapMode != WrapMode.Default)
                return s.wrapMode;
            if (s.clip.wrapMode != WrapMode.Default)
                return s.clip.wrapMode;
            return wrapMode != WrapMode.Default ? wrapMode : WrapMode.Once;
        }

        void Advance(AnimationState s, float dt)
        {
            float L = s.length;
            float t0 = s.time;
            float t1 = t0 + dt * s.speed;
            bool fresh = s.fresh;
            s.fresh = false;
            WrapMode mode = Wrap(s);
            bool once = mode != WrapMode.Loop && mode != WrapMode.PingPong && mode != WrapMode.ClampForever;
            bool ends = once && (t1 >= L || t1 < 0f);
            if (once)
                t1 = Mathf.Clamp(t1, 0f, L);
            s.time = t1;

            // Each event's moments on the play line: once per cycle when looping, mirrored on the way back in ping-pong.
            bool forward = t1 >= t0;
            float lo = Math.Min(t0, t1), hi = Math.Max(t0, t1);
            bool cycles = (mode == WrapMode.Loop || mode == WrapMode.PingPong) && L > 0f;
            int kStart = cycles ? (int)Math.Floor(t0 / L) : 0;
            int kFrom = cycles ? (int)Math.Floor(lo / L) - 1 : 0;
            int kTo = cycles ? (int)Math.Floor(hi / L) + 1 : 0;
            List<KeyValuePair<float, AnimationEvent>> due = new List<KeyValuePair<float, AnimationEvent>>();
            for (int k = forward ? kFrom : kTo; forward ? k <= kTo : k >= kFrom; k += forward ? 1 : -1)
            {
                foreach (AnimationEvent e in s.clip.EventList)
                {
                    float at = mode == WrapMode.PingPong && (k & 1) != 0 ? (k + 1) * L - e.time : k * L + e.time;
                    // The starting moment counts only on a fresh play, and only for the cycle it starts in.
                    bool start = fresh && at == t0 && k == kStart;
                    // Ping-pong's turning moment belongs to the cycle that ends there.
                    if (mode == WrapMode.PingPong && at == k * L && !start)
                        continue;
                    bool passed = forward ? (at > t0 || start) && at <= t1 : (at < t0 || start) && at >= t1;
                    if (passed)
                        due.Add(new KeyValuePair<float, AnimationEvent>(at, e));
                }
            }
            // Stable, so at a cycle's seam the ending cycle's events come before the next one's.
            due = forward ? due.OrderBy(d => d.Key).ToList() : due.OrderByDescending(d => d.Key).ToList();

            int generation = s.generation;
            foreach (KeyValuePair<float, AnimationEvent> d in due)
            {
                // A handler that stops or replays this state, or disables the object, ends the rest of this pass.
                if (this == null || !isActiveAndEnabled || s.generation != generation)
                    return;
                Fire(d.Value);
            }
            if (ends && s.generation == generation)
                StopState(s);
        }

        void Fire(AnimationEvent e)
        {
            object arg = null;
            MethodInfo m = Receiver(e.functionName);
            if (m != null)
            {
                ParameterInfo[] ps = m.GetParameters();
                Type p = ps.Length == 1 ? ps[0].ParameterType : null;
                if (p == typeof(AnimationEvent))
                    arg = e;
                else if (p == typeof(string))
                    arg = e.stringParameter;
                else if (p == typeof(float))
                    arg = e.floatParameter;
                else if (p == typeof(int))
                    arg = e.intParameter;
                else if (p != null && p.IsEnum)
                    arg = Enum.ToObject(p, e.intParameter);
                else if (p != null && typeof(Object).IsAssignableFrom(p))
                    arg = e.objectReferenceParameter;
            }
            // A function that no component has is skipped silently here, whereas Unity logs a
            // no-receiver error for such an event.
            gameObject.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
        }

        // The receiver's own method decides which of the event's parameters is passed.
        MethodInfo Receiver(string functionName)
        {
            foreach (Component c in GetComponents<Component>())
            {
                MethodInfo m = Player.FindMessage(c.GetType(), functionName, true);
                if (m != null)
                    return m;
            }
            return null;
        }
    }
}
