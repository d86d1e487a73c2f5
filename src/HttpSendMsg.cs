/*
 * Asks the server to send a verification SMS to a phone number, using a singleton that is created
 * on first use. Like the other requests, it signs device_id, sms_token, mobile and ncode with MD5.
 * Decode fills m_stReceiveData, StatusValid accepts only code 0, and the result handlers update
 * the view through ViewUIInteract._instance. On success a notice is shown and the view's countdown
 * starts; on failure a red message is shown.
 */
using UnityEngine;
using System;
using System.Text;
using RallaLia.Data;
using RallaLia.Http;
using LitJson;

/**
* 发送验证码请求数据包
*/
public class HttpSendMsg : HttpBase
{
  private static HttpSendMsg instance = null;
  public ReceiveData m_stReceiveData;
  public SendData m_stSendData = new SendData();
  private HttpSendMsg()
  {
    Method = "POST";
    url = HttpUrlDef.Instance.SendMsgToPhone;
    strEncryptKey = "YOUR_SIGN_KEY";//加密key
    
  }
  public static HttpSendMsg GetInstance()
  {
    if (instance == null)
    {
      instance = new HttpSendMsg();
    }
    return instance;
  }

  public class SendData
  {
    public string device_id;
    public string sms_token;
    public string mobile;
    public string ncode;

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
    /* send-msg.do 参数
    device_id
    sms_token
    mobile
    ncode
    */

    m_sendHashData["device_id"] = m_stSendData.device_id;
    // The field order here sets the sign string: device_id, sms_token, mobile, ncode, then the
    // key.
    strTemp.Append(m_stSendData.device_id);//客户端uuid

    m_sendHashData["sms_token"] = m_stSendData.sms_token;
    strTemp.Append(m_stSendData.sms_token);

    m_sendHashData["mobile"] = m_stSendData.mobile;
    strTemp.Append(m_stSendData.mobile);//用户输入的手机号

    m_sendHashData["ncode"] = m_stSendData.ncode;
    strTemp.Append(m_stSendData.ncode);

    strTemp.Append(strEncryptKey);

    // The 16 hash bytes become 32 lowercase hex characters.
    System.Byte[] bytes01 = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(strTemp.ToString()));
    StringBuilder sBuilder = new StringBuilder();
    for (int i = 0; i < bytes01.Length; i++)
    {
      sBuilder.Append(bytes01[i].ToString("x2"));
    }
    string strSign = sBuilder.ToString();
    m_sendHashData["sign"] = strSign;

    base.Encode();
  }

  /**
   * 请求完成之后，解析json
   */
  public override void Decode(string responseText)
  {
    base.Decode(responseText);

    Debug.Log("the HttpSendMsg response form server: " + responseText);
    //解析json字符串，转换为json对象
    m_stReceiveData = JsonMapper.ToObject<ReceiveData>(responseText);

  }

  /**
   * 返回的数据进行操作
   */
  protected override bool StatusValid()
  {
    // code must parse as an integer, and anything but 0 is treated as failure.
    Status = int.Parse(m_stReceiveData.code);
    return Status == 0;
  }

  public override void OnRequestSuccess(string jsonString)
  {
    base.OnRequestSuccess(jsonString);
    Debug.Log("SendMsgToPhone success." + jsonString);
    ViewUIInteract._instance.SetStateShow("验证码已发送，请查看手机短信", Color.white);
    // The resend countdown starts only after the server has accepted the request.
    ViewUIInteract._instance.SartCountDown();
  }

  public override void OnRequestFailed(int status)
  {
    base.OnRequestFailed(status);
    // Status 141 gets a fixed message; every other failure shows the server's msg as is, without
    // the unescaping the login requests apply.
    if (status == 141)
    {
      ViewUIInteract._instance.SetStateShow("发送短信过于频繁，请明天再试", Color.red);
    }
    else
    {
      ViewUIInteract._instance.SetStateShow(m_stReceiveData.msg, Color.red);
    } 
  }
  public override void OnNetError()
  {
      Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?", null, 3f);
  }

  /// <summary>
  /// This reply has no data object; only code and msg are read.
  /// </summary>
  public class ReceiveData
  {
    public string code;
    public string msg;

    public ReceiveData()
    {
    }
  }
}
