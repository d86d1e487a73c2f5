using System.Collections.Generic;

namespace SoccerVR
{
    /// <summary>
    /// Key/value pairs kept in order; the head is the key that Comparable puts before all others,
    /// and equal keys leave in the order they came.
    /// </summary>
    public class PriorityQueue<TKey, TValue>
    {
        public delegate bool Comparable(TKey left, TKey right);

        private readonly Comparable compare;
        private readonly List<KeyValuePair<TKey, TValue>> items = new List<KeyValuePair<TKey, TValue>>();

        public PriorityQueue(Comparable compare)
        {
            this.compare = compare;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public void Enqueue(TKey key, TValue value)
        {
            int i = 0;
            while (i < items.Count && !compare(key, items[i].Key))
                i++;
            items.Insert(i, new KeyValuePair<TKey, TValue>(key, value));
        }

        public TValue Peek()
        {
            return items[0].Value;
        }

        public TValue Dequeue()
        {
            TValue value = items[0].Value;
            items.RemoveAt(0);
            return value;
        }
    }
}
