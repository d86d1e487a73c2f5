/*
 * Phone registration view that fills the base view's delegates with calls to the shared HTTP
 * request singleton. When a code is sent, onsuceess starts the base countdown. When registration
 * succeeds, onRgiste opens the set-username-and-password panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 手机号码注册界面
/// </summary>
public class RegisteView : ViewUIInteract
{

    public override void Start()
    {
        base.Start();
        viewtitle = "注册";
        RegisterAndMsgLogin = RegisterAndMsgLogin1;
        SendMsg = SendMsg1;
        
    }

    public void RegisterAndMsgLogin1()
    {
        Debug.Log("开始数据层 发送短信");
        RallaLia.MivetixHttpRequst.Instance.RegisterAndMsgLogin(username.text, password.text, "86", PluginInterface.getDeviceToken(), "rallaLia", onRgiste, onFailed);
    }
 
    public void SendMsg1()
    {
        RallaLia.MivetixHttpRequst.Instance.GetTokenAndSendMsg(PluginInterface.getDeviceToken(), username.text, "86", onsuceess, onFailed);
    }

   
}
