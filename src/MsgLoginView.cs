/*
 * Message-code login view. Start sets the title and button label, then plugs its two handlers into
 * the base view's RegisterAndMsgLogin and SendMsg delegates, which the base calls from its login
 * and send-code buttons.
 */
using UnityEngine;
using UnityEngine.UI;
public class MsgLoginView : ViewUIInteract
{

    public override void Start()
    {
        base.Start();
        // base.Start has already shown the inspector value of viewtitle, so this title takes
        // effect only for later GetViewTitle calls.
        viewtitle = "短信快捷登录";
        loginBtn.GetComponentInChildren<Text>().text = "登录";
         RegisterAndMsgLogin = MsgLogin1;
         SendMsg = SendMsg1;
        
    }

    public void MsgLogin1()
    {

        Debug.Log("MsgLogin");
        HttpMsgLogin.SendData msg = new HttpMsgLogin.SendData();
        msg.device_id = PluginInterface.getDeviceToken();
        msg.from = "rallaLia";
        // The phone box supplies the mobile number, and the password box carries the received
        // code.
        msg.mobile = username.text;
        msg.code = password.text;
        msg.ncode = "86";
        HttpMsgLogin.GetInstance().m_stSendData = msg;
        HttpMsgLogin.GetInstance().SendRequest(false);



    }

    public void SendMsg1()
    {

        HttpGetTokenAndSendMsg msg = HttpGetTokenAndSendMsg.GetInstance();
        HttpGetTokenAndSendMsg.SendData data = new HttpGetTokenAndSendMsg.SendData();
        data.device_id = PluginInterface.getDeviceToken();
        msg.m_stSendData = data;
        msg.mobilePhone = username.text;
       
        msg.SendRequest(false);
 
    }

}
