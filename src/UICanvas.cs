/*
 * Tracks one current UI window, parented under WinRoot, and offers two ways to bring back an
 * earlier one. Show with hide set deactivates the current window and pushes it on a stack that
 * CloseCurrent pops. Restore instead parks the current window under the canvas's own transform,
 * and Recovery brings back the first parked child.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UICanvas: MonoBehaviour
{
    /// <summary>
    /// Set only by the Instance getter, which on first use creates a "uiCanvas" object that
    /// survives scene loads.
    /// </summary>
    private static UICanvas _instance = null;

    private GameObject _current = null;
    private Stack<GameObject> _childs = new Stack<GameObject>();

    public Transform WinRoot;

    public static UICanvas Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("uiCanvas");
                _instance = go.AddComponent<UICanvas>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    void InitWinRoot()
    {
        if (WinRoot == null)
        {
            WinRoot = GameObject.Find("WindowRoot").transform;
        }
    }

    /// <summary>
    /// 关闭/取消前面的UI界面
    /// </summary>
    public void Restore()
    {
        if (_current != null)
        {
            _current.transform.SetParent(transform, false);
            _current.SetActive(false);
            _current = null;
        }
    }

    /// <summary>
    /// 恢复之前的UI界面
    /// </summary>
    /// <returns>true：UI必须关闭，false：已经恢复前面的UI</returns>
    public bool Recovery()
    {
        if (transform.childCount > 0)
        {
            Transform child = transform.GetChild(0);
            child.gameObject.SetActive(true);

            Show(child.gameObject, false);

            return false;
        }
        return true;
    }

    /// <summary>
    /// 显示UI界面
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="hide">是否隐藏前面的UI界面，true：隐藏，false：保留</param>
    public void Show(GameObject obj, bool hide = false)
    {
        InitWinRoot();

        if (WinRoot == null)
            return;

        // Without hide, the old window is replaced but never stacked, so CloseCurrent cannot
        // return to it.
        if (hide && _current != null)
        {
            _current.SetActive(false);
            _childs.Push(_current);
        }

        _current = obj;

        // Show only reparents the window; activating it is left to ShowCurrent or the caller.
        obj.transform.SetParent(WinRoot, false);
    }

    public void ShowCurrent()
    {
        if (_current != null)
        {
            _current.SetActive(true);
        }
    }

    /// <summary>
    /// 关闭当前UI界面
    /// </summary>
    /// <returns></returns>
    public bool CloseCurrent()
    {
        if (_current == null)
            return false;

        _current.SetActive(false);
        _current = null;

        // Pops the window hidden by the last Show(obj, true) and makes it current again.
        if (_childs.Count > 0)
        {
            GameObject childob = _childs.Pop();
            if (childob != null)
            {
                Show(childob, false);
            }
        }

        return true;
    }
}
