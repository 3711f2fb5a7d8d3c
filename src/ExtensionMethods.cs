/*
 * Small shortcuts: Transform versions of GameObject activity calls, an Observer send with a
 * Component as sender, branching on null or bool to optional callbacks, and array iteration by
 * index only.
 */
using System;
using DalmeRex;
using UnityEngine;

/// <summary>
/// 扩展方法
/// </summary>
public static class ExtensionMethods
{
    public static bool AcitiveSelf(this Transform tran)
    {
        return tran.gameObject.activeSelf;
    }

    public static void SetActive(this Transform tran, bool active)
    {
        tran.gameObject.SetActive(active);
    }

    /// <summary>
    /// 以该组件为发送者发送事件
    /// </summary>
    public static void Send(this Component sender, UniEventType type, object content = null)
    {
        Observer.Send(sender, type, content);
    }

    /// <summary>
    /// 为空时执行 isNull，否则执行 notNull（为 null 的回调不执行）
    /// </summary>
    public static void IsNullTodo(this object obj, Action isNull, Action notNull)
    {
        // obj is typed object, so this is a plain reference check, and a destroyed Unity object
        // still counts as not null.
        Action todo = obj == null ? isNull : notNull;
        if (todo != null)
        {
            todo();
        }
    }

    /// <summary>
    /// 为真时执行 isTrue，否则执行 isFalse（为 null 的回调不执行）
    /// </summary>
    public static void IsTrueTodo(this bool value, Action isTrue, Action isFalse)
    {
        Action todo = value ? isTrue : isFalse;
        if (todo != null)
        {
            todo();
        }
    }

    /// <summary>
    /// 按下标遍历数组
    /// </summary>
    public static void ForEach<T>(this T[] array, Action<int> action)
    {
        for (int i = 0; i < array.Length; i++)
        {
            // Only the index is passed; the action reads the array itself if it needs the element.
            action(i);
        }
    }
}
