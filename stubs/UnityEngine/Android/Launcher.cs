// Stand-in for the Android side: the launcher's Java classes that the start calls, answering as the launcher does.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine.Networking;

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
            { "com.dorvera.tools.CatMovieConvertor", typeof(CatMovieConvertor) },
            { "com.dorvera.tools.HuaShuConvertor", typeof(HuaShuConvertor) },
            { "com.EasyMovieTexture.EasyMovieTexture", typeof(EasyMovieTexture) },
            { "com.rallalia.biz.unity.vrone.SplitPlayerTool", typeof(SplitPlayerTool) },
            { "com.dorvera.tools.StorageManager", typeof(StorageManager) },
            { "com.dorvera.tools.MediaProjector", typeof(MediaProjector) },
            { "com.dorvera.tools.LocalApplicationTool", typeof(LocalApplicationTool) },
            { "com.dorvera.tools.XunfeiTool", typeof(XunfeiTool) },
            { "com.dorvera.vrone.RenderActivity", typeof(RenderActivity) },
            { "com.dorvera.tools.PersistentConnectTool", typeof(PersistentConnectTool) },
        };

        /// A message to the plugin object (PluginInterface's singleton), "Name^a^b".
        internal static void Send(string message) { UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", message); }

        /// The account the launcher has signed in, as it last handed it to the app ("PluginSynData^UserInfo^<json>"); empty when signed out.
        internal static string UserInfo = "";
    }

    public static class UnityPlayer
    {
        /// Calls the named object's method with the text at the next frame, on the main thread.
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            if (message.StartsWith("PluginSynData^UserInfo^")) Launcher.UserInfo = message.Substring("PluginSynData^UserInfo^".Length);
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

        /// The launcher's version, the one the program ships (StreamingAssets/Configs/app_setting.json).
        public static int VersionCode = 0;
        public static string VersionName = "2.5.5";

        /// The launcher answers with its settings: test server off, the device id and its version.
        public static void InitConfigure()
        {
            Launcher.Send("sendIsTest^SettingTool^{\"isTest\":false,\"deviceId\":\"" + DeviceId + "\",\"versionCode\":" + VersionCode + ",\"versionName\":\"" + VersionName + "\"}");
        }

        public static void CloseApplication() { Application.Quit(); }

        /// The headset's media volume (0 to MaxVolume) and screen brightness (0 to 255), kept as they are set.
        public static int MaxVolume = 15;
        public static int Volume = 7;
        public static int Brightness = 128;

        public static int getMaxVolume() { return MaxVolume; }
        public static int getCurrentVolume() { return Volume; }
        public static void setVolumn(int volume, bool isSilent) { Volume = Mathf.Clamp(volume, 0, MaxVolume); }
        public static float getScreenBrightness() { return Brightness; }
        public static void setBrightness(int value) { Brightness = Mathf.Clamp(value, 0, 255); }
    }

    public static class AndroidMessageCenter
    {
        /// "GetMetaData" is answered with a new session id (yyyyMMdd-UUID), "operation_localvideo" by the media library, "input_redeem_Code" by the code entry; redeem codes are kept; other events need no answer.
        public static void SendMessageToAndroid(string eventName, string dataType, string jsonData)
        {
            if (eventName == "GetMetaData")
                Launcher.Send("MetaDataValue^" + dataType + "^{\"sessionId\":\"" + DateTime.Now.ToString("yyyyMMdd") + "-" + Guid.NewGuid().ToString("N") + "\"}");
            else if (eventName == "operation_localvideo")
                LocalMediaTool.OperateLocalVideo(dataType, jsonData);
            else if (eventName == "videoPayment" || eventName == "programSetPayment")
                Billing.Pay(dataType, jsonData);
            else if (eventName == "addRedeemCode")
                lock (RedeemCodes) RedeemCodes.Add(jsonData);
            else if (eventName == "input_redeem_Code" && !string.IsNullOrEmpty(CodeEntry))
                Redeem(dataType, CodeEntry.ToUpperInvariant());
        }

        /// What the user types into the launcher's code entry; empty: the entry is cancelled and nothing is answered.
        public static string CodeEntry = "";

        /// The code is redeemed at the money service for the signed-in account, and its answer sent as "exchange_code_result^dataType^<answer>".
        static void Redeem(string dataType, string code)
        {
            string uid = Launcher.UserInfo == "" ? "" : JsonNode.Parse(Launcher.UserInfo)["mwid"]?.ToString() ?? "";
            var form = new WWWForm();
            form.AddField("uid", uid);
            form.AddField("redeemCode", code);
            form.AddField("sign", Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(uid + code + "<VOUCHER_PRODUCE_KEY>"))));
            WebTransfer answer = null;
            answer = new WebTransfer("https://api.mediahost.example/newVR-report-service/redeemCode/userDoRedeem", "POST", form.data, form.headers,
                () => Launcher.Send("exchange_code_result^" + dataType + "^" + Encoding.UTF8.GetString(answer.bytes)));
        }

        /// The redeem codes the app gave the launcher to keep ("addRedeemCode"), as sent.
        public static readonly List<string> RedeemCodes = new List<string>();
    }

    public static class Convertor3DTool
    {
        public static void InitConfigure() { }
    }

    /// The launcher's address service: "0^url" goes back unchanged, answered as "LoadMovie^count^url^algorithm^quality";
    /// the TV service's addresses (host "tv.*") come in its one quality SD, the others in ST.
    public static class CatMovieConvertor
    {
        static string Address(string request) { return request.Substring(request.IndexOf('^') + 1); }

        public static void ConvertMovie(string request) { Launcher.Send("LoadMovie^1^" + Address(request) + "^_sphere^" + (Address(request).StartsWith("http://tv.") ? "SD" : "ST")); }
        public static void ConverMovieWithEncryptedURL(string request) { ConvertMovie(request); }
        public static string ConvertChargableMovie(string request) { return Address(request); }
    }

    /// The launcher's Wasu (HuaShu) address service: a film's source address is the address the player opens.
    public static class HuaShuConvertor
    {
        public static string ConvertMovie(string vid, string name, string url) { return url; }
    }

    /// The launcher's player window: it keeps the player events it is told, "name^arg^...", in order.
    public class SplitPlayerTool
    {
        static readonly SplitPlayerTool s_Instance = new SplitPlayerTool();
        public static readonly List<string> Events = new List<string>();

        public static SplitPlayerTool getInstance() { return s_Instance; }

        static void Event(params object[] e) { lock (Events) Events.Add(string.Join("^", e)); }

        public void onPreparing() { Event("onPreparing"); }
        public void onPrepared(long duration, long progress) { Event("onPrepared", duration, progress); }
        public void onProgress(long progress) { Event("onProgress", progress); }
        public void onCompleted() { Event("onCompleted"); }
        public void onPaused() { Event("onPaused"); }
        public void onStarted() { Event("onStarted"); }
        public void onDefinitionChange(string definition) { Event("onDefinitionChange", definition); }
        public void onBufferingUpdate(long progress) { Event("onBufferingUpdate", progress); }
        public void onBuffering(string speed) { Event("onBuffering", speed); }
        public void onBufferingOff() { Event("onBufferingOff"); }
        public void onError(string tip) { Event("onError", tip); }
        public void onToast(string tip, string color, bool temporary) { Event("onToast", tip); }
        public void onClearToast() { Event("onClearToast"); }
    }

    /// The launcher's billing: a purchase is made on the phone, which no test does, so every goods
    /// answers unpaid unless the test's own call has put its code in Paid.
    public static class Billing
    {
        public static readonly HashSet<string> Paid = new HashSet<string>();
        public static readonly List<string> Asked = new List<string>();

        internal static void Pay(string dataType, string jsonData)
        {
            string code = (string)System.Text.Json.Nodes.JsonNode.Parse(jsonData)?["code"] ?? "";
            bool paid;
            lock (Paid) { Asked.Add(code); paid = Paid.Contains(code); }
            Launcher.Send("videoPaymentCallback^" + dataType + "^" + (paid
                ? "{\"code\":\"" + code + "\",\"result\":true,\"errorMsg\":\"isPayed\",\"errorCode\":\"\"}"
                : "{\"code\":\"" + code + "\",\"result\":false,\"errorMsg\":\"unpaid\",\"errorCode\":\"-1\"}"));
        }
    }
}
