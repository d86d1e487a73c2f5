/*
 * Runs a long-lived connection that a native Android Java tool owns, and turns that tool's
 * messages into NotificationCenter events. StartConnection registers two observers, keyed by the
 * hash codes of the status and data message names. It then creates the tool, hands it the current
 * Activity through OnInit, and starts it. StopConnection stops the tool, removes the observers and
 * disposes the Java object. Login and Logout are forwarded only while a tool exists, and OnDestroy
 * shuts everything down through StopConnection.
 */
using UnityEngine;

public class PersistentConnectManager : Singleton<PersistentConnectManager>
{
    /// <summary>
    /// Fetched once from UnityPlayer.currentActivity and reused for every tool created afterwards.
    /// </summary>
    private AndroidJavaObject s_ActivityContext = null;
    private AndroidJavaObject persistentConnect = null;

    // The launcher's tool and its messages ("PersistentConnectStatus^ConnectSuccess", "PersistentConnectData^<type>").
    const string ToolClassName = "com.dorvera.tools.PersistentConnectTool";
    const string ConnectionStatus = "PersistentConnectStatus";
    const string ConnectionData = "PersistentConnectData";

    protected AndroidJavaObject CreateAndroidTool(string className)
    {
        if (s_ActivityContext == null)
        {
            AndroidJavaClass activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            if (activity != null)
            {
                s_ActivityContext = activity.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        AndroidJavaObject tool = new AndroidJavaObject(className);
        tool.Call("OnInit", s_ActivityContext);
        return tool;
    }

    /// <summary>
    /// Takes the field by ref so the caller's reference becomes null. That null is what lets
    /// StartConnection create a new tool after a stop, and what makes a second StopConnection do
    /// nothing.
    /// </summary>
    protected static void DeleteAndroidTool(ref AndroidJavaObject tool)
    {
        if (tool != null)
        {
            tool.Call("OnDestory");
            tool.Dispose();
            tool = null;
        }
    }

    // 连接状态处理
    void OnConnectionStatus(object x)
    {
        // The payload must be a string array with at least two items, and element 1 carries the
        // status text. Any other payload throws here.
        string[] res = (string[])x;
        string message = res[1];

        switch (message)
        {
            case "ConnectSuccess":
                break;

        }
    }

    // 响应通知情况
    void OnConnectionData(object x)
    {
        string[] res = (string[])x;
        string type = res[1];

        // Every data message, whatever its type, is posted as one new_content notification with no
        // payload.
        NotificationCenter.GetInstance().PostNotification("new_content".GetHashCode(), null);
    }

    // 开启长连接
    public void StartConnection()
    {
        // A second call while connected does nothing, so the observers are never registered twice.
        if (persistentConnect != null)
            return;
        NotificationCenter.GetInstance().AddObsever(ConnectionStatus.GetHashCode(), OnConnectionStatus);
        NotificationCenter.GetInstance().AddObsever(ConnectionData.GetHashCode(), OnConnectionData);
        persistentConnect = CreateAndroidTool(ToolClassName);
        persistentConnect.Call("StartConnection");
    }

    // 关闭长连接
    public void StopConnection()
    {
        // The native side is told to stop before the observers are removed and the Java object is
        // released.
        if (persistentConnect == null)
            return;
        persistentConnect.Call("StopConnection");
        NotificationCenter.GetInstance().RemoveObsever(ConnectionStatus.GetHashCode(), OnConnectionStatus);
        NotificationCenter.GetInstance().RemoveObsever(ConnectionData.GetHashCode(), OnConnectionData);
        DeleteAndroidTool(ref persistentConnect);
    }

    // 登录长连接
    public void Login(string acountId)
    {
        if (persistentConnect != null)
            persistentConnect.Call("Login", acountId);
    }

    // 登出长连接
    public void Logout()
    {
        if (persistentConnect != null)
            persistentConnect.Call("Logout");
    }

    // 释放引用
    public void OnDestroy()
    {
        StopConnection();
    }
}
