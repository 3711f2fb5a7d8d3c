// Stand-in for Unity's UnityEngine.AndroidJavaClass/AndroidJavaObject (the JNI bridge): calls go to the native side stand-in in stubs/NativeSdk.
using System;
using NativeSdk;

namespace UnityEngine
{
    /// <summary>
    /// Wraps a native-side object by class name and handle, and hands each call and field read to
    /// JavaVM, unwrapping AndroidJavaObject arguments and wrapping returned objects. Dispose is
    /// empty here, unlike Unity, where it releases the object's JNI reference.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        internal readonly object javaObject;

        internal AndroidJavaObject(string className, object javaObject)
        {
            this.className = className;
            this.javaObject = javaObject;
        }

        public void Call(string methodName, params object[] args)
        {
            JavaVM.Call(javaObject, methodName, Unwrap(args));
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(JavaVM.Call(javaObject, methodName, Unwrap(args)));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return Convert<FieldType>(JavaVM.Get(javaObject, fieldName));
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(JavaVM.CallStatic(className, methodName, Unwrap(args)));
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Convert<FieldType>(JavaVM.GetStatic(className, fieldName));
        }

        public void Dispose()
        {
        }

        // Java objects passed as arguments reach the native side as themselves.
        private static object[] Unwrap(object[] args)
        {
            object[] result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                AndroidJavaObject obj = args[i] as AndroidJavaObject;
                result[i] = obj != null ? obj.javaObject : args[i];
            }
            return result;
        }

        // A Java object comes back wrapped, a null one as null; primitives and strings as they are.
        private static T Convert<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)new AndroidJavaObject(JavaVM.ClassOf(value), value);
            }
            return (T)System.Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, null)
        {
            JavaVM.FindClass(className);
        }
    }
}
