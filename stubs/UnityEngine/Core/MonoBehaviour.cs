// Stand-in for the Unity engine: MonoBehaviour, its messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken, m_Started;
        [NonSerialized] internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<PlayerLoop.InvokeEntry> m_Invokes = new List<PlayerLoop.InvokeEntry>();

        /// <summary>
        /// Starts false in this stub, whereas Unity's useGUILayout starts true.
        /// </summary>
        public bool useGUILayout { get; set; }

        internal static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        internal MethodInfo FindMessage(string name)
        {
            Dictionary<string, MethodInfo> table;
            lock (s_Messages)
                if (!s_Messages.TryGetValue(GetType(), out table)) s_Messages[GetType()] = table = new Dictionary<string, MethodInfo>();
            MethodInfo m;
            lock (table)
            {
                if (table.TryGetValue(name, out m)) return m;
                for (Type t = GetType(); t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethodDefinition) { m = mi; if (mi.GetParameters().Length == 0) break; }
                table[name] = m;
            }
            return m;
        }

        internal object CallMessage(string name)
        {
            MethodInfo m = FindMessage(name);
            if (m == null || m.GetParameters().Length != 0) return null;
            try
            {
                object r = m.Invoke(this, null);
                if (r is IEnumerator e && !m_Destroyed) StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return null;
        }

        internal bool CallByName(string name, object arg)
        {
            MethodInfo m = FindMessage(name);
            if (m == null) return false;
            try
            {
                object r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e) StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            return true;
        }

        internal void DoAwake()
        {
            if (m_Awoken) return;
            m_Awoken = true;
            CallMessage("Awake");
        }

        internal override void Enabled()
        {
            CallMessage("OnEnable");
            if (!m_Started) PlayerLoop.QueueStart(this);
        }

        internal override void Disabled(bool deactivating)
        {
            CallMessage("OnDisable");
            if (deactivating) StopAllCoroutines();
        }

        internal void DoStart()
        {
            if (m_Started || m_Destroyed || !isActiveAndEnabled) return;
            m_Started = true;
            CallMessage("Start");
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (m_GameObject != null ? name : "") + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_Coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMessage(methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            Coroutine co = StartCoroutine(e);
            if (co != null) co.m_MethodName = methodName;
            return co;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            foreach (Coroutine c in m_Coroutines.ToArray()) if (c.m_Routine == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in m_Coroutines.ToArray()) if (c.m_MethodName == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in m_Coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        /// <summary>
        /// In this stub, a repeatRate of zero or less turns this into a single call after time.
        /// Unity refuses such a rate with an error instead of scheduling it.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            m_Invokes.Add(new PlayerLoop.InvokeEntry { method = methodName, due = Time.time + time, repeat = repeatRate });
            PlayerLoop.Track(this);
        }
        public void CancelInvoke() { m_Invokes.Clear(); }
        public void CancelInvoke(string methodName) { m_Invokes.RemoveAll(i => i.method == methodName); }
        public bool IsInvoking() { return m_Invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return m_Invokes.Exists(i => i.method == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
