/*
 * Turns a JSONObject or WWWForm into a GET query, a UTF-8 POST body or a form, and queues it on
 * the shared HttpRequester with a success handler and a failure handler. On success the response
 * bytes are decoded as UTF-8, parsed with LitJson and passed to the callback. On failure the error
 * callback, if one was given, receives null. The public Request methods only shape the payload.
 * They then hand it to GetRequest, PostRequest or PostRequestWithForm, which do the queuing with
 * "GET" or "POST".
 */
using System;
using System.Text;

namespace Mivetix.Seldador
{
    using UnityEngine;
    using LitJson;


    public class HttpRequest
    {
        //链接
        private static HttpRequest _instance;


        public HttpRequest()
        {
            
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static HttpRequest Instance
        {
            // The instance is created on first access and is shared by every caller after that.
            get
            {
                if (_instance == null)
                {
                    _instance = new HttpRequest();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Requests the on post.
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="data">Data.</param>
        /// <param name="callback">Callback.</param>
        public void RequestOnPost(string url, JSONObject data, Action<LitJson.JsonData> callback, Action<LitJson.JsonData> errorBack)
        {
            // The body is the ToWWWPostString text encoded as UTF-8 bytes, handed on unchanged
            // with "POST".
            var postString = data.ToWWWPostString();
            var sendBytes = Encoding.UTF8.GetBytes(postString);
            PostRequest(url, sendBytes, callback, errorBack);
        }

        /// <summary>
        /// Requests the on post with form.
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="data">Data.</param>
        /// <param name="callback">Callback.</param>
        public void RequestOnPostWithForm(string url, JSONObject data, Action<LitJson.JsonData> callback, Action<LitJson.JsonData> errorBack)
        {
            var form = JsonObjectToForm(data);

            PostRequestWithForm(url, form, callback, errorBack);
        }

        /// <summary>
        /// 使用WWWForm方式的请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="callback"></param>
        /// <param name="errorBack"></param>
        public void RequestOnPostWithForm(string url, UnityEngine.WWWForm data, Action<LitJson.JsonData> callback, Action<LitJson.JsonData> errorBack)
        {

            PostRequestWithForm(url, data, callback, errorBack);
        }

        /// <summary>
        /// Requests the on get.
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="data">Data.</param>
        /// <param name="callback">Callback.</param>
        public void RequestOnGet(string url, JSONObject data, Action<LitJson.JsonData> callback, Action<LitJson.JsonData> errorBack)
        {
            var urlString = url;
            var getParams = data.ToWWWGetEscapeString();
            // The query is appended only when it is non-empty. For example, url "/list" with
            // params "page=1" becomes "/list?page=1", while no params leave the url unchanged.
            if (getParams != "")
            {
                urlString = string.Format("{0}?{1}", url, getParams);
            }
            GetRequest(urlString, callback, errorBack);
        }

        /// <summary>
        /// Jsons the object to form.
        /// </summary>
        /// <returns>The object to form.</returns>
        /// <param name="jo">Jo.</param>
        private UnityEngine.WWWForm JsonObjectToForm(JSONObject jo)
        {
            var form = new UnityEngine.WWWForm();

            foreach (var key in jo.keys)
            {
                // Each value is stored through its ToString, so numbers and nested objects reach
                // the form as text.
                form.AddField(key, jo[key].ToString());
            }

            return form;
        }


        /// <summary>
        /// 有缓存的的get请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="callback"></param>
        public void GetRequest(string url, Action<LitJson.JsonData> callback, Action<LitJson.JsonData> errorBack)
        {
            // callback is invoked without a null check, so callers of GetRequest must pass one.
            // errorBack may be null.
            Singleton<HttpRequester>.Instance.AddRequest(url, (bytes) =>
            {
                var content = Encoding.UTF8.GetString(bytes);
                // If the body is not valid JSON, ToObject throws inside the success handler before
                // callback is reached.
                var json = LitJson.JsonMapper.ToObject(content);
                callback(json);
            }, () =>
            {

                if (errorBack != null)
                {
                    // No failure details are forwarded: errorBack always receives null.
                    errorBack(null);
                }
            }, "GET");
        }


        /// <summary>
        /// Posts the request.
        /// </summary>
        /// <returns>The request.</returns>
        /// <param name="url">URL.</param>
        /// <param name="sendBytes">Send bytes.</param>
        /// <param name="callback">Callback.</param>
        private void PostRequest(string url, byte[] sendBytes, Action<LitJson.JsonData> callback, Action<LitJson.JsonData> errorBack)
        {
            // Handling matches GetRequest, except that "POST" and sendBytes are passed to
            // AddRequest, and callback again must be non-null.
            Singleton<HttpRequester>.Instance.AddRequest(url, (bytes) =>
            {
                var content = Encoding.UTF8.GetString(bytes);
                var json = LitJson.JsonMapper.ToObject(content);
                callback(json);
            }, () =>
            {

                if (errorBack != null)
                {
                    errorBack(null);
                }
            }, "POST", sendBytes);
        }


        /// <summary>
        /// Posts the request with form.
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="form">Form.</param>
        /// <param name="callback">Callback.</param>
        private void PostRequestWithForm(string url, UnityEngine.WWWForm form, Action<LitJson.JsonData> callback, Action<LitJson.JsonData> errorBack)
        {
            // Unlike the other two senders, both callback and errorBack are optional here.
            Singleton<HttpRequester>.Instance.AddRequest(url, (bytes) =>
            {
                var content = Encoding.UTF8.GetString(bytes);
                var json = LitJson.JsonMapper.ToObject(content);

                if (callback != null)
                {
                    callback(json);
                }

            }, () =>
            {
                if (errorBack != null)
                {
                    errorBack(null);
                }
            }, "POST", form);
        }



    }



}
