namespace CommonWorkFlow
{
    /// <summary>
    /// 全局事件中心（GameController 创建）; shares its listeners with CEventMonitor&lt;CEventObj&gt;, so an
    /// event sent through either reaches listeners added through either.
    /// </summary>
    public class CommonFlowEventMonitor : CEventMonitor<CEventObj>, IEventMonitor<CEventObj>
    {
        public static CommonFlowEventMonitor _ins;

        public CommonFlowEventMonitor()
        {
            _ins = this;
        }

        public bool HasDBEventListent(string keyName)
        {
            return HasEventListener(keyName);
        }

        public void DispatchDBEvent(string keyName, CEventObj CEventObj = null)
        {
            DisPatchEvent(keyName, CEventObj);
        }

        public void InvokeDBEvent(string keyName, CEventObj CEventObj)
        {
            DisPatchEvent(keyName, CEventObj);
        }

        public void AddDBEventListener(string keyName, ListenerDel<CEventObj> listener)
        {
            AddEventListener(keyName, listener);
        }

        /// <summary>
        /// The key's one listener: adding again replaces it.
        /// </summary>
        public void AddDBKeyEventListener(string keyName, ListenerDel<CEventObj> listener)
        {
            AddKeyEventListener(keyName, listener);
        }

        public void RemoveDBEventListener(string keyName, ListenerDel<CEventObj> listener)
        {
            RemoveEventListener(keyName, listener);
        }
    }
}
