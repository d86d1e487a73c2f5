/*
 * Static, reusable list of T components collected recursively under a GameObject by Begin through
 * UnityAssisstant. End empties it. Since the class is generic, each component type T has its own
 * list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * @brief unity component的列表管理，用于易于管理获得unity component
 *
 * 这个获取unity的方法有两个缺点:
 * 1.它会生成临时的Component[] -> GC
 * 2.无法排序
 *
 * 此类实现完成unity component的列表管理，用于在没有构建component关系的情况下
 * 获取所有指定类型的component，所有在启动阶段会去遍历所有component
 *
 * 1.在初次入场时，直接调用接口就可得到列表了，遇到的问题是List的内存碎片可能会引发连续GC
 * 2.需要动态增加的时候需要调用接口重新构建元素关系
 */
public static class UnityComponentList<T> where T: Component
{
    /// <summary>
    /// Returns the shared list itself; its contents change on the next Begin or End.
    /// </summary>
    public static List<T> List { get { return _list; } }

    public static void Begin(GameObject obj)
    {
        // Clears first so results from an earlier Begin do not accumulate.
        _list.Clear();
        UnityAssisstant.GetComponentRecursively(obj, _list);
    }

    public static void End()
    {
        _list.Clear();
    }

    static List<T> _list = new List<T>();
}
