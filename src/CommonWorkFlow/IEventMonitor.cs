/*
 * Defines a string-keyed event contract where ListenerDel listeners are added or removed per key
 * name. Each listener receives that key name along with a payload of the monitor's type T.
 */
namespace CommonWorkFlow
{
    public delegate void ListenerDel<T>(string keyName, T CEventObj);

    public interface IEventMonitor<T>
    {
        /// <summary>判断事件是否存在 </summary>
        bool HasDBEventListent(string keyName);
        void DispatchDBEvent(string keyName, T CEventObj);
        void InvokeDBEvent(string keyName, T CEventObj);
        void AddDBEventListener(string keyName, ListenerDel<T> listener);
        void RemoveDBEventListener(string keyName, ListenerDel<T> listener);
    }

}
