/*
 * Polls the activity-consult endpoint through a lazily created singleton and turns the lottery and
 * danmu flags in the reply into treasure-box and danmu notifications. Encode appends the code
 * parameter to the URL, Decode parses the JSON into m_stReceiveData, StatusValid reads that parsed
 * code and accepts only 200, and OnRequestSuccess compares the flags with the last values seen.
 * StatusValid therefore depends on Decode having run first. The first successful reply posts both
 * states unconditionally; later replies post only a flag that changed.
 */
using System.Collections;
using UnityEngine;
using System.Text;
public class HttpActivityConsult : HttpSignedSendBase
{
    private static HttpActivityConsult instance = null;
    //发送
    public class SendData
    {
        public string code;
    }
    public  ReceiveData m_stReceiveData;
    /// <summary>
    /// code must be assigned before Encode; a null value fails at the ToString call while the URL
    /// is built.
    /// </summary>
    public  SendData m_stSendData=new SendData();

    /// <summary>
    /// Last lottery flag seen; the initial 1 is overwritten by the first reply, so it only matters
    /// once first_consult is false.
    /// </summary>
    public int local_lottery_num = 1;
    public int local_danmu_num = 1;
    /// <summary>
    /// True until the first successful reply, which posts both states regardless of the local
    /// values.
    /// </summary>
    public bool first_consult = true;

    public class ReceiveData
    {
        public string code;
        public string msg;
        public Data data;
    }
    public class Data
    {
        public int lottery;
        public int danmu;
    }
    /// <summary>
    /// Without a modifier the constructor is private, so instances come only from GetInstance; each
    /// gets its own cookie container.
    /// </summary>
    HttpActivityConsult()
    {
        Debug.Log("轮询进来");
        cookieContainer = new System.Net.CookieContainer();
        this.Method = "GET";
        this.url = HttpUrlDef.Instance.ActivityConsult;
    }
    public static HttpActivityConsult GetInstance()
    {
        if (instance == null)
        {
            instance = new HttpActivityConsult();
        }
        return instance;
    }

    public override void Encode()
    {
        //商品Id
        this.m_sendHashData["code"] = m_stSendData.code;
        ArrayList KeyArr = new ArrayList(this.m_sendHashData.Keys);
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < KeyArr.Count; i++)
        {
            builder.Append(KeyArr[i].ToString());
            builder.Append('=');
            builder.Append(this.m_sendHashData[KeyArr[i]].ToString());
        }
        // SendUrl is rebuilt from url on every Encode, so the query does not grow across polls;
        // with only the code key it is url followed by code=value.
        this.SendUrl = url + builder;
        Debug.Log("发送的url==》" + SendUrl);
        base.Encode();
    }
    public override void Decode(string responseText)
    {
        base.Decode(responseText);
        Debug.Log("巡回返回response is " + responseText);
        // StatusValid and OnRequestSuccess read m_stReceiveData and its data field without null
        // checks, so this parse must produce them.
        m_stReceiveData = LitJson.JsonMapper.ToObject<ReceiveData>(responseText);
    }
    protected override bool StatusValid()
    {
        // int.Parse throws if code is missing or not numeric.
        this.Status = int.Parse(m_stReceiveData.code);
        return this.Status == 200;
    }

    public override void OnRequestSuccess(string jsonString)
    {
        base.OnRequestSuccess(jsonString);
        Debug.Log("巡回成功返回jsonString==>" + jsonString);
        Debug.Log("local_lottery_num==>" + local_lottery_num);
        Debug.Log("first_consult=====>" + first_consult);
        if (true == first_consult)
        {
            local_lottery_num = m_stReceiveData.data.lottery;
            local_danmu_num = m_stReceiveData.data.danmu;
            Debug.Log("宝盒加载");
            // Only a value of 1 enables the box here; any other value, including 0, disables it.
            TreatureBoxManager.Getinstance().Enable_TreasureBox(m_stReceiveData.data.lottery == 1);
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.NOTICE_TREASUREBOX_OPEN, m_stReceiveData.data.lottery == 1);
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.NOTICE_DANMU_OPEN, m_stReceiveData.data.danmu == 1);
            first_consult = false;
        }
        else
        {
            // Only changes trigger notifications: with local 1, a reply of 0 posts a close, while
            // another reply of 1 posts nothing.
            if (this.local_lottery_num != m_stReceiveData.data.lottery)
            {
                this.local_lottery_num = m_stReceiveData.data.lottery;
                // In this branch any nonzero value counts as on, whereas the first reply treats
                // only 1 as on.
                if (m_stReceiveData.data.lottery == 0)
                {
                    Debug.Log("与本地结果不一样，轮询结果为0，关闭宝箱");
                    // Closing only posts the notification; TreatureBoxManager is called only when
                    // opening.
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.NOTICE_TREASUREBOX_OPEN, false);
                }
                else
                {
                    Debug.Log("与本地结果不一样轮询结果为1，开启宝箱");
                    TreatureBoxManager.Getinstance().Enable_TreasureBox(true);
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.NOTICE_TREASUREBOX_OPEN, true);
                }
            }
            if (this.local_danmu_num != m_stReceiveData.data.danmu)
            {
                this.local_danmu_num = m_stReceiveData.data.danmu;
                if (m_stReceiveData.data.danmu == 0)
                {
                    Debug.Log("与本地结果不一样轮询结果为0，关闭弹幕");
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.NOTICE_DANMU_OPEN, false);
                }
                else
                {
                    Debug.Log("与本地结果不一样轮询结果为1 ，开启弹幕");
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.NOTICE_DANMU_OPEN, true);
                }
            }
        }
    }
    public override void OnRequestFailed(int status)
    {
        base.OnRequestFailed(status);
        Debug.Log("巡回返回错误" + status);
    }
    public override void OnNetError()
    {
        // Shows a warning and, unlike OnRequestFailed, does not call the base handler.
        Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?", null, 3);

    }

    public void AssignSendData()
    {
        Debug.Log("轮询发送数据赋值");
    }
    
}
