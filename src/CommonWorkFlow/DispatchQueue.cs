using System.Collections;
using UnityEngine;
namespace CommonWorkFlow
{
    /// <summary>
    /// FIFO不知道是什么情况
    /// </summary>
    public struct DispatchQueue<T>
    {  
        /// <summary>
        /// 场上所有飞机entity的待移除临时类
        /// </summary>
        public System.Collections.Generic.Queue<T>     _tempOverallEntitys;

        /// <summary>
        /// 场上所有飞机Entity的临时类
        /// </summary>
        public System.Collections.Generic.List<T>      _currentEntitysInWorld;

        /// <summary>
        /// Copying this struct copies only the references, so both copies share one Queue and the
        /// same Lists.
        /// </summary>
        public System.Collections.Generic.List<T>      _tempRemoveAble;

        /// <summary>
        /// 顾问位置类
        /// </summary>
        public Vector3  _vecPos;

    }

}
