/*
 * Fans one NotificationCenter message per string key out to several callbacks. The first Regiest
 * for a key adds a single observer under the key's hash that calls each callback in registration
 * order; later calls only append to the list. Remove drops the callback and, once a key has none
 * left, forgets the key and removes its observer.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Event listener to listen the
/// event only can trigger by one side
/// but multiple listener can assign this;
/// </summary>
public class OneToMoreEventListener
{
    private Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();

    public void Regiest(string key, Action<object> cb)
    {
        if (listeners.ContainsKey(key))
        {
            listeners[key].Add(cb);
        }
        else
        {
            listeners.Add(key, new List<Action<object>> { cb });
            NotificationCenter.GetInstance().AddObsever(key.GetHashCode(), obj =>
            {
                // Looks the list up when the message fires, so callbacks added after the observer
                // was created are still called.
                if (listeners.ContainsKey(key))
                {
                    List<Action<object>> actions = listeners[key];
                    for (int i = 0; i < actions.Count; i++)
                    {
                        actions[i](obj);
                    }
                }
            });
        }
    }

    public void Remove(string key, Action<object> cb)
    {
        if (!listeners.ContainsKey(key))
        {
            return;
        }
        List<Action<object>> actions = listeners[key];
        for (int i = 0; i < actions.Count; i++)
        {
            if (actions[i] == cb)
            {
                actions.Remove(cb);
            }
        }
        if (actions.Count == 0)
        {
            listeners.Remove(key);
            NotificationCenter.GetInstance().RemoveObsever(key.GetHashCode(), null);
        }
    }
}
