/*
 * Guest set-username view that supplies UIlayerView's two delegates. resetUsernameAndPassword
 * sends the new name and password together with the stored access token. userLogin runs after that
 * succeeds, reads the saved tokens and requests user info.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using RallaLia.UI;

/// <summary>
/// 游客登录，设置用户名界面
/// </summary>
public class SetUsernameAndPasswordView : UIlayerView
{
    // Use this for initialization
    public override void Start()
    {
        base.Start();
        resetUsernameAndPassword = resetUsernameAndPassword1;
        userLogin = userLogin1;
    }


    public void resetUsernameAndPassword1(System.Action action)
    {
        string testing = RallaLia.MivetixHttpRequst.Instance.GetAccesstokenToken();
        // passwordUP holds the username and passwordDown the password. The action passed in runs
        // on success, and onFailed shows errors in red.
        RallaLia.MivetixHttpRequst.Instance.SetUserNameAndPassword(PluginInterface.getDeviceToken(), testing, passwordUP.text, passwordDown.text, action, onFailed);
    }

    public void onFailed(string msg)
    {
        SetStateShow(msg, Color.red);
    }


    public void userLogin1()
    {
        Login();
    }
    /// <summary>
    /// 临时账号登录
    /// </summary>
    void Login()
    {
        PlayerPref pref = new PlayerPref("LoginToken");
        string accesstoken = pref.GetString("accesstoken");
        string refreshtoken = pref.GetString("refreshtoken");
        // Both saved tokens must be non-empty. Otherwise an error is logged and no request is
        // sent.
        if (accesstoken.Length > 0 && refreshtoken.Length > 0)
        {
            HttpGetUserInfo msg = HttpGetUserInfo.GetInstance();
            HttpGetUserInfo.SendData data = new HttpGetUserInfo.SendData();
            data.accesstoken = accesstoken;
            data.device_id = PluginInterface.getDeviceToken();
            msg.mark = "SetPara";
            msg.m_stSendData = data;




            msg.SendRequest(false);
        }
        else
        {
            Debug.LogError("there is no token recorded!");
        }
    }
}
