/*
 * Keeps the account and media data pushed from the native plugin and runs the login prompt flow.
 * After GetInstance, Init must be called to subscribe the notification handlers. Plugin sync
 * messages then fill or clear userInfo and broadcast the change, while test-mode messages copy
 * settings into ApplicationSetting and MovieMgr. Login and Login2 show a confirmation dialog. On
 * confirm they register a listener for the user-info change before asking the plugin for a token,
 * so afterLogin receives the userInfo that OnSynData posts.
 */
using System;
using UnityEngine;
using LitJson;

namespace RallaLia.Data
{
    /// <summary>
    /// 存储Plugin和SDK的信息（如账号登录信息等）
    /// </summary>
    public class PluginDataManager
    {
        private static PluginDataManager instance = null;

        public UserInfo userInfo;
        public MediaInfo mediaInfo;

        private NotificationCenter notificationCenter = null;

        /// <summary>
        /// Holds the current login listener so that the delegate can unregister itself by the same
        /// reference after its first call.
        /// </summary>
        private Action<object> action = null;


        //登录弹框提示
        private string alertStr = "{0}操作需要先登录账号 \n是否跳出全景模式去登录?";


        private PluginDataManager()
        {

        }


        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards. Init is
        /// separate and must be called once to register the handlers.
        /// </summary>
        public static PluginDataManager GetInstance()
        {
            if (instance == null)
            {
                instance = new PluginDataManager();
            }
            return instance;
        }

        /// <summary>
        /// The payload is a string array: index 1 names the module and index 2 carries its JSON.
        /// For UserInfo, empty JSON clears userInfo; otherwise a new one is filled, using defaults
        /// for missing keys, and mwid is mirrored into MovieMgr.userid. Listeners are notified in
        /// both cases, receiving null after a clear.
        /// </summary>
        protected void OnSynData(object o)
        {
            string[] json = (string[])o;
            string moduleName = json[1];
            string jsonData = json[2];
            if ("UserInfo" == moduleName)
            {
                if (string.IsNullOrEmpty(jsonData)) { userInfo = null; }
                else
                {
                    userInfo = new UserInfo();
                    JsonData userData = JsonMapper.ToObject(jsonData);
                    userInfo.mwid = JsonDataExt.GetValue(userData, "mwid", 0L);
                    userInfo.nickname = JsonDataExt.GetValue(userData, "nickname", "");
                    userInfo.access_token = JsonDataExt.GetValue(userData, "access_token", "");
                    userInfo.avater = JsonDataExt.GetValue(userData, "avatar", "");
                    userInfo.device_id = JsonDataExt.GetValue(userData, "device_id", "");
                    userInfo.mobile = JsonDataExt.GetValue(userData, "mobile", "");
                    SynSingleton<MovieMgr>.Instance.userid = userInfo.mwid;
                }

                Debug.Log("userInfo" + (string.IsNullOrEmpty(jsonData) ? " cleared" : " updated"));
                this.notificationCenter.PostNotification(NotificationDefine.PLUGIN_DATA_USERINFO_CHANGED, this.userInfo);
            }
            if ("RedeemInfo" == moduleName)
            {
                // RedeemInfo arrives URL-escaped. It is unescaped before being logged and before
                // being passed to PersistentDataManager, and skipped when empty.
                Debug.Log("RedeemInfo == > " + WWW.UnEscapeURL(jsonData));
                if (!string.IsNullOrEmpty(jsonData))
                {
                    PersistentDataManager.Instance.ReadExchangeCodeFromManager(WWW.UnEscapeURL(jsonData));
                }
            }
        }

        public bool Init()
        {
            notificationCenter = NotificationCenter.GetInstance();

            notificationCenter.AddObsever(NotificationDefine.PLUGIN_SYN_DATA, OnSynData);
            notificationCenter.AddObsever(NotificationDefine.EVENT_SEND_ISTEST, SetTestClient);

            notificationCenter.AddObsever(NotificationDefine.PLUGIN_LOGIN_DIALOG, OnLoginDialog);

            return true;

        }

        /// <summary>
        /// Uses the same payload layout as OnSynData. isTest, versionCode, versionName and deviceId
        /// go into ApplicationSetting with defaults of false, 0 and empty. HttpDebug and deviceId
        /// are then mirrored into MovieMgr, where LogEntity reads HttpDebug to set isTest.
        /// </summary>
        private void SetTestClient(object o)
        {
            string[] json = (string[])o;
            string moduleName = json[1];
            string jsonData = json[2];
            JsonData data = JsonMapper.ToObject(jsonData);
            Singleton<ApplicationSetting>.Instance.HttpDebug = JsonDataExt.GetValue(data, "isTest", false);
            SynSingleton<MovieMgr>.Instance.HttpDebug = Singleton<ApplicationSetting>.Instance.HttpDebug;
            Singleton<ApplicationSetting>.Instance.AppVersion = JsonDataExt.GetValue(data, "versionCode", 0);
            Singleton<ApplicationSetting>.Instance.AppVersionName = JsonDataExt.GetValue(data, "versionName", "");
            Singleton<ApplicationSetting>.Instance.ManagerDeviceId = JsonDataExt.GetValue(data, "deviceId", "");
            SynSingleton<MovieMgr>.Instance.deviceId = Singleton<ApplicationSetting>.Instance.ManagerDeviceId;
        }

        public bool Destroy()
        {
            notificationCenter.RemoveObsever(NotificationDefine.PLUGIN_SYN_DATA, OnSynData);
            return true;
        }

        /// <summary>
        /// 是否登录
        /// </summary>
        /// <returns></returns>
        public bool isLogin()
        {
            // Logged in means userInfo exists and has a non-empty access_token, so a cleared
            // userInfo counts as logged out.
            bool login = (userInfo == null || String.IsNullOrEmpty(userInfo.access_token)) ? false : true;
            return login;
        }

        /// <summary>
        /// Shows the prompt with x as the action name and subscribes OnCheckLoginEvent to the
        /// dialog's button event. OnCheckLoginEvent forwards the button payload and then
        /// unsubscribes, so each prompt relays one answer.
        /// </summary>
        void OnLoginDialog(object x)
        {
            NotificationCenter.GetInstance().AddObsever(NotificationDefine.ON_PLUGIN_LOGIN_DIALOG_EVENT, OnCheckLoginEvent);
            Warn.UISubmitWarnning.GetInstence().Show(string.Format(alertStr, (string)x), NotificationDefine.ON_PLUGIN_LOGIN_DIALOG_EVENT, 2.5f, 0.004f, false, "确 定", "取 消");
        }

        void OnCheckLoginEvent(object x)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PLUGIN_LOGIN_DIALOG_EVENT, x);
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ON_PLUGIN_LOGIN_DIALOG_EVENT, OnCheckLoginEvent);
        }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="afterLogin"></param>
        public void Login2(string title, Action<object> afterLogin)
        {
            // On confirm it subscribes afterLogin to the user-info change and then requests a
            // token from the plugin. The cancel callback does nothing.
            string strAlert = string.Format(alertStr, title);
            UIMessageBox.Show(strAlert, () =>
            {
                //登录
                NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLUGIN_DATA_USERINFO_CHANGED, (object b) =>
                {
                    if (afterLogin != null) afterLogin(b);
                    NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_DATA_USERINFO_CHANGED, null);
                });
                PluginInterface.SendMessageToPlugin("requireToken", "", "");
            }, () =>
               {
               }, 0f, false);
        }

        /// <summary>
        /// 登陆
        /// </summary>
        /// <param name="afterLogin">登陆成功后的动作</param>
        /// <param name="commitEvent">点击确认按钮</param>
        /// <param name="cancelEvent">点击取消按钮</param>
        public void Login(string title, Action<object> afterLogin,Action commitEvent = null,Action cancelEvent = null)
        {
            string strAlert = string.Format(alertStr, title);
            Warn.UISubmitWarnning.GetInstence().Show(strAlert, NotificationDefine.ON_PLUGIN_LOGIN_DIALOG_EVENT_2, 2.5f, 0.004f,false, "确 定", "取 消");

            // The button handler reopens the reticle first, then reads the button index from
            // element 1 of the payload. 0 runs cancelEvent, 1 confirms, and any other value does
            // nothing. A null payload only reopens the reticle.
            NotificationCenter.GetInstance().AddObsever(NotificationDefine.ON_PLUGIN_LOGIN_DIALOG_EVENT_2, (x) =>
            {
                SynSingleton<MovieMgr>.Instance.CurrentUserData.recticle.OpenRecticle();

                NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ON_PLUGIN_LOGIN_DIALOG_EVENT_2, null);

                if (x != null)
                {
                    string[] os = (string[])x;
                    int btnIndex = int.Parse(os[1]);
                    if (btnIndex == 0)
                    {
                        //点击了取消按钮
                        if (cancelEvent != null) cancelEvent();
                    }
                    else if(btnIndex == 1)
                    {
                        //点击了确认按钮
                        if (afterLogin == null) afterLogin = delegate (object o) { };
                        // afterLogin is replaced by a no-op when null, so the stored delegate can
                        // call it unconditionally. The delegate is kept in the action field so
                        // that RemoveObsever gets the same reference that was added. It is
                        // registered before requireToken is sent.
                        if (commitEvent != null) commitEvent();                        
                        //登录
                        action = delegate (object obj)
                        {
                            afterLogin(obj);
                            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PLUGIN_DATA_USERINFO_CHANGED, action);
                        };
                        NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLUGIN_DATA_USERINFO_CHANGED, action);
                        PluginInterface.SendMessageToPlugin("requireToken", "", "");
                    }
                }
            });
        }

    }
}
