using UnityEngine;

/// <summary>
/// One live object of type T, on a GameObject named after the type and kept across scenes.
/// Instance finds the object placed in the scene, or creates it.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static bool IsAppQuitting { get; private set; }

    protected virtual bool KeepAcrossScenes { get { return true; } }

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null && !IsAppQuitting)
                    Create();
            }
            return instance;
        }
    }

    public static T getSingleton()
    {
        return Instance;
    }

    public static void Create()
    {
        if (instance != null)
            return;
        GameObject go = new GameObject(typeof(T).Name);
        instance = go.AddComponent<T>();
        if ((instance as Singleton<T>).KeepAcrossScenes)
            DontDestroyOnLoad(go);
    }

    public static void Destroy()
    {
        if (instance != null)
            Destroy(instance.gameObject);
        instance = null;
    }

    private void OnApplicationQuit()
    {
        IsAppQuitting = true;
    }
}
