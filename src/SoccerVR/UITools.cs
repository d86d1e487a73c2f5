/*
 * Instantiates a prefab as a child that keeps the prefab's name and, when a parent is given, the
 * parent's layer, then places it locally. The generic overloads return a component of type T from
 * the copy, or null if it has none.
 */
using UnityEngine;

namespace SoccerVR
{
    public static class UITools
    {
        public static GameObject AddChild(GameObject parent, GameObject prefab, Vector3 localPosition)
        {
            GameObject go = Object.Instantiate(prefab);
            go.name = prefab.name;
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
                go.layer = parent.layer;
            }
            go.transform.localPosition = localPosition;
            return go;
        }

        public static T AddChild<T>(GameObject parent, GameObject prefab) where T : Component
        {
            return AddChild(parent, prefab, Vector3.zero).GetComponent<T>();
        }

        public static T AddChild<T>(this GameObject parent, GameObject prefab, Vector3 localPosition, Vector3 localEulerAngles) where T : Component
        {
            var go = AddChild(parent, prefab, localPosition);
            go.transform.localEulerAngles = localEulerAngles;
            return go.GetComponent<T>();
        }
    }
}
