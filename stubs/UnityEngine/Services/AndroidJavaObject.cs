// Stand-in for the Unity engine: AndroidJavaObject, a handle on a Java object of the phone. There is no
// phone behind it: each call is logged and returns the default of its type; a Java object asked
// for is another such handle, so chained calls log too.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className, false)
        {
            log("new " + className, args);
        }
        protected AndroidJavaObject(string className, bool quiet) { this.className = className; }

        public void Call(string methodName, params object[] args) { log(className + "." + methodName, args); }
        public T Call<T>(string methodName, params object[] args) { log(className + "." + methodName, args); return result<T>(methodName); }
        public void CallStatic(string methodName, params object[] args) { log(className + "." + methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { log(className + "." + methodName, args); return result<T>(methodName); }
        public T GetStatic<T>(string fieldName) { log(className + "." + fieldName, null); return result<T>(fieldName); }
        public void Set<T>(string fieldName, T val) { log(className + "." + fieldName + " =", new object[] { val }); }

        T result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member, true);
            return default(T);
        }

        static void log(string what, object[] args)
        {
            Debug.Log("AndroidJava: " + what + "(" + (args == null ? "" : string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString()))) + ") - no phone, nothing done");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
