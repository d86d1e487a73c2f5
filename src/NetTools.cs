using System;
using UnityEngine;
using RallaLia.UI;

/// <summary>
/// Runs network actions only when the device is online; otherwise shows the net-error dialog,
/// whose retry button tries the action again.
/// </summary>
public static class NetTools
{
    public static void DoWithDetecteNetStatus(Action action)
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
            action();
        else
            NetErrorWithTryAgain(action);
    }

    public static void NetErrorWithTryAgain(Action action)
    {
        NetErrorDialog dialog = ContextManager.Instance.ShowDialog(ContextDefine.dialog_NetError, true) as NetErrorDialog;
        if (dialog == null) return;
        dialog.SetRetryEvent(() =>
        {
            ContextManager.Instance.HideDialog();
            DoWithDetecteNetStatus(action);
        });
    }
}
