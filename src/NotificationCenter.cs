/*
 * Keeps a registry that maps integer event ids to multicast callbacks: observers subscribe or
 * unsubscribe per id, and posting an id calls each registered callback with an optional argument,
 * usually through one lazily created shared instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter
{
    private static NotificationCenter mInstance;
    public Dictionary<int, Action<object>> notificationDelegateDict = new Dictionary<int, Action<object>>();
    public NotificationCenter()
    {
    }

    public static NotificationCenter GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new NotificationCenter();
        }
        return mInstance;
    }

    public void AddObsever(int name, Action<object> onNotified)
    {
        Action<object> _delegate = null;
        notificationDelegateDict.TryGetValue(name, out _delegate);
        // Only an exact match with the whole stored delegate is skipped, so a repeated sole
        // callback is ignored, but a repeat added after others gets invoked twice.
        if (onNotified != _delegate)
        {
            _delegate += onNotified;
            notificationDelegateDict[name] = _delegate;
        }
    }

    public void RemoveObsever(int name, Action<object> onNotified)
    {
        Action<object> _delegate = null;
        // A null callback clears every observer for the id.
        if (onNotified == null)
        {
            if (notificationDelegateDict.ContainsKey(name))
            {
                notificationDelegateDict.Remove(name);
            }
            return;
        }
        if (notificationDelegateDict.TryGetValue(name, out _delegate))
        {
            _delegate -= onNotified;
            // Removing the last callback yields null, so the key is dropped and hasEvent returns
            // false.
            if (_delegate == null)
                notificationDelegateDict.Remove(name);
            else
                notificationDelegateDict[name] = _delegate;
        }
    }

    public void PostNotification(int name, object param = null)
    {
        Action<object> _delegate = null;
        if (notificationDelegateDict.TryGetValue(name, out _delegate))
        {
            if (_delegate != null)
                _delegate(param);
        }
    }

    public bool hasEvent(int name)
    {
        return notificationDelegateDict.ContainsKey(name);
    }
}
