/*
 * Pooled objects are reused, so per-use setup belongs in OnSpawn and teardown in OnDespawn.
 */
using UnityEngine;

namespace Lean.Pool 
{
    /// <summary>
    /// 物体状态的接口，成为此接口派生类的对象在生成或回收时会调用OnSpawn()，OnDespawn()
    /// </summary>
    public interface IPoolable 
    {
        void OnSpawn();
        void OnDespawn();
    }
}
