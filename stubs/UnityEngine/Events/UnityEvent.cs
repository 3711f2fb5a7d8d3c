// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityEvent<T0>, UnityAction): runtime listeners called in order.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // A listener whose target is a destroyed Object is skipped, as Unity does.
        internal static bool AllowInvoke(Delegate call)
        {
            if (call == null) { return false; }
            UnityEngine.Object target = call.Target as UnityEngine.Object;
            return ReferenceEquals(target, null) || target != null;
        }
    }

    // A call set in the inspector: a target and a method name, copied with a clone of its object
    // (the target then being the clone's own copy).
    internal class PersistentCall
    {
        public UnityEngine.Object m_Target;
        public string m_MethodName;

        internal void Invoke()
        {
            if (m_Target == null) { return; }
            MethodInfo method = m_Target.GetType().GetMethod(m_MethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                method.Invoke(m_Target, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        // the inspector's calls (UnityEditor.Events.UnityEventTools), run before the runtime listeners
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        // Runs the listeners present when Invoke starts; those added meanwhile wait for the next Invoke.
        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                call.Invoke();
            }
            foreach (UnityAction call in calls.ToArray())
            {
                if (AllowInvoke(call)) { call(); }
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                if (AllowInvoke(call)) { call(arg0); }
            }
        }
    }
}
