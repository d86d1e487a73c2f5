/*
 * Android side of the messages that Unity sends to the native host app. Each override of a base
 * Send method logs a line, then passes the matching event-name field from the base class and its
 * own arguments to SendToAPP. SendToAPP calls a Java method with that name on a Java singleton.
 * GetJavaObject looks up that singleton once and caches it. The base getInstace creates this class
 * when UNITY_ANDROID is defined, and the base constructor registers the incoming notification
 * handlers first.
 */
using UnityEngine;

/**
 * android application 消息传递，用于与native app通信
 */ 
public class AndroidMessageOperate :APPMessageOperate
{
    /// <summary>
    /// Cached Java-side object; it stays null until GetJavaObject first gets a non-null result from
    /// getInstance.
    /// </summary>
    AndroidJavaObject javaObj = null;

    public AndroidMessageOperate()
        : base()
    {
    }

    /// <summary>
    /// Looks up the Java class by name and calls its static getInstance. If that returns null,
    /// javaObj stays null and the next call tries again.
    /// </summary>
    public AndroidJavaObject GetJavaObject()
    {
        if (javaObj == null)
        {
            AndroidJavaClass activityClass = new AndroidJavaClass("com.rallalia.biz.unity.vrone.SplitPlayerTool");
            Debug.Log("activityClass");
            if (activityClass != null)
            {
                Debug.Log("activityClass1");
                javaObj = activityClass.CallStatic<AndroidJavaObject>("getInstance");
            }
        }
        return javaObj;
    }

    /// <summary>
    /// Calls a Java instance method whose name is the event string. For example,
    /// SendOnPrepared(120000, 0) becomes a call to "onPrepared" with two long arguments. It needs
    /// GetJavaObject to return non-null.
    /// </summary>
    public void SendToAPP(string name, params object[] args) 
    {
        GetJavaObject().Call(name, args);
    }
    
    public override void SendPauseEvent()
    {
        Debug.Log("unityApp = SendPauseEvent");
        SendToAPP(EVENT_PASUE);
    }

    public override void SendPlayEvent()
    {
        Debug.Log("unityApp = SendPlayEvent");
        SendToAPP(EVENT_PLAY);
    }

    public override void SendBufferProgressEvent(long progress)
    {
        Debug.Log("unityApp = SendBufferProgressEvent");
        SendToAPP(EVENT_BUFFERPROGRESS, progress);
    }

    public override void SendOnBufferingEvent(string speed)
    {
        Debug.Log("unityApp = SendOnBufferingEvent");
        SendToAPP(EVENT_ONBUFFERING, speed);
    }

    public override void SendOnBufferOffEvent()
    {
        Debug.Log("unityApp = SendOnBufferOffEvent");
        SendToAPP(EVENT_ONBUFFEROFF);
    }

    public override void SendChangeQuality(string definition)
    {
        Debug.Log("unityApp = SendChangeQuality");
        SendToAPP(EVENT_ONDEFINITIONCHANGE, definition);
    }

    public override void SendOnCompleted()
    {
        Debug.Log("unityApp = SendOnCompleted");
        SendToAPP(EVENT_ONCOMPLETED);
    }

    public override void SendOnPrepared(long duration, long progress)
    {
        Debug.Log("unityApp = SendOnPrepared");
        SendToAPP(EVENT_ONPREPARED, duration, progress);
    }

    /// <summary>
    /// Unlike every other send here, this one writes no log line.
    /// </summary>
    public override void SendOnProgress(long progress)
    {
        SendToAPP(EVENT_PLAYPROGRESS, progress);
    }

    public override void SendOnPreparing()
    {
        Debug.Log("unityApp = SendOnPreparing");
        SendToAPP(EVENT_ONPREPARING);
    }

    public override void SendPlayError(string tip)
    {
        Debug.Log("unityApp = SendPlayError");
        SendToAPP(EVENT_ONERROR, tip);
    }

    /// <summary>
    /// The Java method receives tip, color and the temporary flag in this order.
    /// </summary>
    public override void SendOnToast(string tip, string toastColor="#ffffff", bool isTemporary = false)
    {
        Debug.Log("unityApp = SendOnToast");
        SendToAPP(EVENT_ONTOAST, tip, toastColor, isTemporary);
    }

    public override void SendOnClearToast()
    {
        Debug.Log("unityApp = SendClearToast");
        SendToAPP(EVENT_ONClearTOAST);
    }
}
