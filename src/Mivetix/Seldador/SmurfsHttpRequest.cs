using System;

namespace Mivetix.Seldador
{
    using UnityEngine;
    using LitJson;

    /// <summary>
    /// Requests of the content service (SmurfsHttpInterface): routes go to the host of the current
    /// environment, GET with the fields as query string, POST as a form; answers come back as JSON.
    /// </summary>
    public class SmurfsHttpRequest
    {
        private static SmurfsHttpRequest _instance;

        private string _testHost = "https://vrtest-api.media-cdn.example";
        private string _produceHost = "https://api.mediahost.example";

        public static SmurfsHttpRequest Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SmurfsHttpRequest();
                }
                return _instance;
            }
        }

        public void RequestOnGet(string url, JSONObject data, Action<JsonData> callback, Action<JsonData> errorBack)
        {
            HttpRequest.Instance.RequestOnGet(GetSmurfsHostByEnvironment() + url, data, callback, errorBack);
        }

        public void RequestOnPost(string url, WWWForm data, Action<JsonData> callback, Action<JsonData> errorBack)
        {
            HttpRequest.Instance.RequestOnPostWithForm(GetSmurfsHostByEnvironment() + url, data, callback, errorBack);
        }

        private string GetSmurfsHostByEnvironment()
        {
            return Singleton<ApplicationSetting>.Instance.HttpDebug ? _testHost : _produceHost;
        }
    }
}
