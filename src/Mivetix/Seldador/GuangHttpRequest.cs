/*
 * Signs request parameters and sends them through HttpRequest to one of two hosts. The MD5 sign is
 * computed from the parameter string followed by a fixed key. POST adds the sign as a "sign" field
 * on the data, and GET appends it to the query string instead. The host comes from
 * ApplicationSetting.HttpDebug, which is read again on every request.
 */
using LitJson;
using System;
using System.Text;
using System.Security.Cryptography;

namespace Mivetix.Seldador
{
    public class GuangHttpRequest
    {
        //链接
        private static GuangHttpRequest _instance;

        private string _devHost = "http://showapi-dev.example/";
        private string _testHost = "http://showapi-test.example/";
        private string _produceHost = "http://showapi.example/";

        /// <summary>
        /// This key is appended to the parameter string before hashing, so changing it changes
        /// every sign this class produces.
        /// </summary>
        private string _cryptoKey = "<SIGN_CRYPTO_KEY>";

        public GuangHttpRequest()
        {

        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static  GuangHttpRequest Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GuangHttpRequest();
                }
                return _instance;
            }
        }





        /// <summary>
        /// Reuqests the on post with sign.
        /// </summary>
        /// <param name="route">Route.</param>
        /// <param name="data">Data.</param>
        /// <param name="callback">Callback.</param>
        public void ReuqestOnPostWithSign(string route, JSONObject data, Action<LitJson.JsonData> callback)
        {
            var postString = data.ToWWWGetString();
            // The sign is computed before the "sign" field is added, so the hash covers only the
            // caller's parameters and not the sign itself.
            var signString = this.getMD5Hash(postString);
            data.AddField("sign", signString);

            var urlString = GetSmurfsHostByEnvironment() + route;

            HttpRequest.Instance.RequestOnPost(urlString, data, callback ,null);
        }

        /// <summary>
        /// Requests the on get with sign.
        /// </summary>
        /// <param name="route">Route.</param>
        /// <param name="data">Data.</param>
        /// <param name="callback">Callback.</param>
        public void RequestOnGetWithSign(string route, JSONObject data, Action<LitJson.JsonData> callback)
        {
            var postString = data.ToWWWGetString();
            // The sign is taken from the ToWWWGetString output, while the URL carries the
            // ToWWWGetEscapeString output. In the GET path, data itself is never modified.
            var signString = this.getMD5Hash(postString);

            var urlString = GetSmurfsHostByEnvironment() + route;
            var getParams = data.ToWWWGetEscapeString();
            // Example: params "a=1" give "a=1&sign=<hash>", and empty params give "sign=<hash>".
            // The hash is never empty, so this string is never empty and the "?" branch below is
            // always taken.
            var getParamString = string.Format("{0}{1}sign={2}", getParams, !string.IsNullOrEmpty(getParams) ? "&" : "", signString);

            var urlStringFinal = !string.IsNullOrEmpty(getParamString) ? string.Format("{0}?{1}", urlString, getParamString) : urlString;

            HttpRequest.Instance.GetRequest(urlStringFinal, callback, null);
        }

        /// <summary>
        /// Gets md5 Hash.
        /// </summary>
        private string getMD5Hash(string data)
        {
            MD5 md5Hash = MD5.Create();
            var originString = data + _cryptoKey;
            StringBuilder sb = new StringBuilder();
            var bytes = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(originString));

            // Each byte becomes two lowercase hex digits, so the 16-byte MD5 result is always a
            // 32-character string. For example, byte 0x0A becomes "0a".
            for (int i = 0; i < bytes.Length; i++)
            {
                sb.Append(bytes[i].ToString("x2"));
            }
            var hashString = sb.ToString();
            sb.Length = 0;
            return hashString;
        }

        private string GetSmurfsHostByEnvironment()
        {
            // When HttpDebug is true the test host is used, otherwise the production host.
            if (Singleton<ApplicationSetting>.Instance.HttpDebug)
            {
                return _testHost;
            }
            else
            {
                return _produceHost;
            }
        }

    }
}
