using System.Collections.Generic;
using UnityEngine;
using RallaLia;
using RallaLia.UI;

/// <summary>
/// App-wide overlays: the waiting spinner, which stays up while any stamp from ShowWaiting is still
/// open, the loading screen shown from the main scene's start until the first panel opens, and the
/// warning dialog.
/// </summary>
public static class GlobalUI
{
    static int s_LastStamp;
    static readonly List<int> s_Waiting = new List<int>();
    static GameObject s_InitLoading;

    public static int ShowWaiting()
    {
        s_Waiting.Add(++s_LastStamp);
        Http.HttpWaitting.Show();
        return s_LastStamp;
    }

    public static void HideWaiting(int stamp)
    {
        if (s_Waiting.Remove(stamp) && s_Waiting.Count == 0) Http.HttpWaitting.Hide();
    }

    public static void ShowInitLoading()
    {
        if (s_InitLoading != null) return;
        s_InitLoading = UITools.AddChildFromRes(ContextManager.Instance.ViewRoot().gameObject, AutoResourceDefine.UpLoading);
        s_InitLoading.transform.SetAsLastSibling();
    }

    public static void HideInitLoading()
    {
        if (s_InitLoading != null) Object.Destroy(s_InitLoading);
        s_InitLoading = null;
    }

    public static void HideWarningDialog()
    {
        ContextManager.Instance.HideDialog();
    }
}
