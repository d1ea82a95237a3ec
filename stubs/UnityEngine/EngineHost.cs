// Stand-in for the Unity engine (UnityEngine): the player loop, run by the host program one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class EngineHost
    {
        private const float DefaultStep = 1f / 30f;
        public static float Step = DefaultStep;
        public static readonly List<string> Log = new List<string>();
        public static bool QuitRequested { get; internal set; }
        public static event Action Resetting; // the other stand-ins drop their scene state here

        internal static double time;
        internal static int frame;
        private static int eofPass;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private sealed class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; }
        private static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly List<(Object obj, double at)> pendingDestroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToArray();
        public static GameObject Find(string name) => objects.FirstOrDefault(g => !g.destroyed && g.name == name);
        internal static void Register(GameObject go) => objects.Add(go);

        #region Frame loop

        public static void RunFrame()
        {
            frame++;
            // Each frame advances time by the fixed Step, so frame timing never depends on real
            // elapsed time as it does in Unity; a host that changes Step changes every later
            // deltaTime.
            Time.deltaTime = Step;
            time += Time.deltaTime;
            GUI.BeginFrame();

            bool any;
            do
            {
                any = false;
                foreach (MonoBehaviour mb in Behaviours())
                {
                    if (!mb.awake || mb.started || !Live(mb)) continue;
                    mb.started = any = true;
                    if (Call(mb, "Start", false, null, out object result) && result is IEnumerator routine)
                        StartCoroutine(mb, routine);
                }
            } while (any);

            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && !(c.wait is WaitForEndOfFrame) && c.stepFrame < frame && Ready(c)) Advance(c);
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.at > time + 1e-6 || !invokes.Contains(inv)) continue;
                if (inv.rate < 0) invokes.Remove(inv);
                else inv.at = Math.Max(inv.at + inv.rate, time + 1e-5);
                if (!inv.owner.destroyed && !Call(inv.owner, inv.method))
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
            }
            Broadcast("LateUpdate");
            // OnGUI runs once a frame, with a Repaint event only, whereas Unity also calls it for
            // a Layout event and for each input event.
            Event.current = new Event { type = EventType.Repaint };
            Broadcast("OnGUI");
            Event.current = null;
            eofPass++;
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.wait is WaitForEndOfFrame && c.stamp < eofPass) Advance(c);
            coroutines.RemoveAll(c => c.done);
            var due = pendingDestroys.Where(d => d.at <= time + 1e-6).ToArray();
            pendingDestroys.RemoveAll(d => d.at <= time + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
            Input.EndFrame();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) RunFrame();
        }

        public static void RunSeconds(float seconds)
        {
            double end = time + seconds;
            while (time < end - 1e-5 && !QuitRequested) RunFrame();
        }

        public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
        {
            double end = time + timeoutSeconds;
            while (!condition())
            {
                if (time >= end || QuitRequested) return false;
                WWW.WaitForAny(50);
                RunFrame();
            }
            return true;
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.awake && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnApplicationPause", true, paused);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent is null) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            WWW.DisposeAll();
            time = 0; frame = 0; eofPass = 0;
            Step = DefaultStep;
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            Application.Reset();
            QualitySettings.Reset();
            GUI.Reset();
            Log.Clear();
            QuitRequested = false;
            Resetting?.Invoke();
        }

        private static MonoBehaviour[] Behaviours() =>
            objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        private static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.go.activeInHierarchy;

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Live(mb)) Call(mb, message);
        }

        #endregion

        #region Lifecycle and messages

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.awake) return;
            mb.awake = true;
            Call(mb, "Awake");
            if (Live(mb)) Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.destroyed || go.activeInHierarchy != nowActive) continue;
                if (nowActive)
                {
                    if (!mb.awake) Wake(mb);
                    else if (mb.enabled) Call(mb, "OnEnable");
                }
                else
                {
                    StopCoroutines(mb, c => true);
                    if (mb.awake && mb.enabled) Call(mb, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        internal static MethodInfo[] FindMethods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
            return methodCache[(type, name)] = list.ToArray();
        }

        internal static bool Call(MonoBehaviour mb, string name) => Call(mb, name, false, null, out _);
        internal static bool Call(MonoBehaviour mb, string name, bool hasArg, object arg) => Call(mb, name, hasArg, arg, out _);

        // Calls the method of that name, whatever its access, with the argument where it takes one.
        internal static bool Call(MonoBehaviour mb, string name, bool hasArg, object arg, out object result)
        {
            result = null;
            MethodInfo[] methods = FindMethods(mb.GetType(), name);
            MethodInfo m = null;
            if (hasArg)
                m = methods.FirstOrDefault(x => x.GetParameters().Length == 1 &&
                    (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
            m ??= methods.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return false;
            try { result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        internal static void LogException(Exception e)
        {
            Write(e.GetType().Name + ": " + e.Message);
            Console.Error.WriteLine(e);
        }

        internal static void Write(string line)
        {
            Log.Add(line);
        }

        #endregion

        #region Coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) return null;
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        private static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _: return time >= c.resumeAt - 1e-5;
                case WWW w: return w.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        // Runs the coroutine up to its next yield; a yielded IEnumerator runs nested inside it.
        private static void Advance(Coroutine c)
        {
            c.stepFrame = frame;
            c.stamp = eofPass;
            while (c.stack.Count > 0)
            {
                IEnumerator e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { LogException(ex); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                if (y is WaitForSeconds s) c.resumeAt = time + s.seconds;
                return;
            }
            c.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)mb && which(c)) { c.done = true; coroutines.Remove(c); }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate) => invokes.Add(new Invocation { owner = mb, method = method, at = time + delay, rate = rate });
        internal static void CancelInvokes(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.owner == (object)mb && (method == null || i.method == method));

        #endregion

        #region Destroy

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is null || obj.destroyed) return;
            pendingDestroys.Add((obj, time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) Unload(mb, active);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                objects.RemoveAll(g => ReferenceEquals(g, go));
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Unload(mb, c.go.activeInHierarchy);
                c.go.components.RemoveAll(x => ReferenceEquals(x, c));
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        private static void Unload(MonoBehaviour mb, bool active)
        {
            StopCoroutines(mb, c => true);
            CancelInvokes(mb, null);
            if (mb.awake && mb.enabled && active) Call(mb, "OnDisable");
            if (mb.awake) Call(mb, "OnDestroy");
            mb.destroyed = true;
        }

        #endregion

        // Inspector assignment: sets a field (or property) by name, private or public, searched through base classes.
        public static void SetField(object target, string name, object value)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, all);
                if (f != null) { f.SetValue(f.IsStatic ? null : target, Convert(value, f.FieldType)); return; }
                PropertyInfo p = t.GetProperty(name, all);
                if (p != null && p.CanWrite) { p.SetValue(target, Convert(value, p.PropertyType)); return; }
            }
            throw new ArgumentException("No field " + name + " on " + target.GetType().Name);
        }

        private static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
            if (value is IEnumerable items && !(value is string))
            {
                Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
                if (element != null)
                {
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (object o in items) list.Add(Convert(o, element));
                    if (!type.IsArray) return list;
                    Array array = Array.CreateInstance(element, list.Count);
                    list.CopyTo(array, 0);
                    return array;
                }
            }
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
