/*
 * Keeps the current user's data in one shared UserModel. GetUserInfo sends a signed GET to either
 * the guest or the logged-in auth route. It then parses the response into a new UserData, stores
 * it for MineData and hands it to the callback.
 */
using LitJson;
using SolteDor;
using System;
using UnityEngine;
using RallaLia.Data;

namespace Mivetix.Seldador
{

    /// <summary>
    /// 全局唯一用户数据
    /// </summary>

    public class UserModel
    {
        private static UserModel _instance;
       
        /// <summary>
        /// 用户数据
        /// </summary>
        private UserData _udata;

        public UserModel()
        {


        }

        /// <summary>
        ///     我的数据
        /// </summary>
        public UserData MineData
        {
            get
            {
                // This is null until the first GetUserInfo response arrives, and each later
                // response replaces it.
                return _udata;
            }
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static UserModel Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UserModel();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Gets the user.
        /// </summary>
        public void GetUserInfo( Action<UserData> callBack)
        {
            string rout = "user/guest_auth";

            JSONObject jd = new JSONObject();

            // Logged-in users switch to the "user/auth" route and add their access token; everyone
            // else stays on "user/guest_auth".
            if (PluginDataManager.GetInstance().isLogin()) {
                rout = "user/auth";
                jd.AddField("accesstoken", PluginDataManager.GetInstance().userInfo.access_token);
            }
                
            jd.AddField("device_id", PluginInterface.getDeviceToken().ToString());
            jd.AddField("model", PluginInterface.GetDeviceModel());
            jd.AddField("timestamp", UtilityMethods.TimeStamp().ToString());
            jd.AddField("systemname", "windows");
            jd.AddField("systemver", ""+100);
            jd.AddField("appname", "test");
            jd.AddField("appver", "ggg");
            jd.AddField("appvercode", "1.0.2");
 
            // No error callback is passed, and GuangHttpRequest forwards none, so a failed request
            // never reaches callBack. callBack must be non-null, because it is invoked without a
            // check.
            GuangHttpRequest.Instance.RequestOnGetWithSign (rout, jd, (LitJson.JsonData result) => {

                Debug.Log(LitJson.JsonMapper.ToJson(result));
                _udata = new UserData();
                _udata.ParseJson(result);
                callBack.Invoke(_udata);

            });

        }
       

    }
}
