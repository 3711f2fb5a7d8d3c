/*
 * Pairs a Transform with a PK_MaxSpeedLineMove reference so both travel as one value.
 */
using UnityEngine;
namespace CommonWorkFlow
{
    /// <summary>
    /// 结构体类型(Inheritance)
    /// </summary>
    public struct DataNode
    {
        public Transform    _objTran;
        public PK_MaxSpeedLineMove pK_MaxSpeedLine;
    }
}
