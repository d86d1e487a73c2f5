using UnityEngine.UI;
using RallaLia;
using RallaLia.UI;
/// <summary>
/// Forgotten-password view: sends the SMS code to the phone, then hands the code and the phone
/// number to the reset-password view.
/// </summary>
public class ForgetPasswordView : ViewUIInteract
{

    public override void Start()
    {
        base.Start();
        viewtitle = "找回密码";
        loginBtn.GetComponentInChildren<Text>().text = "下一步";
        RegisterAndMsgLogin = NextStep;
        SendMsg = SendMsg1;

    }

    public void NextStep()
    {
        // The reset itself checks the code, so it is passed on as entered.
        ContextDefine.panel_ResetPassword.AddBundle(GlobalDefine.CONTEXT_BUNDLE_SAFECODE, password.text);
        ContextDefine.panel_ResetPassword.AddBundle(GlobalDefine.CONTEXT_BUNDLE_PHONENUM, username.text);
        Singleton<ContextManager>.Instance.Show(ContextDefine.panel_ResetPassword);
    }

    public void SendMsg1()
    {
        // The same SMS requests as the SMS log-in; on success onsuceess starts the resend countdown.
        RallaLia.MivetixHttpRequst.Instance.GetTokenAndSendMsg(PluginInterface.getDeviceToken(), username.text, "86", onsuceess, onFailed);
    }

}
