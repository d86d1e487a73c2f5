/*
 * Exchanges the stored access and refresh tokens for a new pair through a signed POST, using a
 * singleton that is created on first use. Encode signs device_id, accesstoken and refreshtoken in
 * that order, followed by the key. Decode fills m_stReceiveData, and the status check and the
 * result handlers read it afterwards. On success both tokens in the "LoginToken" preferences are
 * overwritten and REFRESHTOKEN_RESULT is posted with 1; on failure it is posted with 0.
 */
using UnityEngine;
using System;
using System.Text;
using RallaLia.Data;
using RallaLia.Http;
using LitJson;
/**
* accessToken和refreshToken刷新请求服务端数据包
*/
public class HttpRefreshToken : HttpBase
{
  /// <summary>
  /// Single shared instance, so its send data persists between refreshes unless overwritten.
  /// </summary>
  private static HttpRefreshToken instance = null;
  public ReceiveData m_stReceiveData;
  public SendData m_stSendData = new SendData();
  private HttpRefreshToken()
  {
    Method = "POST";
    url = "https://account.vrservice.example//unify/login/refresh-token.do";
    strEncryptKey = "YOUR_SIGN_KEY";//加密key
    
  }
  public static HttpRefreshToken GetInstance()
  {
    if (instance == null)
    {
      instance = new HttpRefreshToken();
    }
    return instance;
  }

  public class SendData
  {
    public string accesstoken;
    public string refreshtoken;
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
    /* refresh-token.do 参数
    device_id
    accesstoken
    refreshtoken
    */

    m_sendHashData["device_id"] = m_stSendData.device_id;
    // The sign string order is device_id, accesstoken, refreshtoken, then the key; changing the
    // Append order changes the sign.
    strTemp.Append(m_stSendData.device_id);//用户手机UUID

    m_sendHashData["accesstoken"] = m_stSendData.accesstoken;
    strTemp.Append(m_stSendData.accesstoken);//用户访问进口交互服务器的access_token

    m_sendHashData["refreshtoken"] = m_stSendData.refreshtoken;
    strTemp.Append(m_stSendData.refreshtoken);//用于访问进口交互服务器刷新accesstoken

    strTemp.Append(strEncryptKey);
    // Same encoding as the login requests: the 16 hash bytes become 32 lowercase hex characters.
    System.Byte[] bytes01 = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(strTemp.ToString()));
    StringBuilder sBuilder = new StringBuilder();
    for (int i = 0; i < bytes01.Length; i++)
    {
      sBuilder.Append(bytes01[i].ToString("x2"));
    }
    string strSign = sBuilder.ToString();
    Debug.Log("MD5之后的sign==》" + strSign);
    m_sendHashData["sign"] = strSign;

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
    m_stReceiveData =  JsonMapper.ToObject<ReceiveData>(responseText);

  }

  /**
   * 返回的数据进行操作
   */
  protected override bool StatusValid()
  {
    // Only code 0 is success; int.Parse throws on a missing or non-numeric code.
    Status = int.Parse(m_stReceiveData.code);
    return Status == 0;
  }

  public override void OnRequestSuccess(string jsonString)
  {
    base.OnRequestSuccess(jsonString);
    Debug.Log("RefreshTokenRequestSuccess");
    // Both tokens are replaced together so the stored pair stays matched, and Save persists them.
    PlayerPref playPref = new PlayerPref("LoginToken");
    playPref.SetString("accesstoken", m_stReceiveData.data.accesstoken);
    playPref.SetString("refreshtoken", m_stReceiveData.data.refreshtoken);
    playPref.Save();
    // Listeners receive a plain 1 here and a 0 from OnRequestFailed, not a LoginResultMsg.
    NotificationCenter.GetInstance().PostNotification(NotificationDefine.REFRESHTOKEN_RESULT, 1);
  }

  public override void OnRequestFailed(int status)
  {
    base.OnRequestFailed(status);
    Debug.LogError("the refreshtoken failed:" + status);
    NotificationCenter.GetInstance().PostNotification(NotificationDefine.REFRESHTOKEN_RESULT, 0);
  }
  public override void OnNetError()
  {
      // Network errors post no REFRESHTOKEN_RESULT; they only show the warning.
      Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?", null, 3f);
  }

  public class Data
  {
    public string accesstoken;
    public string refreshtoken;
    public long expiretime;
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
