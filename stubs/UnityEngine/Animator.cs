// Stand-in for Unity's Animator (Mecanim, no renderer): it keeps its controller, speed, parameters and the state last played.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2
    }

    public class RuntimeAnimatorController : Object
    {
        protected RuntimeAnimatorController()
        {
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        float playSpeed = 1f;
        internal string stateName;
        internal float stateNormalizedTime;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }

        public float speed
        {
            get { return playSpeed; }
            set { playSpeed = value; }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // A negative-infinity time keeps the current time when the state is already the one playing.
            if (normalizedTime != float.NegativeInfinity || this.stateName != stateName)
                stateNormalizedTime = normalizedTime == float.NegativeInfinity ? 0f : normalizedTime;
            this.stateName = stateName;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float v;
            return floats.TryGetValue(name, out v) ? v : 0f;
        }
    }
}
