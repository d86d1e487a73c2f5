using UnityEngine;

namespace UIController
{
    /// <summary>
    /// A handler component that Get finds on a UI object, or adds to it.
    /// </summary>
    public class UIHandler<T> : MonoBehaviour where T : UIHandler<T>
    {
        public static T Get(GameObject go)
        {
            T handler = go.GetComponent<T>();
            if (handler == null)
                handler = go.AddComponent<T>();
            return handler;
        }
    }
}
