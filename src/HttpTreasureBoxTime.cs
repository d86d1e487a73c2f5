/*
 * Asks the treasure-box service for the countdown before a box for the current video becomes
 * available, and starts the box timer with it. AssignSendData fills m_stSendData from the current
 * video id and app info. Encode writes the same eight keys as HttpTreasureBoxOpen with a fresh
 * timestamp, and HttpSignedSendBase signs them. A reply status of 1 posts the countdown string to
 * TREASURE_BOX_START.
 */
using LitJson;
using UnityEngine;
using RallaLia;

public class HttpTreasureBoxTime : HttpSignedSendBase
{
    public class SendData
    {
        public string sortid;
        public string timeStamp;
        public string systemname;
        public string systemver;
        public string appname;
        public string appver;
        public string appvercode;
        public string action = "baoxiang";
    }

    public class ReceiveData
    {
        public int status;
        public string countdown;
        public string timestamp;
    }

    public ReceiveData m_stReceiveData;
    public SendData m_stSendData = new SendData();

    private static HttpTreasureBoxTime instance = null;

    /// <summary>
    /// Unlike HttpTreasureBoxOpen, no CookieContainer is assigned here.
    /// </summary>
    private HttpTreasureBoxTime()
    {

        Method = "GET";
        url = HttpUrlDef.Instance.TreasureBoxTime;

        strEncryptKey = "TREASURE_BOX_SIGN_KEY_PLACEHOLDER";
    }

    public static HttpTreasureBoxTime GetInstance()
    {
        if (instance == null) instance = new HttpTreasureBoxTime();

        return instance;
    }

    public override void Encode()
    {
        m_sendHashData["action"] = m_stSendData.action;
        m_sendHashData["sortid"] = m_stSendData.sortid;
        // The timestamp goes straight into m_sendHashData; Encode does not write
        // m_stSendData.timeStamp.
        m_sendHashData["timestamp"] = TimeStamp().ToString();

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
        Debug.Log("时间返回字段" + responseText);
        m_stReceiveData = JsonMapper.ToObject<ReceiveData>(responseText);

    }

    protected override bool StatusValid()
    {
        Status = m_stReceiveData.status;

        // Only a reply status of 1 counts as success.
        return Status == 1;
    }

    public override void OnRequestSuccess(string jsonString)
    {
        base.OnRequestSuccess(jsonString);
        Debug.Log( "间隔时间m_stReceiveData===》" + m_stReceiveData.countdown);
        // countdown is passed on as the raw string; no conversion to a number happens here.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.TREASURE_BOX_START, m_stReceiveData.countdown);
    }


    public override void OnRequestFailed(int status)
    {
        // Failures are left to the base class; no notification is posted here.
        base.OnRequestFailed(status);
    }

    public override void OnNetError()
    {
        Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?");
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.TREASURE_BOX_ON_NET_ERROR, null);
    }

    /// <summary>
    /// Must be called before sending, because Encode reads these fields; it takes the current video
    /// Id from MovieMgr.
    /// </summary>
    public void AssignSendData()
    {
        Debug.Log("宝箱时间发送数据赋值");
        m_stSendData.action = "baoxiang";
        m_stSendData.sortid = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id;
        m_stSendData.systemname = VRApplication.SystemName.ToString();
        m_stSendData.systemver = VRApplication.SystemVer.ToString();
        m_stSendData.appname = VRApplication.AppName.ToString();
        m_stSendData.appver = VRApplication.AppVer.ToString();
        m_stSendData.appvercode = VRApplication.VersionCode.ToString();
    }
}
