/*
 * Keeps per-type queues of pooled scene objects so they can be reused instead of recreated. Awake
 * must run first: it publishes the static instance, builds the dictionaries and registers one pool
 * for the speed-line prefab. Each type key maps to a prefab and a queue. Dequeuing pops a queued
 * node or instantiates a new one when the queue is empty, then reparents it. Enqueuing moves the
 * node back under this object and parks it at the type's resting position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
namespace CommonWorkFlow
{
    //整体类型池 --- 全局唯一最大的对象池管理器
    public class PoolManager :MonoBehaviour
    {
        public static PoolManager _instance;
        private Dictionary<string, DispatchQueue<DataNode>> _mDipachDir = null;
        private Dictionary<string, GameObject> _mNodePrefabs = null;
        private List<string> PoolObjKeyName;

        private DataNode _mEmplyNode;
        private Transform _worldTranParent;
        public GameObject pk_MaxSpeedLine;
        public Dictionary<string, DispatchQueue<DataNode>> MDipachDir { get => _mDipachDir; }

        private void Awake()
        {
            _instance = this;
            _worldTranParent = this.transform;
            _mEmplyNode = new DataNode();
            PoolObjKeyName = new List<string>();         
            _mNodePrefabs = new Dictionary<string, GameObject>();
            _mDipachDir = new Dictionary<string, DispatchQueue<DataNode>>();
            // The Vector2 converts to a Vector3 with z of 0, so pooled lines rest at (5000, 5000,
            // 0), with 40 created up front.
            CreateNewTypePool("PK_Line", pk_MaxSpeedLine, 40, Vector2.one * 5000);
        }

        public void CreateNewTypePool(string typeID, GameObject _obj,int PreLoadNum ,Vector3 _vecPos)
        {
            DispatchQueue<DataNode> _mqueue = new DispatchQueue<DataNode>();
            _mqueue._tempOverallEntitys = new Queue<DataNode>();
            _mqueue._vecPos = _vecPos;
            // A duplicate key only logs an error, so the first prefab and queue registered for a
            // type are kept.
            if (!_mDipachDir.ContainsKey(typeID))
            {
                _mDipachDir.Add(typeID, _mqueue);
                 _mNodePrefabs.Add(typeID, _obj);
                PerLoadInCreate(typeID,PreLoadNum);
                PoolObjKeyName.Add(typeID);
            }
            else Debug.LogError("----------------- 类型池中存在 相同的keyname "+typeID+" -------------------");
        }
        //预加载
        private void PerLoadInCreate(string type,int PreLoadNum)
        {
            for (int i = 0; i < PreLoadNum; i++)
            {
                _mDipachDir[type]._tempOverallEntitys.Enqueue(InstanceDataNodeInType(type));      
            }
        }

        private DataNode InstanceDataNodeInType(string type)
        {
            Transform _read = Instantiate(_mNodePrefabs[type]).transform;
            _read.localScale = Vector3.one;
            // The position is set before parenting, so it acts in world space, and SetParent keeps
            // that world position.
            _read.localPosition = _mDipachDir[type]._vecPos;
          
            _read.SetParent(_worldTranParent);
            return new DataNode
            {
                _objTran = _read,
                pK_MaxSpeedLine = _read.GetComponent<PK_MaxSpeedLineMove>()
        };
        }

        public void EnQueueProductToPool(string type,DataNode _node)
        {
            // Nodes returned under an unregistered type are ignored and are not queued.
            if (_mDipachDir.ContainsKey(type))
            {
                if (_node._objTran.parent != _worldTranParent)
                {
                    _node._objTran.SetParent(_worldTranParent);
                }
                _node._objTran.localScale = Vector3.one;
                _node._objTran.localPosition = _mDipachDir[type]._vecPos;
                _mDipachDir[type]._tempOverallEntitys.Enqueue(_node);
            }
        }

        public DataNode DequeueInProducts(string type,Transform parent)
        {
            // For an unknown type, the caller gets the one shared empty node created in Awake.
            DataNode _read = _mEmplyNode;
            if (_mDipachDir.ContainsKey(type))
            {
                DispatchQueue<DataNode> _myqueue = _mDipachDir[type];
                if (_myqueue._tempOverallEntitys.Count > 0) _read = _mDipachDir[type]._tempOverallEntitys.Dequeue();
                else
                {
                    // An empty queue grows the pool by one new instance rather than failing.
                    _read = InstanceDataNodeInType(type);
                }
                _read._objTran.SetParent(parent);
            }
            return _read;
        }

    }
}
