using System;

namespace Mivetix.Seldador
{
    using UnityEngine;
    using LitJson;

    /// <summary>
    /// Requests of the content service (SmurfsHttpInterface): GET with the fields as query string,
    /// POST as a form; answers come back as JSON.
    /// </summary>
    public class SmurfsHttpRequest
    {
        private static SmurfsHttpRequest _instance;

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
            HttpRequest.Instance.RequestOnGet(url, data, callback, errorBack);
        }

        public void RequestOnPost(string url, WWWForm data, Action<JsonData> callback, Action<JsonData> errorBack)
        {
            HttpRequest.Instance.RequestOnPostWithForm(url, data, callback, errorBack);
        }
    }
}
