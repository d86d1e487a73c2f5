/*
 * Destroys queued objects after a delay and moves each one by its speed on every Update until
 * then; Clear destroys all pending objects at once. Update must be called from outside, because
 * this static class has no frame hook of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UnityDeletor
{
    //删除队列
    static List<Node> _list = new List<Node>();

    struct Node
    {
        public GameObject Obj;
        public long Time;
        public Vector3 Speed;
    }

    public static void Add(GameObject obj, float delay, Vector3 speed)
    {
        Node node = new Node();
        node.Obj = obj;
        node.Speed = speed;
        // The deadline is kept in milliseconds: Time.time 10.5 with a delay of 2 gives 12500.
        node.Time = (long)((Time.time + delay) * 1000);
        _list.Add(node);
    }

    public static void Clear()
    {
        for (int i = _list.Count - 1; i >= 0; i--)
        {
            GameObject.Destroy(_list[i].Obj);
        }
        _list.Clear();
    }

    /// <summary>
    /// 删除队列中物体
    /// </summary>
    public static void Update(float deltaTime)
    {
        long now = (long)(Time.time * 1000);
        // Walking backwards lets RemoveAt run without skipping entries; objects already destroyed
        // elsewhere are simply dropped.
        for (int i = _list.Count - 1; i >= 0; i--)
        {
            Node node = _list[i];
            if (node.Obj == null)
            {
                _list.RemoveAt(i);
            }
            else if (node.Time < now)
            {
                GameObject.Destroy(node.Obj);
                _list.RemoveAt(i);
            }
            else
            {
                node.Obj.transform.Translate(deltaTime * node.Speed);
            }
        }
    }
}
