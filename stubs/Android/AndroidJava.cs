// Stands in for Unity's bridge to Java (UnityEngine.AndroidJavaClass, AndroidJavaObject, AndroidJNI): a call by name
// goes to the Java side's stand-in, AndroidSide, which plays the game's activity.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        /// <summary>
        /// The args are ignored here; Unity passes them to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidSide.Call(className, methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return As<T>(AndroidSide.Call(className, methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            return As<T>(AndroidSide.GetStatic(className, fieldName));
        }

        static T As<T>(object value)
        {
            return value == null ? default(T) : value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            return 0;
        }
    }
}
