/*
 * A list used as a first-in-first-out queue that also allows access and removal by index.
 * getSingleton creates one instance per type argument on first use.
 */
using System.Collections.Generic;

public class ObjectCache<T>
{
	public static ObjectCache<T> getSingleton()
	{
		if (mSingleton == null)
			mSingleton = new ObjectCache<T>();
		return mSingleton;
	}

    List<T> queue = new List<T>();
    static ObjectCache<T> mSingleton = null;
    
    private ObjectCache() { }
	
	public void Enqueue(T t)
    {
        queue.Add(t);
    }

    public void Remove(T t)
    {
        queue.Remove(t);
    }

    public void RemoveAt(int index)
    {
        queue.RemoveAt(index);
    }
	
	/// <summary>
	/// On an empty list it returns default(T) instead of throwing, so for reference types null
	/// means "empty".
	/// </summary>
	public T Dequeue()
    {
        T t = default(T);
        if(queue.Count > 0)
        {
            t = queue[0];
            queue.RemoveAt(0);
        }
		return t;
    }

    public void Clear()
    {
        queue.Clear();
    }
	
	public T Peek()
    {
        // Unlike Dequeue, this throws from the list indexer when the list is empty.
        return queue[0];
    }

    public T get(int index)
    {
        return queue[index];
    }

    /// <summary>
    /// This overload of get writes lvalue into the slot instead of reading it.
    /// </summary>
    public void get(int index, T lvalue)
    {
        queue[index] = lvalue;
    }

    public int Size()
    {
        return queue.Count;
    }
}
