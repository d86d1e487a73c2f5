/*
 * iOS side of the messages that Unity sends to the native host app. The base getInstace creates
 * this class when UNITY_ANDROID is not defined. Each override logs a line and then calls its own
 * extern function directly. None of them use SendToAPP or the base event-name strings. Each extern
 * is bound through P/Invoke with "__Internal", so the function is looked up in the app's own
 * binary instead of a separate library. That means native code linked into the app must export a C
 * function with the same name and parameter list for every declaration.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IOSMessageOperate :APPMessageOperate
{
    [DllImport("__Internal")]
    static extern void IOS_SendPauseEvent();

    [DllImport("__Internal")]
    static extern void IOS_SendPlayEvent();

    [DllImport("__Internal")]
    static extern void IOS_SendBufferProgressEvent(long progress);

    [DllImport("__Internal")]
    static extern void IOS_SendOnBufferingEvent(string speed);

    [DllImport("__Internal")]
    static extern void IOS_SendOnBufferOffEvent();

    [DllImport("__Internal")]
    static extern void IOS_SendChangeQuality(string definition);

    [DllImport("__Internal")]
    static extern void IOS_SendOnCompleted();

    /// <summary>
    /// Both values are C# long, so the native declaration must take them as 64-bit integers.
    /// </summary>
    [DllImport("__Internal")]
    static extern void IOS_SendOnPrepared(long duration, long progress);

    [DllImport("__Internal")]
    static extern void IOS_SendOnProgress(long progress);

    [DllImport("__Internal")]
    static extern void IOS_SendPlayError(string tip);

    [DllImport("__Internal")]
    static extern void IOS_SendOnPreparing();

    /// <summary>
    /// The native function must take the parameters in this order. The strings arrive as native C
    /// strings.
    /// </summary>
    [DllImport("__Internal")]
    static extern void IOS_SendOnToast(string tip, string toastColor, bool isTemporary);

    [DllImport("__Internal")]
    static extern void IOS_SendOnClearToast();

    public IOSMessageOperate() : base()
    {
    }

    /// <summary>
    /// Empty body: calling it sends nothing, because the iOS overrides call the externs directly.
    /// </summary>
    public void SendToAPP(string name, params object[] args) 
    {
    }

    public override void SendOnClearToast()
    {
        Debug.Log("unityApp = SendClearToast");
        IOS_SendOnClearToast();
    }

    public override void SendPauseEvent()
    {
        Debug.Log("unityApp = SendPauseEvent");
        IOS_SendPauseEvent();
    }

    public override void SendPlayEvent()
    {
        Debug.Log("unityApp = SendPlayEvent");
        IOS_SendPlayEvent();
    }

    public override void SendBufferProgressEvent(long progress)
    {
        Debug.Log("unityApp = SendBufferProgressEvent");
        IOS_SendBufferProgressEvent(progress);
    }

    public override void SendOnBufferingEvent(string speed)
    {
        Debug.Log("unityApp = SendOnBufferingEvent");
        IOS_SendOnBufferingEvent(speed);
    }

    public override void SendOnBufferOffEvent()
    {
        Debug.Log("unityApp = SendOnBufferOffEvent");
        IOS_SendOnBufferOffEvent();
    }

    public override void SendChangeQuality(string definition)
    {
        Debug.Log("unityApp = SendChangeQuality");
        IOS_SendChangeQuality(definition);
    }

    public override void SendOnCompleted()
    {
        Debug.Log("unityApp = SendOnCompleted");
        IOS_SendOnCompleted();
    }

    public override void SendOnPrepared(long duration, long progress)
    {
        Debug.Log("unityApp = SendOnPrepared");
        IOS_SendOnPrepared(duration, progress);
    }

    /// <summary>
    /// Unlike the Android version, this send logs on every progress update.
    /// </summary>
    public override void SendOnProgress(long progress)
    {
        Debug.Log("unityApp = SendOnProgress");
        IOS_SendOnProgress(progress);
    }

    public override void SendOnPreparing()
    {
        Debug.Log("unityApp = SendOnPreparing");
        IOS_SendOnPreparing();
    }

    public override void SendPlayError(string tip)
    {
        Debug.Log("unityApp = SendPlayError");
        IOS_SendPlayError(tip);
    }

    /// <summary>
    /// C# fills in default arguments from the static type at the call site. Callers that hold an
    /// APPMessageOperate get the base defaults, which match these.
    /// </summary>
    public override void SendOnToast(string tip, string toastColor = "#ffffff", bool isTemporary = false)
    {
        Debug.Log("unityApp = SendOnToast");
        IOS_SendOnToast(tip, toastColor, isTemporary);
    }
}
