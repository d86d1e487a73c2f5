/*
 * Encode copies m_stSendData's code and password into the form before the base encodes it, and
 * Decode parses the reply into m_stReceiveData. Both StatusValid and OnRequestFailed read
 * m_stReceiveData, so a reply must be decoded before either runs. Success calls
 * ChangePasswordView's BackToLogin, and failure shows the server's msg in red.
 */
using UnityEngine;
using RallaLia.Http;
using LitJson;

/**
* 用短信安全码重设密码，成功后用新密码重新登录
*/
public class HttpResetPassword_Reset : HttpBase
{
  private static HttpResetPassword_Reset instance = null;
  public ReceiveData m_stReceiveData;
  public ResetRequest m_stSendData = new ResetRequest();
  private HttpResetPassword_Reset()
  {
    Method = "POST";
    url = "https://account.vr-account.example/unify/user/reset-pwd.do";
  }
  public static HttpResetPassword_Reset GetInstance()
  {
    if (instance == null)
    {
      instance = new HttpResetPassword_Reset();
    }
    return instance;
  }

  public class ResetRequest
  {
    public string code;
    public string password;
  }

  public override void Encode()
  {
    m_sendHashData["code"] = m_stSendData.code;
    m_sendHashData["password"] = m_stSendData.password;
    base.Encode();
  }

  public override void Decode(string responseText)
  {
    base.Decode(responseText);
    m_stReceiveData = JsonMapper.ToObject<ReceiveData>(responseText);
  }

  protected override bool StatusValid()
  {
    // int.Parse throws on a code that is not a number, such as an empty one; only "0" counts as
    // success.
    Status = int.Parse(m_stReceiveData.code);
    return Status == 0;
  }

  public override void OnRequestSuccess(string jsonString)
  {
    base.OnRequestSuccess(jsonString);
    ChangePasswordView._instance.BackToLogin();
  }

  public override void OnRequestFailed(int status)
  {
    base.OnRequestFailed(status);
    // Regex.Unescape turns escape sequences in the server text, such as \n, into the characters
    // they stand for.
    ChangePasswordView._instance.SetStateShow(System.Text.RegularExpressions.Regex.Unescape(m_stReceiveData.msg), Color.red);
  }
  public override void OnNetError()
  {
      Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?", null, 3f);
  }

  public class ReceiveData
  {
    public string code;
    public string msg;
  }
}
