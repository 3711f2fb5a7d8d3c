// Stand-in for the Android side that AndroidJavaClass/AndroidJavaObject reach: the Java classes the game names, by their names as written.
using System;

namespace NativeSdk
{
    /// <summary>
    /// Finds the Java classes, fields and methods the game calls; any other name fails as it would on the device.
    /// </summary>
    internal static class JavaVM
    {
        internal const string UnityPlayerClass = "com.unity3d.player.UnityPlayer";
        internal const string SdkClass = "com.f.a.b.c.abc";

        internal static void FindClass(string className)
        {
            if (className != UnityPlayerClass && className != SdkClass)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
        }

        internal static string ClassOf(object javaObject)
        {
            return javaObject is AdSdk ? SdkClass : UnityPlayerClass;
        }

        internal static object GetStatic(string className, string fieldName)
        {
            if (className == UnityPlayerClass && fieldName == "currentActivity")
            {
                return UnityPlayer.currentActivity;
            }
            throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        internal static object CallStatic(string className, string methodName, object[] args)
        {
            if (className == SdkClass && methodName == "aa" && args.Length == 1 && args[0] is Activity)
            {
                return AdSdk.Start((Activity)args[0]);
            }
            throw new Exception("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }

        internal static object Call(object javaObject, string methodName, object[] args)
        {
            AdSdk sdk = javaObject as AdSdk;
            if (sdk == null)
            {
                throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            }
            return sdk.Call(methodName, args);
        }

        internal static object Get(object javaObject, string fieldName)
        {
            AdSdk sdk = javaObject as AdSdk;
            if (sdk == null)
            {
                throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
            }
            return sdk.Get(fieldName);
        }
    }

    /// <summary>The Unity player's Android activity.</summary>
    public sealed class Activity
    {
    }
}
