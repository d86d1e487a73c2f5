/*
 * Starts and stops listening by calling StartLinsten and StopLinsten on the static currentInstance
 * of an Android activity class, and ListenMessage logs each incoming message and passes it to
 * every RespondMsg registered through AddRespondCall.
 */
using UnityEngine;
using UnityEngine.UI;

public class XunFeiRespond : MonoBehaviour
{
    public delegate void RespondMsg(string msg);

    private AndroidJavaObject _java;
    RespondMsg m_RespondCall = null;
    AndroidJavaObject Java
    {
        get
        {
            // The Java instance is fetched once and cached; if it is null at that moment, the next
            // access fetches again.
            if (_java == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.dorvera.vrone.RenderActivity");
                _java = jc.GetStatic<AndroidJavaObject>("currentInstance");
            }
            return _java;
        }
    }/// <summary>
    /// 添加弹窗消息的注册
    /// </summary>
    /// <param name="_call"></param>
    public void AddRespondCall(RespondMsg _call)
    {
        // Multicast add: registering the same delegate twice makes it run twice, and nothing here
        // removes one.
        m_RespondCall += _call;
    }
    #region Public Functions
    /// <summary>
    /// 开始监听
    /// </summary>
    public void StartListening()
    {
        Java.Call("StartLinsten");
    }

    /// <summary>
    /// 停止监听
    /// </summary>
    public void StopListening()
    {
        Java.Call("StopLinsten");
    }
    #endregion
    void ListenMessage(string message)
    {
        Debug.LogFormat("听写结果:{0}", message);
        if (m_RespondCall == null)
        {
            return;
        }
        // Calling each delegate in turn matches invoking the multicast directly; an exception in
        // one still stops the rest.
        foreach (var item in m_RespondCall.GetInvocationList())
        {
            if (item != null)
            {
                RespondMsg imsg = (RespondMsg)item;
                imsg(message);
            }
        }

    }
}
