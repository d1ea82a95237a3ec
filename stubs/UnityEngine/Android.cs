// Stand-in for the Unity engine (UnityEngine): the Android bridge; there is no device, each call is logged and gives the default value.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { EngineHost.Write("Android: AndroidJNI.AttachCurrentThread()"); return 0; }
    }

    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            EngineHost.Write("Android: new " + className + "(" + Format(args) + ")");
        }
        protected AndroidJavaObject(string className, bool isClass)
        {
            this.className = className;
            EngineHost.Write("Android: class " + className);
        }

        public void Call(string methodName, params object[] args) => Log(methodName, args);
        /// <summary>
        /// Returns default(T) and runs no Java code, unlike Unity's AndroidJavaObject, which
        /// returns the called Java method's result; GetStatic below does the same.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default; }
        public T GetStatic<T>(string fieldName) { EngineHost.Write("Android: " + className + ".GetStatic " + fieldName); return default; }

        private void Log(string methodName, object[] args) =>
            EngineHost.Write("Android: " + className + "." + methodName + "(" + Format(args) + ")");

        private static string Format(object[] args) => args == null ? "" : string.Join(", ", args.Select(Format));
        private static string Format(object a) => a switch
        {
            null => "null",
            string s => "\"" + s + "\"",
            AndroidJavaObject o => o.className,
            IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
            _ => a.ToString()
        };
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
