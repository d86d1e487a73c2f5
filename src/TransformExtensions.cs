using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 类Transform的拓展方法
/// </summary>
public static class TransformExtensions
{
    public static List<Transform> GetChildren(this Transform t)
    {
        var children = new List<Transform>();
        foreach (Transform child in t) children.Add(child);
        return children;
    }

    public static void SetScaleX(this Transform t, float x)
    {
        Vector3 scale = t.localScale;
        scale.x = x;
        t.localScale = scale;
    }

    /// <summary>
    /// A direct child by name, or else the first descendant of that name, skipping inactive ones
    /// unless includeInactive is set.
    /// </summary>
    public static Transform FindChild(this Component c, string name, bool includeInactive = false)
    {
        Transform child = c.transform.Find(name);
        if (child != null) return child;
        foreach (Transform t in c.GetComponentsInChildren<Transform>(includeInactive))
        {
            if (t.name == name) return t;
        }
        return null;
    }
}
