using System.Collections.Generic;
using UnityEngine;

namespace DalmeRex
{
    /// <summary>
    /// 事件分发：listeners get UniEventHandler at once (same frame) for the types they listen to.
    /// </summary>
    public static class Observer
    {
        static Dictionary<UniEventType, List<IObserver>> dic_listeners = new Dictionary<UniEventType, List<IObserver>>();

        public static void AddListener(IObserver listener, params UniEventType[] types)
        {
            for (int i = 0; i < types.Length; i++)
            {
                List<IObserver> lst;
                if (!dic_listeners.TryGetValue(types[i], out lst))
                {
                    lst = new List<IObserver>();
                    dic_listeners.Add(types[i], lst);
                }
                if (!lst.Contains(listener))
                {
                    lst.Add(listener);
                }
            }
        }

        public static void RemoveListener(IObserver listener)
        {
            foreach (List<IObserver> lst in dic_listeners.Values)
            {
                lst.Remove(listener);
            }
        }

        /// <summary>
        /// sender is a Component, a GameObject or null; only a Component is passed on in the args.
        /// </summary>
        public static void Send(Object sender, UniEventType type, object content = null)
        {
            List<IObserver> lst;
            if (!dic_listeners.TryGetValue(type, out lst))
            {
                return;
            }
            UniEventArgs arg = new UniEventArgs(sender as Component, type, content);
            // A listener may add or remove listeners while it handles the event.
            IObserver[] copy = lst.ToArray();
            for (int i = 0; i < copy.Length; i++)
            {
                if (lst.Contains(copy[i]))
                {
                    copy[i].UniEventHandler(arg);
                }
            }
        }
    }
}
