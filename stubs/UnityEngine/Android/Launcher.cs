// Stand-in for the Android side: the launcher's Java classes that the start calls, answering as the launcher does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Android
{
    internal static class Launcher
    {
        /// Java class name → the class that answers for it; AndroidJavaObject's registry starts from this table.
        internal static readonly Dictionary<string, Type> Classes = new Dictionary<string, Type>
        {
            { "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) },
            { "com.dorvera.tools.SettingTool", typeof(SettingTool) },
            { "com.dorvera.tools.AndroidMessageCenter", typeof(AndroidMessageCenter) },
            { "com.dorvera.tools.LocalMediaTool", typeof(LocalMediaTool) },
            { "com.dorvera.tools.Convertor3DTool", typeof(Convertor3DTool) },
        };

        /// A message to the plugin object (PluginInterface's singleton), "Name^a^b".
        internal static void Send(string message) { UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", message); }
    }

    public static class UnityPlayer
    {
        /// Calls the named object's method with the text at the next frame, on the main thread.
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            PlayerLoop.RunOnMainThread(() =>
            {
                GameObject target = GameObject.Find(objectName);
                if (target == null) Debug.Log("[Android] UnitySendMessage: no object named " + objectName);
                else target.SendMessage(methodName, message);
            });
        }
    }

    public static class SettingTool
    {
        /// The id the launcher reports for this headset.
        public static string DeviceId = "vr-device-0001";

        /// The launcher answers with its settings: test server off, and the device id.
        public static void InitConfigure()
        {
            Launcher.Send("sendIsTest^SettingTool^{\"isTest\":false,\"deviceId\":\"" + DeviceId + "\"}");
        }

        public static void CloseApplication() { Application.Quit(); }
    }

    public static class AndroidMessageCenter
    {
        /// "GetMetaData" is answered with a new session id (yyyyMMdd-UUID); other events need no answer.
        public static void SendMessageToAndroid(string eventName, string dataType, string jsonData)
        {
            if (eventName == "GetMetaData")
                Launcher.Send("MetaDataValue^" + dataType + "^{\"sessionId\":\"" + DateTime.Now.ToString("yyyyMMdd") + "-" + Guid.NewGuid().ToString("N") + "\"}");
        }
    }

    public static class LocalMediaTool
    {
        public static void InitConfigure() { }
    }

    public static class Convertor3DTool
    {
        public static void InitConfigure() { }
    }
}
