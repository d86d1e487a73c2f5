/*
 * Wraps Action<object> callbacks for Loom's parameterless ones, always passing null as the
 * argument.
 */
using System;

public static class LoomThreading
{
    public static void RunAsync(Action<object> action)
    {
        Loom.RunAsync(() => action(null));
    }

    public static void QueueOnMainThread(Action<object> action)
    {
        Loom.QueueOnMainThread(() => action(null));
    }
}
