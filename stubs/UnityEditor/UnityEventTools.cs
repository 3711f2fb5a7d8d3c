// Stand-in for the Unity editor's UnityEditor.Events.UnityEventTools: the inspector's persistent calls, which the host's scene code sets.
using System;
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        // As the inspector: the call's target must be an Object; a clone of it gets the call on its own copy.
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            UnityEngine.Object target = call.Target as UnityEngine.Object;
            if (ReferenceEquals(target, null)) { throw new ArgumentException("Could not register callback " + call.Method.Name + ": its target is not a UnityEngine.Object."); }
            unityEvent.m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = call.Method.Name });
        }
    }
}
