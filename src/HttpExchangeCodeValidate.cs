/*
 * Validates or redeems an exchange code with one signed POST and reports the outcome through
 * NotificationCenter. Callers fill m_stSendData and set bFirstValidate on the single instance from
 * GetInstance. Encode puts the three fields and an MD5 sign into m_sendHashData, Decode parses the
 * JSON reply, and StatusValid accepts code 200. OnRequestSuccess maps data.result onto the
 * ACTIVE_EXCHANGECODE_Result payload.
 */
using System;
using System.Text;
using LitJson;
using UnityEngine;

public class HttpExchangeCodeValidate : RallaLia.Http.HttpBase
{
    public class SendData
    {

        //商品编码
        public string merchandiseCode;

        //设备串号
        public string deviceNo;

        //兑换码
        public string redeemCode;

        //签名
        public string sign;
    }


    public class Data
    {

        //通讯结果返回值  0为无该商品信息，1为成功，2为验证太频繁
        public string result;
    }

    public class ReceiveData
    {
        public string code;
        public string msg;
        public Data data;
    }


    public ReceiveData m_stReceiveData;
    public SendData m_stSendData = new SendData();

    private static HttpExchangeCodeValidate instance = null;

    /// <summary>
    /// Picks the payload for a result of "1": true posts 1 (validation passed) and false posts 2
    /// (redemption done).
    /// </summary>
    public bool bFirstValidate;//第一次校验，留着给Http接收信息用

    private HttpExchangeCodeValidate()
    {
        Method = "POST";
        url = HttpUrlDef.Instance.ExchangeCodeValidate;

        strEncryptKey = "EXCHANGE_SIGN_KEY_PLACEHOLDER";
    }

    public static HttpExchangeCodeValidate GetInstance()
    {
        if (instance == null) instance = new HttpExchangeCodeValidate();

        return instance;
    }

    /// <summary>
    /// The sign is the lowercase hex MD5 of merchandiseCode, deviceNo, the upper-cased redeemCode
    /// and strEncryptKey, joined with no separators. The 16 hash bytes give 32 hex characters.
    /// redeemCode must not be null, because ToUpper is called on it.
    /// </summary>
    public override void Encode()
    {
        StringBuilder stringBuilder = new StringBuilder();

        m_sendHashData["merchandiseCode"] = m_stSendData.merchandiseCode;
        stringBuilder.Append(m_stSendData.merchandiseCode);
        m_sendHashData["deviceNo"] = m_stSendData.deviceNo;
        stringBuilder.Append(m_stSendData.deviceNo);
        // Upper-casing both the sent value and the signed text keeps them equal; for example,
        // "ab12" is sent and signed as "AB12".
        m_sendHashData["redeemCode"] = m_stSendData.redeemCode.ToUpper();
        stringBuilder.Append(m_stSendData.redeemCode.ToUpper());

        stringBuilder.Append(strEncryptKey);

        //计算MD5值
        byte[] bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(stringBuilder.ToString()));
        StringBuilder md5StrBuilder = new StringBuilder();
        for (int i = 0; i < bytes.Length; i++) md5StrBuilder.Append(bytes[i].ToString("x2"));
        string sign = md5StrBuilder.ToString();

        Debug.Log("MD5之后的sign==》" + sign);

        //确定sign
        m_sendHashData["sign"] = sign;

        base.Encode();
    }

    public override void Decode(string responseText)
    {
        base.Decode(responseText);
        m_stReceiveData = JsonMapper.ToObject<ReceiveData>(responseText);
    }

    protected override bool StatusValid()
    {
        // code arrives as a string, and a value that is not an integer makes int.Parse throw.
        Status = int.Parse(m_stReceiveData.code);
        return Status == 200;
    }


    public override void OnRequestSuccess(string jsonString)
    {
        base.OnRequestSuccess(jsonString);

        Debug.Log("jsonString==>" + jsonString);

        // Payload mapping: result "1" gives 1 or 2 depending on bFirstValidate, "0" gives 0 and
        // "2" gives 3. Any other result posts nothing.
        if (m_stReceiveData.data.result.Equals("1"))
        {
            Debug.Log("通讯成功==》");

            if (bFirstValidate)
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_EXCHANGECODE_Result,
                    1);//收到校验通过
            else
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_EXCHANGECODE_Result,
                    2);//收到兑换成功

        }
        else if (m_stReceiveData.data.result.Equals("0"))
        {
            Debug.Log("通讯失败==》");
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_EXCHANGECODE_Result, 0);//收到校验错误
        }
        else if (m_stReceiveData.data.result.Equals("2"))
        {
            Debug.Log("验证太频繁，锁屏");
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_EXCHANGECODE_Result, 3);//验证太频繁
        }
    }

    public override void OnRequestFailed(int status)
    {
        base.OnRequestFailed(status);

        Debug.Log(" 数据发送格式错误  " + status);

        // A failed request posts 0, the same payload as a result of "0", so listeners see both the
        // same way.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_EXCHANGECODE_Result, 0); //收到校验错误
    }


    public override void OnNetError()
    {
        // Only a warning dialog is shown here; no ACTIVE_EXCHANGECODE_Result is posted for a
        // network error.
        Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?");
    }

}
