/*
 * Two stack-based pools. WObjectPool makes a new T with its parameterless constructor when it is
 * empty. GameObjectPool clones a template GameObject when it is empty. Released items are pushed
 * and handed out last in, first out, and neither pool changes an item's state on get or release.
 */
using System.Collections.Generic;
using UnityEngine;

public class WObjectPool<T> where T : new()
{
    readonly Stack<T> m_Stack = new Stack<T>();

    public static WObjectPool<T> CreatePool()
    {
        WObjectPool<T> p = new WObjectPool<T>();

        return p;
    }

    public T GetItem()
    {
        T element;
        if (m_Stack.Count == 0)
        {
            // Used only when nothing has been released, so the pool grows on demand without any
            // limit.
            element = new T();
        }
        else {
            element = m_Stack.Pop();
        }
        return element;
    }

    public void ReleaseItem(T item)
    {
        m_Stack.Push(item);
    }
}

public class GameObjectPool
{
    GameObject m_classItem;

    readonly Stack<GameObject> m_Stack = new Stack<GameObject>();

    public GameObjectPool(GameObject classItem)
    {
        m_classItem = classItem;
    }

    public static GameObjectPool CreatePool(GameObject obj)
    {
        GameObjectPool p = new GameObjectPool(obj);

        return p;
    }

    public GameObject GetItem()
    {
        GameObject element;
        if (m_Stack.Count == 0)
        {
            // Clones the template with its components and active state; with no parent given, the
            // clone sits at the scene root until the caller reparents it.
            element = GameObject.Instantiate(m_classItem);
        }
        else {
            element = m_Stack.Pop();
        }
        return element;
    }

    public void ReleaseItem(GameObject item)
    {
        m_Stack.Push(item);
    }
}
