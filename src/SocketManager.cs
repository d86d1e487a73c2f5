/*
 * Keeps one socket.io connection. Named server events are routed to callbacks that other code
 * registers, and packets go out through Request. Each incoming payload is parsed into JsonData
 * before its callback runs, and an event with no callback registered is parsed and then dropped.
 * When the server sends its login event, the manager replies with the user id, room id and room
 * auth taken from the models.
 */
using System;
using LitJson;
using SocketIO;
using Mivetix.Seldador;
using SolteDor.Network;
using UnityEngine;


/// <summary>
/// When Instance adds this component, Unity adds SocketService too, so the GetComponent call in
/// Awake finds it.
/// </summary>
[RequireComponent(typeof(SocketService))]
public class SocketManager : MonoBehaviour
{
    private static SocketManager _instance;
    SocketService _service;

    private string ip;


    Action<bool,JsonData> _danmuCallback;
    Action<JsonData> _disNotice;

    /// <summary>
    /// Creates a GameObject on first access and keeps it across scene loads, so the connection
    /// outlives scene changes.
    /// </summary>
    public static SocketManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("socketManager");
                DontDestroyOnLoad(go);
                _instance =  go.AddComponent<SocketManager>();
            }

            return _instance;
        }
    }

    void Awake()
    {
        // Listeners are registered once here. Callbacks are read only when an event arrives, so
        // they can be set before or after connecting.
        _service = GetComponent<SocketService>();
        
        //登录
        _service.AddListener("login", OnLoginEvent);

        //弹幕
        _service.AddListener("danmaku", OnDanmuReceive);
        //管理员弹幕
        _service.AddListener("notice", OnAdminDanmuReceive);
        //入场红灯
        _service.AddListener("disnotice", OnDisNoticeReceive);
        //用户被被踢出房间
        _service.AddListener("userbanned", OnUserBannedReceive);
        
    }


    /// <summary>
    /// Only one callback is held; a later call replaces the earlier one.
    /// </summary>
    public void OnDisNotice(Action<JsonData> callback)
    {
        _disNotice = callback;
    }

    /// <summary>
    /// The danmaku and notice events both feed this one callback, with false for danmaku and true
    /// for notice. Any earlier callback is replaced.
    /// </summary>
    public void OnPush(string route, Action<bool,JsonData> callback)
    {
        _danmuCallback = callback;
    }

    public void RemoveDanmuListener()
    {
        _danmuCallback = null;
    }

    private Action<JsonData> _onUserBannedReceive;

    public void OnUserBannedListener(Action<JsonData> callback)
    {
        _onUserBannedReceive = callback;
    }

    private void OnUserBannedReceive(SocketIOEvent e)
    {
        JsonData data = JsonMapper.ToObject(e.data.ToString());
        if (_onUserBannedReceive != null)
        {
            _onUserBannedReceive(data);
        } 
    }

    private void OnDisNoticeReceive(SocketIOEvent e)
    {
        JsonData data = JsonMapper.ToObject(e.data.ToString());
        if (_disNotice != null)
        {
            _disNotice(data);
        } 
    }

    private void OnDanmuReceive(SocketIOEvent e)
    {
        JsonData data = JsonMapper.ToObject(e.data.ToString());
        if (_danmuCallback != null)
        {
            _danmuCallback(false, data);
        }
    }

    private void OnAdminDanmuReceive(SocketIOEvent e)
    {
        JsonData data = JsonMapper.ToObject(e.data.ToString());
        if (_danmuCallback != null)
        {
            _danmuCallback(true,data);
        }    }



    /// <summary>
    /// 进入房间
    /// </summary>
    /// <param name="e"></param>
    private void OnLoginEvent(SocketIOEvent e)
    {
        // Sent in reply to the server's login event, so UserModel and RoomModel must already hold
        // the current user and room by then.
        JSONObject m = JSONObject.Create();
        m.AddField("uid", UserModel.Instance.MineData.Uid);
        m.AddField("roomid", RoomModel.Instance.Current.RoomD.RoomId);
        m.AddField("auth", RoomModel.Instance.Current.RoomAuth);

        Request("login", m);
            
    }


    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="route"></param>
    /// <param name="data"></param>
    public void Request(string route, JSONObject data)
    {
        _service.EmitPacket(route, data);
    }
    

    /// <summary>
    /// 连接socketIO
    /// </summary>
    public void ConnectSocketIO(string url)
    {
        // Any open connection is closed and its URL cleared first; a null url leaves the manager
        // disconnected.
        DisconnectSocketIO(false);

        if (url != null)
        {
            ip = url;
            _service.Connect(url);
        }
    }

    /// <summary>
    /// 关闭IO socket
    /// </summary>
    public void DisconnectSocketIO(bool paused = false)
    {
        // Acts only when a URL is recorded. With paused true, the socket is closed but ip is kept,
        // so a later call still sees a connection recorded and closes again.
        if (ip != null)
        {
            _service.Close();
            if (!paused)
            {
                ip = null;
            }
        }
    }


    void Update()
    {

        
    }
    
}
