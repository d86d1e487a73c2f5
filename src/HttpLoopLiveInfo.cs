/*
 * Fetches live-stream display info with a GET that carries a single code parameter, then
 * broadcasts it. Callers set m_stSendData.code on the instance from GetInstance, and Encode copies
 * it into m_sendHashData. Decode parses the JSON into m_stReceiveData, StatusValid accepts code
 * 200, and a success posts centerPic and radius.
 */
using LitJson;
using UnityEngine;

public class HttpLoopLiveInfo : RallaLia.Http.HttpBase
{

    public class SendData
    {
        public string code;
    }

    public class Data
    {
        public string centerPic;
        public string radius;
    }


    public class ReceiveData
    {
        public string code;
        public string msg;
        public Data data;

    }

    public ReceiveData m_stReceiveData;

    public SendData m_stSendData = new SendData();

    private static HttpLoopLiveInfo instance = null;

    private HttpLoopLiveInfo()
    {

        Method = "GET";
        url = HttpUrlDef.Instance.LoopLiveInfo;
    }

    public static HttpLoopLiveInfo GetInstance()
    {
        if (instance == null) instance = new HttpLoopLiveInfo();

        return instance;
    }



    public override void Encode()
    {
        m_sendHashData["code"] = m_stSendData.code;

        base.Encode();
    }

    public override void Decode(string responseText)
    {
        base.Decode(responseText);
        m_stReceiveData = JsonMapper.ToObject<ReceiveData>(responseText);
    }

    protected override bool StatusValid()
    {
        // A code that is not an integer makes int.Parse throw; only 200 counts as valid.
        Status = int.Parse(m_stReceiveData.code);
        return Status == 200;
    }

    public override void OnRequestSuccess(string jsonString)
    {
        base.OnRequestSuccess(jsonString);

        // Listeners of HTTP_UPDATE_LIVE_INFO receive an object[] of two strings in the order
        // centerPic, radius. radius stays a string and is not parsed here.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.HTTP_UPDATE_LIVE_INFO, new object[] { m_stReceiveData.data.centerPic, m_stReceiveData.data.radius});
    }

    public override void OnRequestFailed(int status)
    {
        base.OnRequestFailed(status);
        Debug.Log("LoopVideoInfo" + status);
    }


    public override void OnNetError()
    {
        Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?");
    }

}
