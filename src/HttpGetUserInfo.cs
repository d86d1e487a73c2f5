using UnityEngine;
using System;
using RallaLia.Data;
using RallaLia.Http;
using LitJson;

/**
* 用保存的accesstoken取用户信息（静默登录）
*/
public class HttpGetUserInfo : HttpBase
{
  private static HttpGetUserInfo instance = null;
  public HttpUserLogin.ReceiveData m_stReceiveData;
  public SendData m_stSendData = new SendData();
  /// <summary>
  /// Tells the GET_USERINFO_RESULT listeners which caller asked ("getUserInfo", "SetPara").
  /// </summary>
  public string mark;
  /// <summary>
  /// url is set in Encode rather than here, so every request reads the current HttpUrlDef value.
  /// </summary>
  private HttpGetUserInfo()
  {
    Method = "POST";
  }
  public static HttpGetUserInfo GetInstance()
  {
    if (instance == null)
    {
      instance = new HttpGetUserInfo();
    }
    return instance;
  }

  public class SendData
  {
    public string accesstoken;
    public string device_id;
  }

  public override void Encode()
  {
    url = HttpUrlDef.Instance.GetUserInfo;
    m_sendHashData["accesstoken"] = m_stSendData.accesstoken;
    m_sendHashData["device_id"] = m_stSendData.device_id;
    base.Encode();
  }

  public override void Decode(string responseText)
  {
    base.Decode(responseText);
    // The reply has the same shape as the login reply.
    m_stReceiveData = JsonMapper.ToObject<HttpUserLogin.ReceiveData>(responseText);
  }

  protected override bool StatusValid()
  {
    Status = int.Parse(m_stReceiveData.code);
    return Status == 0;
  }

  /**
   * 用户信息存入PluginDataManager，并通知GET_USERINFO_RESULT（state 1）
   */
  public override void OnRequestSuccess(string jsonString)
  {
    base.OnRequestSuccess(jsonString);
    UserInfo userInfo = new UserInfo();
    // heliosid is converted to a long, so a non-numeric value throws before anything is stored.
    userInfo.mwid = Convert.ToInt64(m_stReceiveData.data.heliosid);
    userInfo.nickname = m_stReceiveData.data.username;
    userInfo.avater = m_stReceiveData.data.avatar;
    userInfo.access_token = m_stReceiveData.data.accesstoken;
    userInfo.mobile = m_stReceiveData.data.mobile;
    // device_id comes from the request, not the reply.
    userInfo.device_id = m_stSendData.device_id;
    PluginDataManager.GetInstance().userInfo = userInfo;
    Debug.Log("[" + mark + "] user info of " + userInfo.nickname);

    LoginResultMsg msg = new LoginResultMsg();
    // State is 1 on success and the failing status on failure. Both notifications carry mark in
    // msg so listeners can tell callers apart.
    msg.state = 1;
    msg.msg = mark;
    NotificationCenter.GetInstance().PostNotification(NotificationDefine.GET_USERINFO_RESULT, msg);
  }

  public override void OnRequestFailed(int status)
  {
    base.OnRequestFailed(status);
    Debug.Log("[" + mark + "] get user info failed " + status);
    LoginResultMsg msg = new LoginResultMsg();
    msg.state = status;
    msg.msg = mark;
    NotificationCenter.GetInstance().PostNotification(NotificationDefine.GET_USERINFO_RESULT, msg);
  }
}
