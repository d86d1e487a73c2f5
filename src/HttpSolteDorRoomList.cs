/*
 * Requests a page of the room list with a signed GET and hands the raw reply text to a callback
 * that the caller supplies. Send resets m_sendHashData to four paging fields plus five fixed
 * client fields, then calls SendRequest. HttpSignedSendBase.Encode signs those fields. Decode does
 * no parsing and does not call base.Decode.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using RallaLia.Data;

public class HttpSolteDorRoomList : HttpSignedSendBase
{
    private static HttpSolteDorRoomList instance = null;

    public Action<string> OnDataReceived;
    private readonly string systemname = "android";
    /// <summary>
    /// Read once, when the singleton is constructed.
    /// </summary>
    private readonly string systemver = SystemInfo.operatingSystem;
    private readonly string appname = "Launcher";
    private readonly string appver = "Alpha";
    private readonly string appvercode = "2.0.0";

    public override void Decode(string resultString)
    {
        // If no callback is set, the reply text is dropped.
        if (OnDataReceived != null)
        {
            OnDataReceived(resultString);
        }
    }

    private HttpSolteDorRoomList()
    {
        this.Method = "GET";
        this.url = string.Format("{0}/room/list", HttpUrlDef.Instance.SolteDorServerUrl);
        this.strEncryptKey = "LIVE_ROOM_SIGN_KEY_PLACEHOLDER";

    }

    public static HttpSolteDorRoomList GetInstance()
    {
        if (instance == null) instance = new HttpSolteDorRoomList();

        return instance;
    }

    public bool Send(int cateid, int limit,int offset,int orderby,bool showWaiting = false)
    {
        // Clear must come before Add, because Hashtable.Add throws on a key left over from an
        // earlier Send.
        m_sendHashData.Clear();
        m_sendHashData.Add("cateid", cateid);
        m_sendHashData.Add("limit", limit);
        m_sendHashData.Add("offset", offset);
        m_sendHashData.Add("orderby", orderby);

        m_sendHashData.Add("systemname", systemname);
        m_sendHashData.Add("systemver", systemver);
        m_sendHashData.Add("appname", appname);
        m_sendHashData.Add("appver", appver);
        m_sendHashData.Add("appvercode", appvercode);
        
        return SendRequest(showWaiting);
    }

    public override void OnRequestFailed(int status)
    {
        base.OnRequestFailed(status);
    }
}
