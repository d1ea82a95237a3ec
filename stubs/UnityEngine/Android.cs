// Stand-in for the Unity engine (UnityEngine): the Android bridge; there is no device, each call is logged and gives the default value.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public static class AndroidJNI
    {
        public static int AttachCurrentThread() { EngineHost.Write("Android: AndroidJNI.AttachCurrentThread()"); return 0; }
        public static int DetachCurrentThread() { EngineHost.Write("Android: AndroidJNI.DetachCurrentThread()"); return 0; }
    }

    public class AndroidJavaObject : IDisposable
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
        public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return default; }
        public void CallStatic(string methodName, params object[] args) => Log(methodName, args, " static");
        public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args, " static"); return default; }
        public T Get<T>(string fieldName) { EngineHost.Write("Android: " + className + ".Get " + fieldName); return default; }
        public T GetStatic<T>(string fieldName) { EngineHost.Write("Android: " + className + ".GetStatic " + fieldName); return default; }
        public void Dispose() { }

        private void Log(string methodName, object[] args, string kind = "") =>
            EngineHost.Write("Android: " + className + "." + methodName + "(" + Format(args) + ")" + kind);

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
