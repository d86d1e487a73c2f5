/*
 * Client for an SMS login flow over HTTP POST. GetTokenAndSendMsg requests an SMS token and then
 * uses it to send a code to the phone. RegisterAndMsgLogin submits that code, and on success
 * JudgeLoginOrRegister saves the returned tokens and then either hands back the access token for
 * name and password setup or publishes the user info as a login result. SetUserNameAndPassword
 * completes that setup. Every request goes through RequestOnPost, and each reply is checked for
 * code "000" to take the success branch.
 */
using System;
using System.Text.RegularExpressions;
using Warn;
using LitJson;
using UnityEngine;
using RallaLia.Data;

namespace RallaLia
{
    public class MivetixHttpRequst
    {
    #region 域名
        /// <summary>
        /// RequestOnPost and RequestOnGet prefix every request path with this value.
        /// </summary>
        private string CaldetraServerURLHead = "https://account.example/";    //正式
    #endregion

        /// <summary>
        /// Created on first access and reused by all later calls.
        /// </summary>
        public static MivetixHttpRequst Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new MivetixHttpRequst();
                }
                return _instance;
            }
        }
        static MivetixHttpRequst _instance;

        /// <summary>
        /// Passed to every POST as the connection failure handler, so a network failure shows this
        /// warning and the caller's onFailed is not called.
        /// </summary>
        private System.Action onFailedToConnect = () => {
            UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?", null, 3f);
        };

        public void SetUserNameAndPassword(string device_id,string accesstoken, string nickname , string password,Action onSuccess,Action<string> onFailed)
        {
            // Sends the four fields. On "000" it calls onSuccess. Otherwise the reply's msg goes
            // to onFailed, with its escape sequences turned back into characters by
            // Regex.Unescape.
            WWWForm post_Data = new WWWForm();
            post_Data.AddField("device_id",device_id);
            post_Data.AddField("accesstoken",accesstoken);
            post_Data.AddField("nickname",nickname);
            post_Data.AddField("password",password);

            RequestOnPost(SetUserNamePassword,post_Data, (jd)=> {

                UnityEngine.Debug.Log("SetUserNameAndPassword： " + jd.ToJson ());
                string returncode = jd["code"].ToString();

                if (returncode == "000")
                {
                    UnityEngine.Debug.Log("SetUserNameAndPassword successfully");
                    onSuccess();
                }
                else
                {
                    string msg_fail = jd["msg"].ToString();
                    UnityEngine.Debug.Log("SetUserNameAndPassword失败！" + msg_fail);
                    string errormsg = Regex.Unescape(jd["msg"].ToString());
                    onFailed(errormsg);
                }

            });
        }


        /// <summary>
        /// 手机验证码登录注册
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="ncode"></param>
        /// <param name="device_id"></param>
        /// <param name="from"></param>
        public void RegisterAndMsgLogin(string mobile, string code, string ncode,string device_id,string from, Action<string> onSuccess,Action<string> onFailed)
        {
            // The mobile, SMS code, ncode, from and device id are posted as form fields.
            WWWForm post_Data = new WWWForm();
            post_Data.AddField("mobile", mobile);
            post_Data.AddField("code", code);
            post_Data.AddField("ncode", ncode);
            post_Data.AddField("from", from);
            post_Data.AddField("device_id", device_id);

            RequestOnPost(MsgLoginAndRegister, post_Data, (jd) =>
            {

                UnityEngine.Debug.Log("RegisterAndMsgLogin： " + jd["code"].ToString());
                string returncode = jd["code"].ToString();

                if (returncode == "000")
                {
                    UnityEngine.Debug.Log("RegisterAndMsgLogin successfully");
                    // On success, JudgeLoginOrRegister decides whether onSuccess runs, and the
                    // bool it returns is discarded here.
                    JudgeLoginOrRegister(jd["data"],onSuccess);
                }
                else
                {
                    UnityEngine.Debug.Log("RegisterAndMsgLogin failed！！" + jd["msg"].ToString());
                    string errormsg = Regex.Unescape(jd["msg"].ToString());
                    // The server's English text for a wrong SMS code is swapped for a local
                    // message before onFailed; any other message is passed through unescaped.
                    if (errormsg == "sms code error")
                        errormsg = "验证码错误";

                    onFailed(errormsg);
                }
            });

        }

        void SaveToken(string accesstoken, string refreshtoken)
        {
            // Both tokens are written together under the LoginToken store only when both are
            // non-empty; otherwise nothing is written and an error is logged.
            if (accesstoken != null && accesstoken != "" && refreshtoken != null && refreshtoken != "")
            {
                PlayerPref savetoken = new PlayerPref("LoginToken");
                savetoken.SetString("accesstoken", accesstoken);
                savetoken.SetString("refreshtoken", refreshtoken);
                savetoken.Save();
            }
            else {
                UnityEngine.Debug.LogError("u try to save ilegal token !");
            }
           
        }

        public string GetAccesstokenToken()
        {
            // Reads the value SaveToken stored. An empty or missing value comes back as null, so
            // callers should test for null rather than for an empty string.
            PlayerPref LogintokenRefs = new PlayerPref("LoginToken");
            string accesstoken = LogintokenRefs.GetString("accesstoken");
            if (accesstoken != "" && accesstoken != null)
            {
                return accesstoken;
            }
            else
            {
                UnityEngine.Debug.LogError("getToken Failed!");
                return null;
            }
        }

        public string GetRefreshtokenToken()
        {
            // Same as GetAccesstokenToken, but for the refresh token.
            PlayerPref LogintokenRefs = new PlayerPref("LoginToken");
            string refreshtoken = LogintokenRefs.GetString("refreshtoken");
            if (refreshtoken != "" && refreshtoken != null)
            {
                return refreshtoken;
            }
            else
            {
                UnityEngine.Debug.LogError("getToken Failed!");
                return null;
            }
        }

        bool JudgeLoginOrRegister(JsonData jd, Action<string> onAction)
        {
            // Tokens are saved before any branch, so they are stored for every outcome. A reg_type
            // of "new", or a username starting with "vr_", means a name and password are still
            // needed: the access token goes to onAction and the method returns false. Otherwise
            // the user info is published and it returns true. Example: reg_type "old" with
            // username "vr_123" returns false; with username "abc" it returns true.
            bool islogin = false;
            UnityEngine.Debug.Log(jd["reg_type"].ToString());

            string accesstoken = jd["accesstoken"].ToString();
            string refreshtoken = jd["refreshtoken"].ToString();
            SaveToken(accesstoken, refreshtoken);

            if (jd["reg_type"].ToString() == "new")
            {   
                islogin = false;
                onAction(accesstoken);      
                UnityEngine.Debug.Log("<color=yellow>新用户，需要重新设置用户名密码</color>");
            }
            else
            {
                //账户已存在
                if (jd["username"].ToString().StartsWith("vr_"))
                {
                    islogin = false;
                    onAction(accesstoken);
                    UnityEngine.Debug.Log("<color=yellow>老用户，但是之前未设置用户名密码，需要重新设置用户名密码</color>");
                }
                else
                {
                    islogin = true;
                    SetUserinfo(jd);
                }
            }

            return islogin;
        }


        void SetUserinfo(JsonData jd)
        {
            // heliosid must be a numeric string, because Convert.ToInt64 throws on anything else.
            // The record is stored in the data manager before the notification is posted, so
            // listeners can read it when they are notified.
            UserInfo user_Info = new UserInfo();
            user_Info.mwid  = Convert.ToInt64(jd["heliosid"].ToString());
            string nicheng = Regex.Unescape(jd["username"].ToString());
            user_Info.nickname = nicheng;
            user_Info.avater = jd["avatar"].ToString();
            user_Info.access_token = jd["accesstoken"].ToString();
            user_Info.mobile = jd["mobile"].ToString();

            PluginDataManager.GetInstance().userInfo = user_Info;

          
            LoginResultMsg resultMsg = new LoginResultMsg();
            resultMsg.state = 1;
            resultMsg.msg = "RegistemsgLogin";

            // Published with state 1 and the RegistemsgLogin message for whoever listens for
            // LOGIN_RESULT.
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.LOGIN_RESULT, resultMsg);
        }

        /// <summary>
        /// 获取smstoken,并发
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="ncode"></param>
        /// <param name="onSuccess"></param>
        /// <param name="onFailded"></param>
        public void GetTokenAndSendMsg(string device_id, string mobile, string ncode, Action onSuccess, Action<string> onFailded)
        {
            // Both requests use the device token from PluginInterface, which replaces the passed
            // device_id.
            device_id = PluginInterface.getDeviceToken();

            // Chains the two calls: the SMS is sent only after the token request succeeds, using
            // the returned token. A failure in either step goes to onFailded.
            Action<string> onGetsmsTokenSuccess = (sms_token) => {
                MsgLoginSendMsgToPhone(device_id, sms_token, mobile, ncode, onSuccess, onFailded);
            };

            MsgLoginGetSMSToken(device_id, onGetsmsTokenSuccess,onFailded);
        }

        /// <summary>
        /// 发送短信（smsToken）,需要放在获取smstoken里
        /// </summary>
        /// <param name="mobile"></param>
        /// <param name="ncode"></param>
        public void MsgLoginSendMsgToPhone(string device_id,string sms_token,string mobile,string ncode,Action onSuccess,Action<string> onFailded)
        {
           // Needs an sms_token from MsgLoginGetSMSToken. Code 141 gets a fixed message about
           // sending too often, and other failures pass the server's unescaped msg.
           WWWForm post_Data = new WWWForm();
           post_Data.AddField("device_id", device_id);
           post_Data.AddField("sms_token", sms_token);
           post_Data.AddField("mobile", mobile);
           post_Data.AddField("ncode", ncode);

           RequestOnPost(Sendmsg, post_Data, (jd) => {

                    UnityEngine.Debug.Log("MsgLoginSendMsgToPhone： " + jd.ToJson());
                    string returncode = jd["code"].ToString();

                    if(returncode =="000")
                    {
                        UnityEngine.Debug.Log("Send Msg to Phone successfully");

                        onSuccess(); 
                    }
                    else if (returncode =="141")
                    {
                        UnityEngine.Debug.Log("发送短信过于频繁，请明天再试！");
                        string errormsg = "发送短信过于频繁，请明天再试！";
                        onFailded(errormsg);
                    }
                    else
                    {
                        string msg_fail = Regex.Unescape(jd["msg"].ToString());
                        onFailded(msg_fail);
                        UnityEngine.Debug.Log("发送短信失败！");
                    }
                  
          });
        }

        /// <summary>
        /// Paths that RequestOnPost appends to CaldetraServerURLHead.
        /// </summary>
        private string GetToken = "/unify/sms/gettoken.do";
        private string Sendmsg = "/unify/sms/login-code.do";
        private string MsgLoginAndRegister = "/unify/login/shortcut.do";
        private string SetUserNamePassword = "/unify/user/nickname-and-pwd.do";
        
      

        /// <summary>
        /// Gets the SMSToken.
        /// </summary>
        /// <param name="device_id">Device id.</param>
        public void MsgLoginGetSMSToken(string device_id, Action<string> onSuccess , Action<string> onFailded)
        {
            WWWForm post_Data = new WWWForm();
            post_Data.AddField("device_id", device_id);

            // On "000", the token is read from data.sms_token and handed to onSuccess; otherwise
            // the unescaped msg goes to onFailded.
            RequestOnPost(GetToken, post_Data, (jsondate) =>
            {
                UnityEngine.Debug.Log("MsgLoginGetSMSToken： " + jsondate["code"].ToString());
                string returncode = jsondate["code"].ToString();

                if (returncode == "000")
                {
                    string SMSToken = jsondate["data"]["sms_token"].ToString();
                    UnityEngine.Debug.Log("Get SMSToken successfully");
                    onSuccess(SMSToken);
                }
                else
                {
                    UnityEngine.Debug.LogError("获取SMSToken失败！" + jsondate["msg"].ToString());
                    string msg = Regex.Unescape(jsondate["msg"].ToString());
                    onFailded(msg);
                }
            });
        }

        #region BaseConnect
        void RequestOnPost(string url, WWWForm form, System.Action<JsonData> callback)
        {
            // Queues a POST with the form on the shared HttpRequester. On reply, the bytes are
            // decoded as UTF-8 and parsed as JSON before the callback runs. A null callback means
            // the parsed reply is dropped.
            url = CaldetraServerURLHead + url;
            Singleton<HttpRequester>.Instance.AddRequest(url, (bytes) =>
            {
                string result = System.Text.Encoding.UTF8.GetString(bytes);
                JsonData jd = JsonMapper.ToObject(result);
                if (callback != null)
                {
                    callback(jd);
                }
            }, onFailedToConnect, "POST", form);
        }

        void RequestOnGet(string url, JSONObject data, System.Action<JsonData> callback, System.Action onFailed)
        {
            url = CaldetraServerURLHead + url;
            // The query is appended after '?' only when it is non-empty. Example: a path with the
            // query a=1&b=2 becomes head + path + "?a=1&b=2". Here the caller supplies its own
            // failure handler.
            string query = data.ToWWWGetEscapeString();
            UnityEngine.Debug.Log("ToWWWGetEscapeString:" + query);
            if (query != "")
            {
                url = string.Format("{0}?{1}", url, query);
            }
            GetRequest(url, callback, onFailed);
        }

        void GetRequest(string url, System.Action<JsonData> callback, System.Action onFailed)
        {
            UnityEngine.Debug.Log(url);
            // Unlike RequestOnPost, the callback is invoked without a null check, so a non-null
            // callback is required.
            Singleton<HttpRequester>.Instance.AddRequest(url, (bytes) =>
            {
                string result = System.Text.Encoding.UTF8.GetString(bytes);
                JsonData jd = JsonMapper.ToObject(result);
                callback(jd);
            }, onFailed, "GET");
        }
        #endregion
    }
}
