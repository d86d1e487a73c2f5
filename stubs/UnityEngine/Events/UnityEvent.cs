// Stand-in for the Unity engine: UnityEvent and UnityAction, with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public abstract class UnityEventBase
    {
        readonly List<Delegate> m_Listeners = new List<Delegate>();
        protected void Add(Delegate d) { m_Listeners.Add(d); }
        /// <summary>
        /// This removes only the first matching entry, while Unity's RemoveListener drops every
        /// registration of the same listener.
        /// </summary>
        protected void Remove(Delegate d) { m_Listeners.Remove(d); }
        public void RemoveAllListeners() { m_Listeners.Clear(); }
        /// <summary>
        /// This always returns 0 in this stub, which keeps no persistent listeners; Unity counts
        /// the listeners set up in the Inspector.
        /// </summary>
        public int GetPersistentEventCount() { return 0; }
        protected IEnumerable<T> Listeners<T>() where T : Delegate { foreach (Delegate d in m_Listeners.ToArray()) yield return (T)d; }
    }

    [Serializable] public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction a in Listeners<UnityAction>()) a(); }
    }

    [Serializable] public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Listeners<UnityAction<T0>>()) a(arg0); }
    }

    [Serializable] public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Listeners<UnityAction<T0, T1>>()) a(arg0, arg1); }
    }

    [Serializable] public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> a in Listeners<UnityAction<T0, T1, T2>>()) a(arg0, arg1, arg2); }
    }
}
