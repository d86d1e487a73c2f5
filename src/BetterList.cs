using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// List class that's easier to work with in the inspector and doesn't produce as much garbage
/// collection as Unity's built-in List. For maximum efficiency use a for loop instead of
/// foreach to iterate.
/// </summary>

public class BetterList<T>
{
	/// <summary>
	/// Direct access to the buffer. Note that You should not use its 'Length' parameter, but instead use BetterList.size.
	/// </summary>

	public T[] buffer;

	/// <summary>
	/// Direct access to the buffer's size. Note that it's only public for speed and efficiency. You shouldn't modify it.
	/// </summary>

	public int size = 0;

	/// <summary>
	/// For 'foreach' functionality.
	/// </summary>

	[System.Diagnostics.DebuggerStepThrough]
	public IEnumerator<T> GetEnumerator ()
	{
		if (buffer != null)
		{
			// Only the first size slots are yielded; slots beyond size are ignored.
			for (int i = 0; i < size; ++i)
			{
				yield return buffer[i];
			}
		}
	}

	/// <summary>
	/// Convenience function. I recommend using .buffer instead.
	/// </summary>

	[System.Diagnostics.DebuggerHidden]
	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	/// <summary>
	/// Helper function that expands the size of the array, maintaining the content.
	/// </summary>

	void AllocateMore ()
	{
		// Capacity doubles with a minimum of 32: null → 32, 32 → 64, 64 → 128.
		T[] newList = (buffer != null) ? new T[Mathf.Max(buffer.Length << 1, 32)] : new T[32];
		if (buffer != null && size > 0) buffer.CopyTo(newList, 0);
		buffer = newList;
	}

	/// <summary>
	/// Trim the unnecessary memory, resizing the buffer to be of 'Length' size.
	/// Call this function only if you are sure that the buffer won't need to resize anytime soon.
	/// </summary>

	void Trim ()
	{
		// With size 0 the buffer becomes null instead of an empty array.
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

	public void Clear () { size = 0; }

	/// <summary>
	/// Clear the array and release the used memory.
	/// </summary>

	public void Release () { size = 0; buffer = null; }

	/// <summary>
	/// Add the specified item to the end of the list.
	/// </summary>

	public void Add (T item)
	{
		if (buffer == null || size == buffer.Length) AllocateMore();
		buffer[size++] = item;
	}

	/// <summary>
	/// Insert an item at the specified index, pushing the entries back.
	/// </summary>

	public void Insert (int index, T item)
	{
		if (buffer == null || size == buffer.Length) AllocateMore();
		// Any index outside 0..size-1, including negative values and size itself, appends to the
		// end.
		if (index > -1 && index < size)
		{
			// Shifts from the end backwards so no element is overwritten before it is moved.
			for (int i = size; i > index; --i) buffer[i] = buffer[i - 1];
			buffer[index] = item;
			++size;
		}
		else Add(item);
	}

	/// <summary>
	/// Returns 'true' if the specified item is within the list.
	/// </summary>

	public bool Contains (T item)
	{
		if (buffer == null) return false;
		// Uses EqualityComparer<T>.Default, the same as Remove.
		for (int i = 0; i < size; ++i) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return true;
		return false;
	}

	/// <summary>
	/// Return the index of the specified item.
	/// </summary>

	public int IndexOf (T item)
	{
		if (buffer == null) return -1;
		for (int i = 0; i < size; ++i) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
		return -1;
	}

	/// <summary>
	/// Remove the specified item from the list.
	/// </summary>

	public bool Remove (T item)
	{
		if (buffer != null)
		{
			EqualityComparer<T> comp = EqualityComparer<T>.Default;

			for (int i = 0; i < size; ++i)
			{
				if (comp.Equals(buffer[i], item))
				{
					// Later elements shift left by one, and the freed last slot is reset to
					// default so it holds no reference.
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

	public void RemoveAt (int index)
	{
		if (buffer != null && index > -1 && index < size)
		{
			--size;
			buffer[index] = default(T);
			for (int b = index; b < size; ++b) buffer[b] = buffer[b + 1];
			buffer[size] = default(T);
		}
	}

	/// <summary>
	/// Remove from the list.
	/// </summary>

	public T Pop ()
	{
		// An empty list returns default(T) rather than throwing.
		if (buffer != null && size != 0)
		{
			T val = buffer[--size];
			buffer[size] = default(T);
			return val;
		}
		return default(T);
	}

	/// <summary>
	/// Convenience function. Trim the list size and return the buffer.
	/// </summary>

	public T[] ToArray () { Trim(); return buffer; }

	/// <summary>
	/// Sort the list.
	/// </summary>

	public delegate int CompareFunc (T left, T right);

	/// <summary>
	/// Sort the buffer using the specified comparison function. Unfortunately you can't use System.Array.Sort
	/// because it allocates memory with each one of its calls.
	/// </summary>

	[System.Diagnostics.DebuggerHidden]
	[System.Diagnostics.DebuggerStepThrough]
	public void Sort (CompareFunc comparer)
	{
		// In-place bubble sort that allocates nothing. start moves to just before the first swap
		// of a pass, so later passes skip the prefix already in order.
		int start = 0;
		int max = size - 1;
		bool changed = true;

		while (changed)
		{
			changed = false;

			for (int i = start; i < max; ++i)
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
					start = (i == 0) ? 0 : i - 1;
				}
			}
		}
	}
}
