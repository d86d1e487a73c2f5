/*
 * Two publish/subscribe tables of multicast delegates, one keyed by string and one by any key
 * type. Listeners are combined per key and dispatch invokes the combined delegate; unknown or
 * emptied keys dispatch nothing.
 */
using System;
using System.Collections.Generic;

namespace SoccerVR
{
    /// <summary>
    /// Sends a message to the listeners registered under its key.
    /// </summary>
    public class MsgDispather<T>
    {
        protected Dictionary<string, Action<T>> listeners = new Dictionary<string, Action<T>>();
        protected string tag;

        public MsgDispather(string tag = "")
        {
            this.tag = tag;
        }

        public void AddListener(string msg, Action<T> listener)
        {
            Action<T> current;
            listeners.TryGetValue(msg, out current);
            // A missing key leaves current null, and null plus a listener is the listener alone;
            // adding the same listener twice makes it run twice per dispatch.
            listeners[msg] = current + listener;
        }

        public void RemoveListner(string msg, Action<T> listener)
        {
            Action<T> current;
            // Removal drops the last matching entry; removing every entry leaves a null delegate
            // under the key, which DispathMsg tests for.
            if (listeners.TryGetValue(msg, out current))
                listeners[msg] = current - listener;
        }

        public virtual void DispathMsg(string msg, T context)
        {
            Action<T> listener;
            // Listeners run in the order they were added; an exception from one stops the rest.
            if (listeners.TryGetValue(msg, out listener) && listener != null)
                listener(context);
        }

        public void ClearAll()
        {
            listeners.Clear();
        }
    }

    /// <summary>
    /// Sends a value to the listeners registered under a key object.
    /// </summary>
    public class MsgDispather<TKey, TValue>
    {
        private Dictionary<TKey, Action<TValue>> listeners = new Dictionary<TKey, Action<TValue>>();

        public IEnumerable<TKey> Keys
        {
            // Returns a copy of the keys, so callers can add listeners while iterating it.
            get { return new List<TKey>(listeners.Keys); }
        }

        public void AddListener(TKey key, Action<TValue> listener)
        {
            Action<TValue> current;
            listeners.TryGetValue(key, out current);
            listeners[key] = current + listener;
        }

        public void RemoveListner(TKey key, Action<TValue> listener)
        {
            Action<TValue> current;
            if (listeners.TryGetValue(key, out current))
                listeners[key] = current - listener;
        }

        public void DispathMsg(TKey key, TValue value)
        {
            Action<TValue> listener;
            if (listeners.TryGetValue(key, out listener) && listener != null)
                listener(value);
        }
    }
}
