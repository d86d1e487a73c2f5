using UnityEngine;

/// <summary>
/// The backdrop of the login views (prefab Normal/Userlogin/blackballGlobal, made once by VRPlayer).
/// It stays hidden until a login view shows it.
/// </summary>
public class blackballGloblaControl : MonoBehaviour
{
    public static blackballGloblaControl _instance;

    void Awake()
    {
        _instance = this;
        Show(false);
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }
}
