// Stand-in for HOTween (Holoville.HOTween): tweens that move float or Vector3 fields and properties over the frames,
// run by a hidden driver behaviour on a GameObject the stand-in creates; each eases out quadratically, as HOTween does by default.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();

        /// <summary>A member to tween to the end value (an int counts as a float).</summary>
        public TweenParms Prop(string propName, object endValue)
        {
            props.Add(new KeyValuePair<string, object>(propName, endValue));
            return this;
        }
    }

    public class Tweener
    {
        internal object target;
        internal float duration, elapsed;
        internal readonly List<Action<float>> setters = new List<Action<float>>();

        /// <summary>Advances the tween; false once it is done or its target is gone.</summary>
        internal bool Step(float dt)
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            if (target == null || (o is not null && o == null)) return false;
            elapsed += dt;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            float k = 1f - (1f - t) * (1f - t);
            foreach (var set in setters) set(k);
            return t < 1f;
        }
    }

    public static class HOTween
    {
        public static Tweener To(object target, float duration, string propName, object endValue)
        {
            return To(target, duration, new TweenParms().Prop(propName, endValue));
        }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tw = new Tweener { target = target, duration = duration };
            foreach (var p in parms.props) tw.setters.Add(Setter(target, p.Key, p.Value));
            HOTweenDriver.Add(tw);
            return tw;
        }

        /// <summary>Reads the start value now and returns a setter from an eased 0..1 to the member.</summary>
        static Action<float> Setter(object target, string name, object end)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Type type = target.GetType();
            PropertyInfo prop = type.GetProperty(name, flags);
            FieldInfo field = prop == null ? type.GetField(name, flags) : null;
            if (prop == null && field == null) throw new ArgumentException("HOTween: " + type.Name + " has no member " + name);
            Func<object> get = prop != null ? () => prop.GetValue(target, null) : () => field.GetValue(target);
            Action<object> set = prop != null ? v => prop.SetValue(target, v, null) : v => field.SetValue(target, v);
            object from = get();
            if (from is float f0)
            {
                float f1 = Convert.ToSingle(end);
                return k => set(f0 + (f1 - f0) * k);
            }
            if (from is Vector3 v0)
            {
                Vector3 v1 = (Vector3)end;
                return k => set(v0 + (v1 - v0) * k);
            }
            throw new ArgumentException("HOTween: cannot tween " + name + " of type " + from.GetType().Name);
        }
    }

    /// <summary>The hidden behaviour that advances every running tween each frame.</summary>
    internal class HOTweenDriver : MonoBehaviour
    {
        static HOTweenDriver instance;
        readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tw)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("HOTween");
                go.hideFlags = HideFlags.HideAndDontSave;
                instance = go.AddComponent<HOTweenDriver>();
            }
            instance.tweens.Add(tw);
        }

        void Update()
        {
            foreach (Tweener tw in tweens.ToArray())
                if (!tw.Step(Time.deltaTime)) tweens.Remove(tw);
        }
    }
}
