/*
 * Base class for signed GET requests. Subclasses fill m_sendHashData, and Encode turns it into the
 * full request URL, signed with strEncryptKey and stored in SendUrl. It does not call
 * HttpBase.Encode, so the query string built here is the whole request.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using RallaLia.Http;


public class HttpSignedSendBase : HttpBase
{
    /// <summary>
    /// Whole seconds since the Unix epoch in UTC, truncated to int.
    /// </summary>
    protected int TimeStamp()
    {
        return (int) (DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc))).TotalSeconds;
    }
    public override void Encode()
    {
        //URL排序
        ArrayList akeys = new ArrayList(m_sendHashData.Keys);
        // Keys are sorted with the default comparer, so both strings list the parameters in the
        // same fixed order whatever the Hashtable order is.
        akeys.Sort();

        //拼接URL ,秘钥在最后一位
        StringBuilder stringBuilder = new StringBuilder();
        StringBuilder signUrl = new StringBuilder();

        for (int i = 0; i < akeys.Count; i++)
        {
            if (i > 0)
            {
                stringBuilder.Append("&");
                signUrl.Append("&");
            }
            stringBuilder.Append(akeys[i].ToString());
            signUrl.Append(akeys[i].ToString());
            stringBuilder.Append('=');
            signUrl.Append('=');
            stringBuilder.Append(m_sendHashData[akeys[i]]);
            // Only the sent values are URL-escaped; the signed string keeps them raw. For example,
            // the value a&b is signed as a&b and sent as a%26b.
            signUrl.Append(WWW.EscapeURL( m_sendHashData[akeys[i]].ToString()));

        }
        var dataString = stringBuilder + strEncryptKey;

        var md5Bytes = md5.ComputeHash(Encoding.UTF8.GetBytes(dataString));
        StringBuilder md5StrBuilder = new StringBuilder();
        for (int i = 0; i < md5Bytes.Length; i++) md5StrBuilder.Append(md5Bytes[i].ToString("x2"));
        var sign = md5StrBuilder.ToString();

        // With keys b=2 and a=1, the signed text is "a=1&b=2" followed by the key, and the sent
        // URL is url?a=1&b=2&sign= plus 32 hex characters. With no keys, the URL becomes
        // url?&sign=...
        var sendURL = string.Format("{0}?{1}&sign={2}", url, signUrl, sign);
        SendUrl = sendURL;
    }
}
