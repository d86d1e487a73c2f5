/*
 * Both CreateWindow overloads build the window the same way. They load the prefab named after the
 * window type, or fall back to an empty object, and parent it under this root keeping local
 * values. They then make sure the type's component exists, pass it this manager's scene and run
 * the matching Create.
 */
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// A scene's UI root: makes windows from their prefabs ("Prefabs/Windows/&lt;type&gt;") under it.
    /// </summary>
    public class UIManager : MonoBehaviour
    {
        public const string WindowPrefabPath = "Prefabs/Windows/";

        public IScene scene;

        public T CreateWindow<T>() where T : UIWindow
        {
            T window = Instantiate<T>();
            window.Create();
            return window;
        }

        public T CreateWindow<T>(object param) where T : UIWindow
        {
            T window = Instantiate<T>();
            window.Create(param);
            return window;
        }

        private T Instantiate<T>() where T : UIWindow
        {
            GameObject prefab = AssetManager.Load<GameObject>(WindowPrefabPath + typeof(T).Name);
            // With no prefab, the window is a bare object holding only the added component.
            GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
            go.name = typeof(T).Name;
            go.transform.SetParent(transform, false);
            T window = go.GetComponent<T>();
            if (window == null)
                window = go.AddComponent<T>();
            window.scene = scene;
            return window;
        }

        public void BroadcastWindowMessage(int msg)
        {
            // Includes inactive windows, so hidden windows get the message too; the param passed
            // is always null.
            foreach (UIWindow window in GetComponentsInChildren<UIWindow>(true))
                window.ReceiveMessage(msg, null);
        }
    }
}
