using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs work on thread pool threads and hands actions back to the main thread, where they run in
/// this object's Update.
/// </summary>
public class Loom : Singleton<Loom>
{
    private static List<Action> queued = new List<Action>();
    private List<Action> running = new List<Action>();

    /// <summary>
    /// Read it once on the main thread before queueing from other threads, so the object exists.
    /// </summary>
    public static Loom Current
    {
        get { return Instance; }
    }

    public static void RunAsync(Action action)
    {
        Create();
        ThreadPool.QueueUserWorkItem(state =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        });
    }

    public static void QueueOnMainThread(Action action)
    {
        Create();
        lock (queued)
        {
            queued.Add(action);
        }
    }

    void Update()
    {
        lock (queued)
        {
            running.AddRange(queued);
            queued.Clear();
        }
        for (int i = 0; i < running.Count; i++)
        {
            running[i]();
        }
        running.Clear();
    }
}
