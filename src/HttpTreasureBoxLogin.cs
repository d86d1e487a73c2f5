/*
 * Logs the user into the treasure-box service with a signed GET and, on success, asks the
 * treasure-box manager to open a box. The caller runs AssignSendData to copy the token, device id
 * and app info into m_stSendData, then sends. Encode stamps the current time and loads
 * m_sendHashData for HttpSignedSendBase to sign. A reply status of 1 is success, and status -2025
 * starts a re-login flow through the login dialog and NotificationCenter observers.
 */
using System;
using System.Net;
using LitJson;
using UnityEngine;
using RallaLia;
using RallaLia.Data;


public class HttpTreasureBoxLogin : HttpSignedSendBase
{
    public class SendData
    {
        public string accessToken;
        public string deviceID;
        public int timeStamp;
        public string systemname;
        public string systemver;
        public string appname;
        public string appver;
        public string appvercode;
    }

    public class MemberData
    {
        public string uid;
        public string whaleyuid;
        public string mobile;
        public string email;
        public string nickname;
        public string username;
        public string text;
        public string gender;
        public string avatar;
        public string level;
        public string exp;
        public string regtime;
        public string regip;
        public string lasttime;
        public string lastip;
        public string credits1;
        public string credits2;

    }

    public class ReceiveData
    {
        public int status;
        public MemberData memberdata;

    }

    public ReceiveData m_stReceiveData;
    public SendData m_stSendData = new SendData();

    private static HttpTreasureBoxLogin instance = null;

    /// <summary>
    /// Set to true only in OnRequestSuccess, after Access_BoxLotteryOpen has been called; no shown
    /// code sets it back.
    /// </summary>
    public bool LoginDone { get; private set; }

    private HttpTreasureBoxLogin() 

    {
        // HttpTreasureBoxOpen copies this container in its constructor, calling GetInstance here
        // first, so the login object always exists by then.
        cookieContainer = new CookieContainer();
        Method = "GET";
        url = HttpUrlDef.Instance.TreasureBoxLogin;

        strEncryptKey = "TREASURE_BOX_SIGN_KEY_PLACEHOLDER";
        Debug.Log(" HttpTreasureBoxLogin() ==》 <====access_token ===>  " );

        LoginDone = false;
    }

    public static HttpTreasureBoxLogin GetInstance()
    {
        if (instance == null) instance = new HttpTreasureBoxLogin();

        return instance;
    }

    public override void Encode()
    {
        // A fresh timestamp is taken on every Encode, so sending the same data again still gives a
        // new sign.
        m_stSendData.timeStamp = TimeStamp();
        m_sendHashData["accesstoken"] = m_stSendData.accessToken;
        m_sendHashData["device_id"] = m_stSendData.deviceID;
        // Stored as an int; the signed string and the URL both use its decimal text.
        m_sendHashData["timestamp"] = m_stSendData.timeStamp;
        m_sendHashData["systemname"] = m_stSendData.systemname;
        m_sendHashData["systemver"] = m_stSendData.systemver;
        m_sendHashData["appname"] = m_stSendData.appname;
        m_sendHashData["appver"] = m_stSendData.appver;
        m_sendHashData["appvercode"] = m_stSendData.appvercode; 

        base.Encode();
    }

    public override void Decode(string responseText)
    {
        base.Decode(responseText);
        Debug.Log("response is " +responseText);
        m_stReceiveData = JsonMapper.ToObject<ReceiveData>(responseText);
    }

    protected override bool StatusValid()
    {
        // status is an int in the JSON, so no parsing is needed; only 1 counts as success.
        Status = m_stReceiveData.status;

        return Status == 1;
    }

    public override void OnRequestSuccess(string jsonString)
    {
        base.OnRequestSuccess(jsonString);
        
        Debug.Log("服务器登入成功");
        TreatureBoxManager.Getinstance().Access_BoxLotteryOpen();
        this.LoginDone = true;
        //与服务器通讯成功，发送请求宝箱打开
    }

    public override void OnRequestFailed(int status)
    {
        base.OnRequestFailed(status);
        // A status of -2025 is handled as an expired token.
        int tokenInvalidCode = -2025;
        if (status == tokenInvalidCode)
        {
            Debug.Log("token 失效，询问用户是否重新登入获取新的token");
            // If an observer is already registered for the dialog event, RemoveObsever is called
            // with a null handler before OnLoginDialogEvent is added.
            if (NotificationCenter.GetInstance().hasEvent(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT))
            {
                NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT, null);
            }
            NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLUGIN_DATA_USERINFO_CHANGED,
                     BoxActivity.Getinstance().LoginSuccessResult);
            NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT, OnLoginDialogEvent);
            Debug.Log("==== > OnRequestFailed == > NotificationDefine.PLUGIN_LOGIN_DIALOG");
            // The reticle is opened before the dialog is posted; OnLoginDialogEvent closes it
            // again for a dialog result of "2".
            MovieMgr.Instance.CurrentUserData.recticle.OpenRecticle();
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PLUGIN_LOGIN_DIALOG, "宝箱");
        }
        else if (status== -1003)
        {
            Debug.Log("签名失败");
        }
        else if (status == -2026)
        {
            Debug.Log("Nimbus通行证用户信息获取错误");
        }
    }
    private void OnLoginDialogEvent(object x)
    {
        // x must be a string[] with at least two items, because index 1 selects the branch.
        string[] strArray = (string[])x;
        // For "2", the reticle closes and this observer stays registered. Any other value
        // unregisters it and forwards the same array to CHECK_USER_RETURN_LOGIN.
        if (strArray[1].Equals("2"))
        {
            MovieMgr.Instance.CurrentUserData.recticle.CloseRecticle();
        }
        
        else
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT, OnLoginDialogEvent);
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.CHECK_USER_RETURN_LOGIN, x);
        }
    }

    public override void OnNetError()
    {
        Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?");
        // Besides the warning, TREASURE_BOX_ON_NET_ERROR is posted with null, as
        // HttpTreasureBoxOpen and HttpTreasureBoxTime also do.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.TREASURE_BOX_ON_NET_ERROR, null);
    }

    /// <summary>
    /// Must run before sending, because Encode reads these fields. The token and device id come
    /// from PluginDataManager's current userInfo.
    /// </summary>
    public void AssignSendData()
    {

        Debug.Log("宝箱登入发送数据赋值");
        m_stSendData.accessToken = PluginDataManager.GetInstance().userInfo.access_token;
        m_stSendData.deviceID= PluginDataManager.GetInstance().userInfo.device_id;
        m_stSendData.systemname = VRApplication.SystemName.ToString();
        m_stSendData.systemver = VRApplication.SystemVer.ToString();
        m_stSendData.appname =VRApplication.AppName.ToString();
        m_stSendData.appver = VRApplication.AppVer.ToString();
        m_stSendData.appvercode = VRApplication.VersionCode.ToString();
    }
    
}
