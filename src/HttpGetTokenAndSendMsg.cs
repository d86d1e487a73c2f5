using UnityEngine;
using RallaLia.Http;
using LitJson;

/**
* 获取短信token，成功后用HttpSendMsg发送验证码
*/
public class HttpGetTokenAndSendMsg : HttpBase
{
  /// <summary>
  /// A single shared instance. mobilePhone and m_stSendData.device_id must be set before
  /// SendRequest.
  /// </summary>
  private static HttpGetTokenAndSendMsg instance = null;
  public ReceiveData m_stReceiveData;
  public SendData m_stSendData = new SendData();
  public string mobilePhone;
  private HttpGetTokenAndSendMsg()
  {
    Method = "POST";
    url = HttpUrlDef.Instance.GetTokenByMsgLogin;
  }
  public static HttpGetTokenAndSendMsg GetInstance()
  {
    if (instance == null)
    {
      instance = new HttpGetTokenAndSendMsg();
    }
    return instance;
  }

  public class SendData
  {
    public string device_id;
  }

  public override void Encode()
  {
    m_sendHashData["device_id"] = m_stSendData.device_id;
    base.Encode();
  }

  public override void Decode(string responseText)
  {
    base.Decode(responseText);
    m_stReceiveData = JsonMapper.ToObject<ReceiveData>(responseText);
  }

  protected override bool StatusValid()
  {
    // The reply's code is parsed as an int, so a non-numeric code throws. Only 0 counts as
    // success.
    Status = int.Parse(m_stReceiveData.code);
    return Status == 0;
  }

  public override void OnRequestSuccess(string jsonString)
  {
    base.OnRequestSuccess(jsonString);
    // Chains straight into HttpSendMsg, passing the new sms_token, the same device id and country
    // code "86".
    HttpSendMsg.SendData data = new HttpSendMsg.SendData();
    data.device_id = m_stSendData.device_id;
    data.sms_token = m_stReceiveData.data.sms_token;
    data.mobile = mobilePhone;
    data.ncode = "86";
    HttpSendMsg.GetInstance().m_stSendData = data;
    HttpSendMsg.GetInstance().SendRequest(false);
  }

  public override void OnRequestFailed(int status)
  {
    base.OnRequestFailed(status);
    // The reply's msg is shown on ViewUIInteract, not on the view that sent the request.
    ViewUIInteract._instance.SetStateShow(m_stReceiveData.msg, Color.red);
  }
  public override void OnNetError()
  {
      Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?", null, 3f);
  }

  public class Data
  {
    public string sms_token;
  }

  public class ReceiveData
  {
    public string code;
    public string msg;
    public Data data;
  }
}
