/*
 * Class attribute listing event types, which KLBehavior passes to Observer.AddListener in Awake.
 */
using System;
using DalmeRex;
/// <summary>
/// 订阅
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class SubscribeAttribute : Attribute
{
    public SubscribeAttribute(params UniEventType[] _types)
    {
        types = _types;
    }

    public UniEventType[] types { get; set; }
}
