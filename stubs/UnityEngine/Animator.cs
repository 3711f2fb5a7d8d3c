// Stand-in for Unity's Animator (Mecanim, no renderer): it keeps its controller, update mode and speed; nothing reads the states played or the parameters set.

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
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
        float playSpeed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }

        public float speed
        {
            get { return playSpeed; }
            set { playSpeed = value; }
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
        }

        public void SetFloat(string name, float value)
        {
        }
    }
}
