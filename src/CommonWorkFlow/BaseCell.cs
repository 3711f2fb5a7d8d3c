using UnityEngine;

namespace CommonWorkFlow
{
    /// <summary>
    /// 列表条目：shows one item of its controller's data.
    /// </summary>
    public abstract class BaseCell<T> : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        public abstract void UpdateContent(T item);
    }
}
