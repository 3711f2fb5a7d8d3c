/*
 * The tables are static per closed generic type, so every class using the same T shares them. One
 * table holds a single replaceable key listener per event name; the other holds a multicast chain
 * of further listeners. A dispatch looks up both, calls the key listener first and then the chain
 * in the order added. A name with no listeners does nothing.
 */
using System.Collections.Generic;

namespace CommonWorkFlow
{
    /// <summary>
    /// 字符串事件：one key listener a key (adding again replaces it) and any number of other
    /// listeners; a dispatch calls the key listener, then the others.
    /// </summary>
    public class CEventMonitor<T>
    {
        static Dictionary<string, ListenerDel<T>> dic_keyListener = new Dictionary<string, ListenerDel<T>>();
        static Dictionary<string, ListenerDel<T>> dic_listeners = new Dictionary<string, ListenerDel<T>>();

        public static void AddKeyEventListener(string keyName, ListenerDel<T> listener)
        {
            // This assigns rather than combines, so a second call drops the earlier key listener,
            // and passing null clears it.
            dic_keyListener[keyName] = listener;
        }

        protected static void AddEventListener(string keyName, ListenerDel<T> listener)
        {
            ListenerDel<T> del;
            dic_listeners.TryGetValue(keyName, out del);
            // A missing key leaves del null, and null + listener is just listener.
            dic_listeners[keyName] = del + listener;
        }

        protected static void RemoveEventListener(string keyName, ListenerDel<T> listener)
        {
            ListenerDel<T> del;
            if (dic_listeners.TryGetValue(keyName, out del))
            {
                // Delegate removal takes off the last matching occurrence. Removing the only one
                // leaves null, which HasEventListener counts as no listener.
                dic_listeners[keyName] = del - listener;
            }
        }

        protected static bool HasEventListener(string keyName)
        {
            ListenerDel<T> del;
            return (dic_keyListener.TryGetValue(keyName, out del) && del != null) || (dic_listeners.TryGetValue(keyName, out del) && del != null);
        }

        public static void DisPatchEvent(string keyName, T CEventObj)
        {
            ListenerDel<T> keyListener;
            ListenerDel<T> listeners;
            dic_keyListener.TryGetValue(keyName, out keyListener);
            dic_listeners.TryGetValue(keyName, out listeners);
            if (keyListener != null)
            {
                keyListener(keyName, CEventObj);
            }
            if (listeners != null)
            {
                listeners(keyName, CEventObj);
            }
        }
    }
}
