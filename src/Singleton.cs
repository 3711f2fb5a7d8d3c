/*
 * Registry holding one object per exact runtime type. Lookups by a base class or interface miss; a
 * miss logs an error and returns default, which is null for reference types. A second instance of
 * the same type is rejected with an error. RemoveInstance removes by type, whatever instance of
 * that type is passed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public static class Singleton
{
    static Dictionary<Type, object> dic_instances = new Dictionary<Type, object>();
    public static T GetInstance<T>()
    {
        if (dic_instances.ContainsKey(typeof(T)))
        {
            return (T)dic_instances[typeof(T)];
        }
        Debug.LogErrorFormat("类{0}不存在于单例列表中!", typeof(T));
        return default(T);

    }
    public static void AddInstance(object instance)
    {
        if (!dic_instances.ContainsKey(instance.GetType()))
        {
            dic_instances.Add(instance.GetType(), instance);
        }
        else
        {
            Debug.LogErrorFormat("类{0}已经存在于单例列表中!", instance.GetType());
        }
    }

    public static void RemoveInstance(object instance)
    {
        if (dic_instances.ContainsKey(instance.GetType()))
        {
            dic_instances.Remove(instance.GetType());
        }
    }
}
