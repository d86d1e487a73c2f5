using System.Collections.Generic;
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// Faster and more flexible implementation of List in cases where you are likely to need to access the buffer directly.
    /// </summary>

    public class BetterList<T>
    {
        /// <summary>
        /// Negative, zero or positive as in Comparison&lt;T&gt;. Sort swaps only on a positive
        /// result.
        /// </summary>
        public delegate int CompareFunc(T left, T right);

        /// <summary>
        /// Direct access to the buffer. Note that you should not use its 'Length' parameter, but instead use BetterList.size.
        /// </summary>

        public T[] buffer;

        /// <summary>
        /// Direct access to the buffer's size. Note that it's only public for speed and efficiency. You shouldn't modify it.
        /// </summary>

        public int size = 0;

        /// <summary>
        /// For 'foreach' functionality.
        /// </summary>

        public IEnumerator<T> GetEnumerator()
        {
            if (buffer != null)
            {
                for (int i = 0; i < size; ++i)
                {
                    yield return buffer[i];
                }
            }
        }

        /// <summary>
        /// Convenience function. I recommend using .buffer instead.
        /// </summary>

        public T this[int i]
        {
            get { return buffer[i]; }
            set { buffer[i] = value; }
        }

        /// <summary>
        /// Helper function that expands the size of the array, maintaining the content.
        /// </summary>

        private void AllocateMore()
        {
            // Doubles with a minimum of 32: a null buffer gets 32, and 32 becomes 64.
            T[] newList = (buffer != null) ? new T[Mathf.Max(buffer.Length << 1, 32)] : new T[32];
            if (buffer != null && size > 0) buffer.CopyTo(newList, 0);
            buffer = newList;
        }

        /// <summary>
        /// Trim the unnecessary memory allocation.
        /// </summary>

        private void Trim()
        {
            // An empty list drops its buffer, so ToArray on an empty list returns null.
            if (size > 0)
            {
                if (size < buffer.Length)
                {
                    T[] newList = new T[size];
                    for (int i = 0; i < size; ++i) newList[i] = buffer[i];
                    buffer = newList;
                }
            }
            else buffer = null;
        }

        /// <summary>
        /// Clear the array by resetting its size to zero. Note that the memory is not actually released.
        /// </summary>

        public void Clear() { size = 0; }

        /// <summary>
        /// Clear the array and release the used memory.
        /// </summary>

        public void Release()
        {
            size = 0;
            buffer = null;
        }

        /// <summary>
        /// Add the specified item to the end of the list.
        /// </summary>

        public void Add(T item)
        {
            // Grows only when the buffer is full.
            if (buffer == null || size == buffer.Length) AllocateMore();
            buffer[size++] = item;
        }

        /// <summary>
        /// Insert an item at the specified index, pushing the entries back.
        /// </summary>

        public void Insert(int index, T item)
        {
            if (buffer == null || size == buffer.Length) AllocateMore();

            // An index outside 0..size-1 appends, including index == size and negative values.
            if (index > -1 && index < size)
            {
                // Shifts right from the end. The growth above guarantees the extra slot.
                for (int i = size; i > index; --i) buffer[i] = buffer[i - 1];
                buffer[index] = item;
                ++size;
            }
            else Add(item);
        }

        /// <summary>
        /// Returns whether the specified item is contained within the list
        /// </summary>

        public bool Contains(T item)
        {
            if (buffer == null) return false;
            for (int i = 0; i < size; ++i) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return true;
            return false;
        }

        /// <summary>
        /// Return the index of the specified item.
        /// </summary>

        public int IndexOf(T item)
        {
            if (buffer == null) return -1;
            for (int i = 0; i < size; ++i) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
            return -1;
        }

        /// <summary>
        /// Remove the specified item from the list. Note that RemoveAt() is faster and is advisable if you already know the index.
        /// </summary>

        public bool Remove(T item)
        {
            if (buffer != null)
            {
                EqualityComparer<T> comp = EqualityComparer<T>.Default;

                for (int i = 0; i < size; ++i)
                {
                    if (comp.Equals(buffer[i], item))
                    {
                        // Removes only the first match, shifts the rest left, and clears the
                        // vacated last slot so it keeps no reference.
                        --size;
                        buffer[i] = default(T);
                        for (int b = i; b < size; ++b) buffer[b] = buffer[b + 1];
                        buffer[size] = default(T);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Remove an item at the specified index.
        /// </summary>
        public void RemoveAt(int index)
        {
            // An out-of-range index is ignored without error.
            if (buffer != null && index > -1 && index < size)
            {
                --size;
                buffer[index] = default(T);
                for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
                buffer[size] = default(T);
            }
        }

        /// <summary>
        /// Remove an item from the end.
        /// </summary>
        public T Pop()
        {
            // An empty list returns default(T), which cannot be told apart from a stored default
            // value.
            if (buffer != null && size != 0)
            {
                T val = buffer[--size];
                buffer[size] = default(T);
                return val;
            }
            return default(T);
        }

        /// <summary>
        /// Mimic List's ToArray() functionality, except that in this case the list is resized to match the current size.
        /// </summary>

        public T[] ToArray()
        {
            // Returns the list's own buffer shrunk to size, not a copy. Writes through the indexer
            // show in it until the buffer next grows.
            Trim();
            return buffer;
        }

        /// <summary>
        /// List.Sort equivalent. Manual sorting causes no GC allocations.
        /// </summary>
        public void Sort(CompareFunc comparer)
        {
            // Bubble sort with no allocations. Equal items keep their order because only a
            // positive comparison swaps.
            if (size > 0)
            {
                int start = 0;
                int last = size - 1;
                bool changed = true;

                while (changed)
                {
                    changed = false;

                    for (int i = start; i < last; ++i)
                    {
                        if (comparer(buffer[i], buffer[i + 1]) > 0)
                        {
                            T temp = buffer[i];
                            buffer[i] = buffer[i + 1];
                            buffer[i + 1] = temp;
                            changed = true;
                        }
                        else if (!changed)
                        {
                            // Moves the next pass's start up past the leading run that needed no
                            // swap in this pass.
                            start = ((i == 0) ? 0 : i - 1);
                        }
                    }
                }
            }
        }
    }
}
