/*
 * Logs in with a user name and password through a singleton request that is created on first use.
 * Encode signs username, password, device_id and from in that order with the key, Decode fills
 * m_stReceiveData, and StatusValid accepts only code 0. On success the reply builds a UserInfo for
 * PluginDataManager, both tokens are saved under "LoginToken", and LOGIN_RESULT is posted with
 * state 1 and UserLoginMark. On failure LOGIN_RESULT carries the reply code and message instead.
 */
using UnityEngine;
using System;
using System.Text;
using RallaLia.Data;
using RallaLia.Http;
using LitJson;

/**
* 用户名和密码登录请求服务端数据包
*/
public class HttpUserLogin : HttpBase
{
  private static HttpUserLogin instance = null;
  public ReceiveData m_stReceiveData;
  public SendData m_stSendData = new SendData();
  /// <summary>
  /// Sent as msg on success so LOGIN_RESULT listeners can tell this login from the SMS login, which
  /// sends "msgLogin".
  /// </summary>
  public string UserLoginMark = "UserLogin";
  private HttpUserLogin()
  {
    Method = "POST";
    url = "https://account.vrservice.example//unify/login/direct.do";
    strEncryptKey = "YOUR_SIGN_KEY";//加密key
    
  }
  public static HttpUserLogin GetInstance()
  {
    if (instance == null)
    {
      instance = new HttpUserLogin();
    }
    return instance;
  }

  public class SendData
  {
    public string username;
    public string password;
    public string device_id;
    public string from;
    public string sign;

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
    //username+password+device_id+from+key(md5不能为null，但包含null)
    /*
     username：用户注册手机or注册昵称
     password：md5(密码) 32位md5 注意：密码为6-20位，由数字和字母组成
     devicid：客户端uuid
     from:发起请求app名，从表10.2获取。
     sign=md5(username+password+device_id+from+key)
    */

    m_sendHashData["username"] = m_stSendData.username;
    // Values are appended in the order of the sign formula above; a null field adds nothing to the
    // string but is still put into the table.
    strTemp.Append(m_stSendData.username);//用户输入的手机号or昵称

    //用户登录时输入的密码或者验证码
    m_sendHashData["password"] = m_stSendData.password;
    strTemp.Append(m_stSendData.password);

    m_sendHashData["device_id"] = m_stSendData.device_id;
    strTemp.Append(m_stSendData.device_id);//客户端UUID

    m_sendHashData["from"] = m_stSendData.from;
    strTemp.Append(m_stSendData.from);

    strTemp.Append(strEncryptKey);

    // The UTF-8 bytes of the whole string are hashed, and each of the 16 bytes becomes two
    // lowercase hex digits, giving 32 characters.
    System.Byte[] bytes01 = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(strTemp.ToString()));


    StringBuilder sBuilder = new StringBuilder();
    for (int i = 0; i < bytes01.Length; i++)
    {
      sBuilder.Append(bytes01[i].ToString("x2"));
    }
    string strSign = sBuilder.ToString();
    Debug.Log("MD5之后的sign==》" + strSign);
    m_sendHashData["sign"] = strSign;

    // Runs after the sign is stored, so the table is complete.
    base.Encode();
  }

  /**
   * 请求完成之后，解析json
   */
  public override void Decode(string responseText)
  {
    base.Decode(responseText);
    Debug.Log("the response from the RallaLia server received");
    //解析json字符串，转换为json对象
    m_stReceiveData = JsonMapper.ToObject<ReceiveData>(responseText);

  }

  /**
   * 返回的数据进行操作
   */
  protected override bool StatusValid()
  {
    // Only code 0 counts as success; int.Parse throws on a null or non-numeric code.
    Status = int.Parse(m_stReceiveData.code);
    return Status == 0;
  }

  public override void OnRequestSuccess(string jsonString)
  {
    base.OnRequestSuccess(jsonString);
    Debug.Log("OnRequestSuccess");

    UserInfo userInfo = new UserInfo();
    // heliosid arrives as text; Convert.ToInt64 gives 0 for null and throws on non-digits.
    userInfo.mwid = Convert.ToInt64(m_stReceiveData.data.heliosid);
    userInfo.nickname = m_stReceiveData.data.username;
    userInfo.avater = m_stReceiveData.data.avatar;
    userInfo.access_token = m_stReceiveData.data.accesstoken;
    userInfo.mobile = m_stReceiveData.data.mobile;
    PluginDataManager.GetInstance().userInfo = userInfo;
    Debug.Log("username is " + m_stReceiveData.data.username + "avatar url is " + m_stReceiveData.data.avatar);
    
    
    // The tokens go to the same "LoginToken" store that the refresh request later overwrites.
    PlayerPref playPref = new PlayerPref("LoginToken");
    playPref.SetString("accesstoken", m_stReceiveData.data.accesstoken);
    playPref.SetString("refreshtoken", m_stReceiveData.data.refreshtoken);
    playPref.Save();

    LoginResultMsg msg = new LoginResultMsg();
    msg.state = 1;
    msg.msg = UserLoginMark;
    NotificationCenter.GetInstance().PostNotification(NotificationDefine.LOGIN_RESULT, msg);
  }

  public override void OnRequestFailed(int status)
  {
    base.OnRequestFailed(status);
    Debug.Log(" 登录失败  " + status);
    LoginResultMsg msg = new LoginResultMsg();
    // state comes from the reply code, not from status; Convert.ToInt16 gives 0 for null and
    // throws on values outside the Int16 range.
    msg.state = Convert.ToInt16(m_stReceiveData.code);
    String text = System.Text.RegularExpressions.Regex.Unescape(m_stReceiveData.msg);
    if (text == "sms code error")
        text = "验证码错误";
    msg.msg = text;
    NotificationCenter.GetInstance().PostNotification(NotificationDefine.LOGIN_RESULT, msg);
  }
  public override void OnNetError()
  {
      Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?", null, 3f);
  }

  /// <summary>
  /// Field names must match the JSON keys for LitJson to fill them.
  /// </summary>
  public class Data
  {
    public string accesstoken;
    public string avatar;
    public long expiretime;
    public string heliosid;
    public string mobile;
    public string nick_is_repetitive;
    public string refreshtoken;
    public string reg_type;
    public string username;

    public Data()
    {
    }
  }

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
