/*
 * Class marker; KLBehavior registers components carrying it with Singleton in Awake.
 */
using System;
/// <summary>
/// 单例
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SingletonAttribute : Attribute
{
    public SingletonAttribute()
    {

    }
}
