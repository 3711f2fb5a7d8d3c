// Stand-in for the Unity player's Instantiate (part of Player): clones a hierarchy, copies the serialized fields, remaps references into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Player
    {
        static readonly Dictionary<Type, List<FieldInfo>> s_Serialized = new Dictionary<Type, List<FieldInfo>>();
        static readonly Type[] s_CoreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject) };

        // Unity's own types here are stand-ins: their state is copied whatever its visibility
        internal static bool IsStandIn(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        // public or [SerializeField] instance fields, not [NonSerialized], readonly or delegates; all state fields of stand-ins
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields;
            if (s_Serialized.TryGetValue(type, out fields)) return fields;
            fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && Array.IndexOf(s_CoreTypes, t) < 0; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || IsDelegate(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || IsStandIn(t)) fields.Add(f);
                }
            }
            s_Serialized[type] = fields;
            return fields;
        }

        static bool IsDelegate(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsDelegate(t.GetElementType());
            if (t.IsGenericType)
            {
                foreach (Type a in t.GetGenericArguments())
                {
                    if (IsDelegate(a)) return true;
                }
            }
            return false;
        }

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion rotation)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
            if (srcGo == null) return CloneAsset(original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            s_DeferDepth++;
            GameObject root = CloneTree(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
            }
            if (parent != null) root.m_Transform.SetParent(parent, worldSpace);
            if (position.HasValue)
            {
                root.m_Transform.position = position.Value;
                root.m_Transform.rotation = rotation;
            }
            s_DeferDepth--;
            if (s_DeferDepth == 0) Activate(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            CopyTransform(src.m_Transform, go.m_Transform);
            map[src.m_Transform] = go.m_Transform;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || !Object.IsAlive(c)) continue;
                Component copy = CreateComponent(go, c.GetType());
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                GameObject childCopy = CloneTree(child.m_GameObject, map, pairs);
                childCopy.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(childCopy.m_Transform);
            }
            return go;
        }

        static void CopyTransform(Transform from, Transform to)
        {
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            RectTransform rf = from as RectTransform;
            RectTransform rt = to as RectTransform;
            if (rf == null || rt == null) return;
            rt.m_AnchorMin = rf.m_AnchorMin;
            rt.m_AnchorMax = rf.m_AnchorMax;
            rt.m_Pivot = rf.m_Pivot;
            rt.m_SizeDelta = rf.m_SizeDelta;
        }

        static Object CloneAsset(Object original)
        {
            // No Awake or OnEnable is sent to this copy; Unity sends both when the copied object
            // is a ScriptableObject.
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            CopyFields(original, copy, map);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value;
                if (CopyValue(f.GetValue(from), map, IsStandIn(f.DeclaringType), out value)) f.SetValue(to, value);
            }
        }

        // false: Unity would not serialize this value, so the fresh object's own value stays
        static bool CopyValue(object value, Dictionary<object, object> map, bool standIn, out object copy)
        {
            copy = value;
            // A null value stays null in the copy, whereas Unity's serializer gives a null field
            // of a [Serializable] class type a new default instance.
            if (value == null) return true;
            object mapped;
            if (value is Object)
            {
                if (map.TryGetValue(value, out mapped)) copy = mapped;
                return true;
            }
            Type t = value.GetType();
            // A boxed struct of the game's own is copied whole here, every field included; Unity
            // copies such a struct only when it is [Serializable], and then only its serialized
            // fields.
            if (t.IsValueType || value is string) return true;
            // The map gives one copy to every field that held the same array, list or plain
            // object, so they stay shared here; without [SerializeReference], Unity gives each
            // field its own separate copy.
            if (map.TryGetValue(value, out mapped))
            {
                copy = mapped;
                return true;
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
                map[value] = dst;
                for (int i = 0; i < src.Length; i++)
                {
                    object e;
                    if (CopyValue(src.GetValue(i), map, standIn, out e)) dst.SetValue(e, i);
                }
                copy = dst;
                return true;
            }
            // Lists and arrays nested in one another are copied here too; Unity does not serialize
            // a list or array whose elements are themselves lists or arrays.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList dst = (IList)Activator.CreateInstance(t);
                map[value] = dst;
                foreach (object item in src)
                {
                    object e;
                    CopyValue(item, map, standIn, out e);
                    dst.Add(e);
                }
                copy = dst;
                return true;
            }
            if (standIn && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary src = (IDictionary)value;
                IDictionary dst = (IDictionary)Activator.CreateInstance(t);
                map[value] = dst;
                foreach (DictionaryEntry entry in src)
                {
                    object k, v;
                    CopyValue(entry.Key, map, standIn, out k);
                    CopyValue(entry.Value, map, standIn, out v);
                    dst[k] = v;
                }
                copy = dst;
                return true;
            }
            bool serializable = t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System", StringComparison.Ordinal));
            if (!serializable && !IsStandIn(t)) return standIn;
            object obj = Activator.CreateInstance(t, true);
            map[value] = obj;
            CopyFields(value, obj, map);
            copy = obj;
            return true;
        }
    }
}
