// Stand-in for the Unity player's coroutine and Invoke scheduler (part of Player): yield null/numbers, WaitForSeconds (scaled), nested enumerators, Coroutine, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Player
    {
        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public double due;
            public float rate;
        }

        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // A null routine is logged here and gives null, whereas Unity's StartCoroutine throws
            // a NullReferenceException.
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Root = routine;
            c.m_MethodName = methodName;
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner == (object)owner && !c.m_Done && which(c)) Finish(c);
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
        }

        // runs the routine to its next wait; nested enumerators run inside it
        static void Advance(Coroutine c)
        {
            c.m_Waiting = null;
            c.m_SteppedFrame = Time.s_FrameCount;
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Waiting = y;
                WaitForSeconds wait = y as WaitForSeconds;
                if (wait != null) c.m_WaitUntil = Time.s_Time + wait.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            object w = c.m_Waiting;
            Coroutine other = w as Coroutine;
            if (other != null) return other.m_Done;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.isDone;
            if (c.m_SteppedFrame == Time.s_FrameCount) return false;
            if (w is WaitForSeconds) return Time.s_Time >= c.m_WaitUntil - 1e-6;
            // Here every other yielded value resumes on the first run after the frame count
            // changes, whatever its kind; Unity resumes WaitForFixedUpdate and WaitForEndOfFrame
            // at their own points in the frame.
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (!Object.IsAlive(c.m_Owner) || !c.m_Owner.m_GameObject.activeInHierarchy)
                {
                    Finish(c);
                    continue;
                }
                if (Ready(c)) Advance(c);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = owner;
            e.name = name;
            e.due = Time.s_Time + time;
            e.rate = rate;
            s_Invokes.Add(e);
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            s_Invokes.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.due > Time.s_Time + 1e-6 || !s_Invokes.Contains(e)) continue;
                if (!Object.IsAlive(e.owner))
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (e.rate > 0f) e.due += e.rate;
                else s_Invokes.Remove(e);
                CallMethod(e.owner, e.name, null);
            }
        }
    }
}
