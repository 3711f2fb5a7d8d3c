/*
 * Serializable struct holding a single name string, so Unity can store it inside serialized
 * fields.
 */
using UnityEngine;
using CommonWorkFlow;

namespace CommonWorkFlow
{
    [System.Serializable]
    public struct ExampleItem
    {
        public string name;   // 示例name
    }
}
