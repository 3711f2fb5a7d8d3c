// Stand-in for the Unity player's object lifetime (part of Player): the live objects, Awake/OnEnable/OnDisable/OnDestroy, Destroy, and messages found by name with reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Player
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly HashSet<Object> s_PendingDestroy = new HashSet<Object>();
        static readonly List<KeyValuePair<Object, double>> s_DelayedDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        // while > 0 (a scene being built, a clone being made) Awake/OnEnable wait
        static int s_DeferDepth;
        static bool s_Compact;

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed) yield return go;
            }
        }

        static List<Component> Snapshot()
        {
            List<Component> all = new List<Component>();
            foreach (GameObject go in s_Objects)
            {
                if (!go.m_Destroyed) all.AddRange(go.m_Components);
            }
            return all;
        }

        static List<Component> FrameComponents()
        {
            if (s_Compact)
            {
                s_Objects.RemoveAll(go => go.m_Destroyed);
                s_Compact = false;
            }
            List<Component> frame = new List<Component>();
            foreach (GameObject go in s_Objects)
            {
                if (go.m_Destroyed) continue;
                foreach (Component c in go.m_Components)
                {
                    if (c.Messages.PerFrame) frame.Add(c);
                }
            }
            return frame;
        }

        internal static Object BlankAsset(Type type, string name)
        {
            Object asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }

        // ---- components and active state ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.m_Transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only m_Type0 of each attribute is added here; Unity adds each of the up to three
                // types a RequireComponent names.
                if (req.m_Type0 != null && go.FindComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            }
            // No DisallowMultipleComponent check is made here, so a second component of such a
            // type is added; Unity refuses it.
            Component c = CreateComponent(go, type);
            if (s_DeferDepth == 0 && go.activeInHierarchy) WakeComponent(c);
            return c;
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            return c;
        }

        static void WakeComponent(Component c)
        {
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake", null, false);
            }
            if (!c.m_EnabledSent && Object.IsAlive(c) && c.Receives)
            {
                c.m_EnabledSent = true;
                Send(c, "OnEnable", null, false);
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || s_DeferDepth > 0) return;
            if (now) Activate(go);
            else Deactivate(go);
        }

        // Awake (once) and OnEnable on every component that now receives messages, parent first
        static void Activate(GameObject go)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (Object.IsAlive(c)) WakeComponent(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Activate(child.m_GameObject);
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Disable(c);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                Deactivate(child.m_GameObject);
            }
        }

        static void Disable(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) StopCoroutines(mb, r => true);
            if (c.m_EnabledSent)
            {
                c.m_EnabledSent = false;
                Send(c, "OnDisable", null, false);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.m_GameObject == null || s_DeferDepth > 0 || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled) WakeComponent(b);
            else if (b.m_EnabledSent)
            {
                b.m_EnabledSent = false;
                Send(b, "OnDisable", null, false);
            }
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            if (t > 0f) s_DelayedDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + t));
            else s_PendingDestroy.Add(obj);
        }

        static void RunDelayedDestroys()
        {
            foreach (KeyValuePair<Object, double> d in s_DelayedDestroy.ToArray())
            {
                if (d.Value > Time.s_Time) continue;
                s_DelayedDestroy.Remove(d);
                s_PendingDestroy.Add(d.Key);
            }
        }

        static void RunPendingDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                List<Object> list = new List<Object>(s_PendingDestroy);
                s_PendingDestroy.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                Transform parent = go.m_Transform.m_Parent;
                if (parent != null) parent.m_Children.Remove(go.m_Transform);
                s_Compact = true;
            }
            else if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                Disable(comp);
                if (comp.m_Awoken) Send(comp, "OnDestroy", null, false);
                comp.m_Destroyed = true;
                comp.m_GameObject.m_Components.Remove(comp);
                Forget(comp);
            }
            else
            {
                obj.m_Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (Object.IsAlive(c) && c.m_Awoken) Send(c, "OnDestroy", null, false);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                DestroyTree(child.m_GameObject);
            }
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                Forget(c);
            }
        }

        static void Forget(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            StopCoroutines(mb, r => true);
            CancelInvokes(mb, null);
        }

        static void DestroyAll()
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.m_Transform.m_Parent == null) DestroyNow(go);
            }
        }

        // ---- messages ----

        // the most-derived method of that name, public or not, with no parameter or (withArg) one
        internal static MethodInfo FindMessage(Type type, string name, bool withArg)
        {
            Dictionary<string, MethodInfo> byName;
            if (!s_Messages.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo>();
                s_Messages[type] = byName;
            }
            string key = withArg ? name + "/1" : name;
            MethodInfo found;
            if (byName.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                MethodInfo zero = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (withArg && n == 1) found = m;
                    else if (n == 0) zero = m;
                }
                if (found == null) found = zero;
            }
            byName[key] = found;
            return found;
        }

        // calls the message if the component declares it; an exception is logged and the loop goes on
        static bool Send(Component c, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMessage(c.GetType(), name, withArg);
            if (m == null) return false;
            if (withArg) Call(c, m, arg);
            else Call0(c, m);
            return true;
        }

        static object Call(Component c, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 0) return Call0(c, m);
            object result = null;
            try
            {
                result = m.Invoke(c, new object[] { arg != null || !ps[0].ParameterType.IsValueType ? arg : Activator.CreateInstance(ps[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
                return null;
            }
            StartIfRoutine(c, m, result);
            return result;
        }

        // a parameterless message; a returned IEnumerator (IEnumerator Start …) runs as a coroutine
        static object Call0(Component c, MethodInfo m)
        {
            if (m == null) return null;
            object result;
            try
            {
                result = m.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
            StartIfRoutine(c, m, result);
            return result;
        }

        static void StartIfRoutine(Component c, MethodInfo m, object result)
        {
            IEnumerator routine = result as IEnumerator;
            MonoBehaviour mb = c as MonoBehaviour;
            if (routine != null && mb != null) StartCoroutine(mb, routine, m.Name);
        }

        // SendMessage: every component of an active object that declares the method (disabled ones too, as Unity)
        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (Object.IsAlive(c)) received |= Send(c, name, arg, true);
            }
            return received;
        }

        // by name, for StartCoroutine(string) and Invoke: returns what the method returned
        internal static object CallMethod(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMessage(mb.GetType(), name, arg != null);
            if (m == null)
            {
                Debug.LogError("Trying to call method " + mb.GetType().Name + "." + name + " which does not exist.");
                return null;
            }
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
