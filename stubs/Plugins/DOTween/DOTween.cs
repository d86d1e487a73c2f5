// Stand-in for the DOTween tweening library: DOTween.To/Sequence and the driver that moves every tween each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();
    /// <summary>
    /// This stub has only five eases, and Unset or OutQuad both play as OutQuad. DOTween itself has
    /// many more curves, such as sine, cubic, elastic and bounce eases.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }
    /// <summary>
    /// DOTween also has LoopType.Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenComponent s_Driver;

        /// <summary>
        /// This stub offers DOTween.To only for float, Vector2 and Vector3. DOTween also has
        /// overloads for int, Color, Quaternion, string and other types.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, null, Lerp);
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, null, Lerp);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, null, Lerp);
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// True while a tween with this id or target is alive and not complete.
        public static bool IsTweening(object targetOrId)
        {
            return s_Tweens.Exists(t => !t.m_Killed && !t.m_Complete && (Equals(t.m_Id, targetOrId) || Equals(t.m_Target, targetOrId)));
        }

        /// The start value is read when the tween first runs; the tween stops when its target (or the setter's owner) is destroyed.
        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, object target, Func<T, T, float, T> lerp)
        {
            T from = default(T), to = endValue;
            var t = new Tweener
            {
                m_Duration = duration,
                m_Target = target,
                m_Owner = target as UnityEngine.Object ?? setter.Target as UnityEngine.Object,
                m_Startup = () => from = getter(),
                m_From = () => { from = endValue; to = getter(); setter(endValue); },
                m_Apply = k => setter(lerp(from, to, k))
            };
            return Add(t);
        }

        static T Add<T>(T t) where T : Tween
        {
            if (!s_Driver)
            {
                s_Tweens.Clear();
                var go = new GameObject("[DOTween]") { hideFlags = HideFlags.HideAndDontSave };
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_Driver = go.AddComponent<DOTweenComponent>();
            }
            s_Tweens.Add(t);
            return t;
        }

        internal static void Remove(Tween t)
        {
            s_Tweens.Remove(t);
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in s_Tweens.ToArray())
                if (!t.m_Killed && Equals(t.m_Target, target)) { action(t); n++; }
            return n;
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in s_Tweens.ToArray())
                if (!t.m_Killed && t.m_Playing && !t.m_Complete) t.Update(deltaTime);
            s_Tweens.RemoveAll(t => t.m_Killed);
        }

        internal static float Lerp(float a, float b, float k) { return a + (b - a) * k; }
        internal static Vector2 Lerp(Vector2 a, Vector2 b, float k) { return a + (b - a) * k; }
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) { return a + (b - a) * k; }
        internal static Color Lerp(Color a, Color b, float k) { return new Color(Lerp(a.r, b.r, k), Lerp(a.g, b.g, k), Lerp(a.b, b.b, k), Lerp(a.a, b.a, k)); }

        /// Euler angles take the shortest way round on each axis.
        internal static Vector3 LerpAngles(Vector3 a, Vector3 b, float k)
        {
            return a + new Vector3(Delta(a.x, b.x), Delta(a.y, b.y), Delta(a.z, b.z)) * k;
        }

        static float Delta(float a, float b)
        {
            float d = (b - a) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
