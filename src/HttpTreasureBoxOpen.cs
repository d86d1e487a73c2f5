/*
 * Opens a treasure box for the current video with a signed GET and broadcasts the prize reply.
 * AssignSendData fills m_stSendData from the current video id and app info, and Encode adds a
 * fresh timestamp and the fixed action "baoxiang" to m_sendHashData. HttpSignedSendBase then signs
 * the parameters. A reply status of 1 posts TREASURE_BOX_RESULET_WINPRIVZE, and a failure posts
 * TREASURE_BOX_RESULET_LOSSPRIZE; both carry m_stReceiveData.
 */
using LitJson;
using UnityEngine;
using RallaLia;

public class HttpTreasureBoxOpen : HttpSignedSendBase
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

    public class PrizeData
    {
        public string actid;
        public string action;
        public string actiontxt;
        public string uid;
        public string whaleyuid;
        public string nickname;
        public string status;
        public string goodsid;
        public string goodstyle;
        public string name;
        public string sortid;
        public string picture;
        public string info;
        public string dateline;
    }
    
    public class ReceiveData
    {
        public int status;
        public PrizeData prizedata;
        public string msg;
        public string countdown;
        public string countdown_type;
    }

    public ReceiveData m_stReceiveData;
    public SendData m_stSendData = new SendData();

    private static HttpTreasureBoxOpen instance = null;

    private HttpTreasureBoxOpen()
    {
        // Shares the CookieContainer object held by the HttpTreasureBoxLogin singleton;
        // GetInstance creates that singleton if it does not exist yet.
        cookieContainer = HttpTreasureBoxLogin.GetInstance().cookieContainer;
        Method = "GET";
        url = HttpUrlDef.Instance.TreasureBoxOpen;

        strEncryptKey = "TREASURE_BOX_SIGN_KEY_PLACEHOLDER";
    }

    public static HttpTreasureBoxOpen GetInstance()
    {
        if (instance == null) instance = new HttpTreasureBoxOpen();

        return instance;
    }

    public override void Encode()
    {
        // timeStamp is a string here, unlike the int in HttpTreasureBoxLogin, but the signed text
        // is the same digits.
        m_stSendData.timeStamp = TimeStamp().ToString();
        m_sendHashData["action"] = m_stSendData.action;
        m_sendHashData["sortid"] = m_stSendData.sortid;
        m_sendHashData["timestamp"] = m_stSendData.timeStamp;

        m_sendHashData["systemname"] = m_stSendData.systemname;
        m_sendHashData["systemver"] = m_stSendData.systemver;
        m_sendHashData["appname"] = m_stSendData.appname;
        m_sendHashData["appver"] = m_stSendData.appver;
        m_sendHashData["appvercode"] = m_stSendData.appvercode;

        // Eight keys reach the signer. Sorted, they run action, appname, appver, appvercode,
        // sortid, systemname, systemver, timestamp, so the signed text starts with
        // action=baoxiang&appname= and ends with the timestamp followed by the key.
        base.Encode();
    }

    public override void Decode(string responseText)
    {
        base.Decode(responseText);
        m_stReceiveData = JsonMapper.ToObject<ReceiveData>(responseText);
    }

    protected override bool StatusValid()
    { 
        // Only 1 is success; status is an int field, so no parsing is needed.
        Status = m_stReceiveData.status;

        return Status == 1;
    }
    
    public override void OnRequestSuccess(string jsonString)
    {
        base.OnRequestSuccess(jsonString);

        Debug.Log( "宝箱开启  中奖   发送宝箱开启结果" );
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.TREASURE_BOX_RESULET_WINPRIVZE,
            m_stReceiveData);
    }

    public override void OnRequestFailed(int status)
    {
        base.OnRequestFailed(status);
        Debug.Log( "宝箱开启  不中蒋  发送宝箱开启结果" );
        // The payload is the m_stReceiveData field as it stands when the failure is reported.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.TREASURE_BOX_RESULET_LOSSPRIZE,
            m_stReceiveData);
    }

    public override void OnNetError()
    {
        Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?");
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.TREASURE_BOX_ON_NET_ERROR, null);
    }

    public void AssignSendData()
    {

        Debug.Log("宝箱打开数据赋值");
        // action is set here as well as by the field initializer.
        m_stSendData.action = "baoxiang";
        // sortid is the Id of MovieMgr's current video detail, so a current video must be set
        // before this call.
        m_stSendData.sortid = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id;
        m_stSendData.systemname = VRApplication.SystemName.ToString();
        m_stSendData.systemver = VRApplication.SystemVer.ToString();
        m_stSendData.appname = VRApplication.AppName.ToString();
        m_stSendData.appver = VRApplication.AppVer.ToString();
        m_stSendData.appvercode = VRApplication.VersionCode.ToString();
    }
}
