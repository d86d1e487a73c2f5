/*
 * Performs the SMS-code login request through a singleton that is created on first use. It signs
 * the form fields and turns the JSON reply into a shared user record. Callers fill m_stSendData;
 * Encode then copies each field into m_sendHashData and appends it to a string that ends with the
 * key, and the MD5 hash of that string becomes the sign field. Decode fills m_stReceiveData, and
 * StatusValid, OnRequestSuccess and OnRequestFailed all read it, so they need Decode to have run
 * first. On success the user and both tokens are stored and LOGIN_RESULT is posted with state 1;
 * on failure LOGIN_RESULT carries the status and the server message.
 */
using UnityEngine;
using System;
using System.Text;
using RallaLia.Data;
using RallaLia.Http;
using LitJson;

/**
* 验证码登录请求服务端数据包
*/
public class HttpMsgLogin : HttpBase
{
  /// <summary>
  /// Created on the first GetInstance call and reused afterwards, so m_stSendData keeps the
  /// previous request's values until they are overwritten.
  /// </summary>
  private static HttpMsgLogin instance = null;
  public ReceiveData m_stReceiveData;
  public SendData m_stSendData = new SendData();
  private HttpMsgLogin()
  {
    Method = "POST";
    url = HttpUrlDef.Instance.MsgLogin;//验证码登录URL
    strEncryptKey = "YOUR_SIGN_KEY";//加密key
    
  }
  public static HttpMsgLogin GetInstance()
  {
    if (instance == null)
    {
      instance = new HttpMsgLogin();
    }
    return instance;
  }

  public class SendData
  {
    public string mobile;
    public string code;
    public string ncode;
    public string from;
    public string device_id;

    public SendData()
    {
    }
  }

  /**
   * 发送的数据的拼接方法
   */
  public override void Encode()
  {
    //生成sign字符串--注意：这里是字符串拼接
    StringBuilder strTemp = new StringBuilder();

    // Each value goes into the request table and, in the same order, into the sign string, so
    // reordering these steps changes the sign.
    m_sendHashData["mobile"] = m_stSendData.mobile;
    strTemp.Append(m_stSendData.mobile);//用户输入的手机号

    m_sendHashData["code"] = m_stSendData.code;
    strTemp.Append(m_stSendData.code);//验证码

    m_sendHashData["ncode"] = m_stSendData.ncode;
    strTemp.Append(m_stSendData.ncode);//数字型:来源于短信接口。

    m_sendHashData["from"] = m_stSendData.from;
    strTemp.Append(m_stSendData.from);//登录方式标识

    m_sendHashData["device_id"] = m_stSendData.device_id;
    strTemp.Append(m_stSendData.device_id);//客户端UUID

    m_sendHashData["device_id"] = m_stSendData.device_id;
    strTemp.Append(m_stSendData.device_id);


    strTemp.Append(strEncryptKey);

    // MD5 of the UTF-8 bytes gives 16 bytes, and each byte is written as two lowercase hex digits
    // (for example 10 becomes "0a"), so the sign is always 32 characters.
    System.Byte[] bytes01 = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(strTemp.ToString()));
    StringBuilder sBuilder = new StringBuilder();
    for (int i = 0; i < bytes01.Length; i++)
    {
      sBuilder.Append(bytes01[i].ToString("x2"));
    }
    string strSign = sBuilder.ToString();
    m_sendHashData["sign"] = strSign;

    // Called last so the table already holds every field and the sign.
    base.Encode();
  }

  /**
   * 请求完成之后，解析json
   */
  public override void Decode(string responseText)
  {
    base.Decode(responseText);

      Debug.Log("HttpMsgLogin response json received");
      //解析json字符串，转换为json对象
      m_stReceiveData = JsonMapper.ToObject<ReceiveData>(responseText);
    }

  /**
   * 返回的数据进行操作
   */
  protected override bool StatusValid()
  {
    // code must be an integer string, because int.Parse throws on null or on text; only 0 counts
    // as success.
    Status = int.Parse(m_stReceiveData.code);
    return Status == 0;
  }

  public override void OnRequestSuccess(string jsonString)
  {
    base.OnRequestSuccess(jsonString);
    Debug.Log("HttpMsgLogin OnRequestSuccess");

    UserInfo userInfo = new UserInfo();
    // Convert.ToInt64 turns a null heliosid into 0 and throws on non-numeric text.
    userInfo.mwid = Convert.ToInt64(m_stReceiveData.data.heliosid);
    userInfo.nickname = m_stReceiveData.data.username;
    userInfo.avater = m_stReceiveData.data.avatar;
    userInfo.access_token = m_stReceiveData.data.accesstoken;
    userInfo.mobile = m_stReceiveData.data.mobile;
    PluginDataManager.GetInstance().userInfo = userInfo;
    // Both tokens are written under "LoginToken", the same store the token refresh request
    // overwrites.
    PlayerPref playPref = new PlayerPref("LoginToken");
    playPref.SetString("accesstoken", m_stReceiveData.data.accesstoken);
    playPref.SetString("refreshtoken", m_stReceiveData.data.refreshtoken);
    playPref.Save();

    LoginResultMsg msg = new LoginResultMsg();
    //跳转到新的界面
    msg.state = 1;
    // "msgLogin" lets LOGIN_RESULT listeners tell the code login apart from the password login,
    // which sends "UserLogin".
    msg.msg = "msgLogin";
    NotificationCenter.GetInstance().PostNotification(NotificationDefine.LOGIN_RESULT, msg);
  }

  public override void OnRequestFailed(int status)
  {
    base.OnRequestFailed(status);
    Debug.Log("HttpMsgLogin fail  " + status);
    LoginResultMsg msg = new LoginResultMsg();
    msg.state = status;
    String text = System.Text.RegularExpressions.Regex.Unescape(m_stReceiveData.msg);
    if(text == "sms code error")
        text = "验证码错误";
    msg.msg = text;
    NotificationCenter.GetInstance().PostNotification(NotificationDefine.LOGIN_RESULT, msg);
  }
  public override void OnNetError()
  {
      // Network errors only show a warning; no LOGIN_RESULT is posted.
      Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?", null, 3f);
  }


  /// <summary>
  /// LitJson fills these fields by matching JSON key names, so renaming a field stops it from being
  /// filled.
  /// </summary>
  public class Data
  {
    public string username;
    public string heliosid;
    public string mobile;
    public string reg_type;
    public string nick_is_repetitive;
    public string accesstoken;
    public string refreshtoken;
    public long expiretime;
    public string avatar;

    public Data()
    {
    }
  }

  /// <summary>
  /// code arrives as text and is parsed later by StatusValid.
  /// </summary>
  public class ReceiveData
  {
    public string code;
    public string msg;
    public Data data;

    public ReceiveData()
    {
    }
  }
}
