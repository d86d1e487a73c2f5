/*
 * Adds to Transform a search of all descendants for a given name, visiting each child and its
 * whole subtree before the next sibling, so the first match in that order wins.
 */
using UnityEngine;

namespace SoccerVR
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Depth first; null when no descendant has the name.
        /// </summary>
        public static Transform FindChildRecursively(this Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                if (child.name == name)
                    return child;
                // Inactive children are searched too, since GetChild ignores active state.
                var found = child.FindChildRecursively(name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
