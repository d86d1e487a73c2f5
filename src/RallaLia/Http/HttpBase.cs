/*
 * Base class for request objects. A subclass fills SendData, url and Method, then calls
 * SendRequest, which runs Encode to build the final url or POST body and queues the request on the
 * shared HttpRequester with OnReceiveData and OnNetError as callbacks. OnReceiveData turns the
 * reply into a string, lets Decode check an optional MD5 signature, asks StatusValid, and then
 * calls OnRequestSuccess or OnRequestFailed. The virtual hooks are the extension points, and
 * several base versions only hide the global waiting indicator that SendRequest can show.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Cache;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace RallaLia.Http
{
    public class HttpBase
    {
        #region request header
        /// <summary>
        /// When true, each reply must be a Base64 payload and a hex MD5 signature joined by an
        /// underscore; see Decode.
        /// </summary>
        public bool bUseEncryption = false; //是否对返回的字符串md5校验
        public CookieContainer cookieContainer = null; //自定义cookie
        #endregion
        /// <summary>
        /// 请求方法
        /// </summary>
        public enum QuestMethod
        {
            QuestMethod_Get,
            QuestMethod_Post,
        };

        private string questMethod;
        static protected MD5 md5 = new MD5CryptoServiceProvider();
        protected Hashtable m_sendHashData = new Hashtable();
        /// <summary>
        /// Appended to the decoded payload before hashing, so the server must use the same value
        /// for the signatures to match.
        /// </summary>
        protected string strEncryptKey = "ENCRYPT_KEY_PLACEHOLDER"; //前后台商量约定的
        protected string m_SendUrl; //发送的url
        private string m_szUrl;

        private string m_strPostContent;
        /// <summary>
        /// Set by Decode when the signature check fails. OnReceiveData clears it before each decode
        /// and stops when it is set afterwards.
        /// </summary>
        private bool m_bSignatureMismatch = false;
        //是否使用PostJson方式发送请求
        //用这种方式需要在服务端配置以下属性
        //表头值：Content-Type：application/json Accept：application/json
        public bool bUsePostJosn = false;
        private UnityEngine.WWWForm m_postForm;
        /// <summary>
        /// 请求状态
        /// </summary>
        protected int Status { get; set; }

        public Hashtable SendData
        {
            get { return m_sendHashData; }
        }
        /// <summary>
        /// 根据method把数据打包入Header或者form
        /// </summary>
        public virtual void Encode()
        {
            // Method is compared with exact, case-sensitive strings. For any other value, neither
            // SendUrl nor the body is rebuilt.
            if (Method == "GET")
            {
                StringBuilder urlBuilder = new StringBuilder(url);
                bool firstIn = true;
                // Keys are appended raw and only values are escaped. With url "/list" and data
                // {page: 2, size: 10} the result is "/list?page=2&size=10", but Hashtable order is
                // not fixed, so the pairs may come out in either order. Empty data leaves SendUrl
                // equal to url.
                foreach (DictionaryEntry singleData in m_sendHashData)
                {
                    if (firstIn)
                    {
                        urlBuilder.Append('?');
                        firstIn = false;
                    }
                    else
                        urlBuilder.Append("&");
                    urlBuilder.Append(singleData.Key.ToString());
                    urlBuilder.Append('=');
                    urlBuilder.Append(WWW.EscapeURL(singleData.Value.ToString()));
                }
                SendUrl = urlBuilder.ToString();
            }
            else if (Method == "POST")
            {
                // A new form is made on each POST encode, so fields from an earlier send are not
                // kept.
                m_postForm = new WWWForm();
                SendUrl = url;
                if (bUsePostJosn)
                {
                    // JSON mode fills only m_strPostContent and leaves the new form empty; form
                    // mode does the reverse.
                    m_strPostContent = JsonMapper.ToJson(m_sendHashData);
                }
                else
                {
                    foreach (DictionaryEntry singleData in m_sendHashData)
                    {
                        m_postForm.AddField(singleData.Key.ToString(), singleData.Value.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// 解析返回来的数据
        /// </summary>
        /// <param name="stringCode"></param>
        public virtual void Decode(string stringCode)
        {
            if (bUseEncryption)
            {
                // Standard Base64 has no underscore, so the first underscore separates the payload
                // from the signature.
                string[] strReturned = stringCode.Split(new char[] { '_' });
                if (strReturned.Length < 2)
                {
                    m_bSignatureMismatch = true;
                    OnMd5Failed();
                    return;
                }

                byte[] byteConvert = Convert.FromBase64String(strReturned[0]);
                string retjson = System.Text.Encoding.UTF8.GetString(byteConvert);
                string strcsum = retjson + strEncryptKey;
                // The checksum is MD5 over the UTF-8 bytes of the decoded JSON followed by
                // strEncryptKey. It is written as 32 lowercase hex digits and compared
                // case-sensitively with the second part.
                byte[] md5_b = md5.ComputeHash(Encoding.UTF8.GetBytes(strcsum));

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < md5_b.Length; i++)
                {
                    sb.Append(md5_b[i].ToString("x2"));
                }

                if (string.Compare(sb.ToString(), strReturned[1]) != 0)
                {
                    m_bSignatureMismatch = true;
                    OnMd5Failed();
                }
            }
        }
        /// <summary>
        /// [0]获取Post主体
        /// </summary>
        /// <returns></returns>
        private byte[] postData
        {
            get
            {
                if (Method == "GET")
                    //Get 方式没有用Post主体
                    return null;
                else if (Method == "POST")
                {
                    return System.Text.Encoding.UTF8.GetBytes(m_strPostContent);
                }
                return null;
            }
        }
        /// <summary>
        /// 发送请求的url
        /// </summary>
        public string url
        {
            get { return m_szUrl; }
            set { m_szUrl = value; }
        }
        /// <summary>
        /// 发送请求的url
        /// </summary>
        public string SendUrl
        {
            get { return m_SendUrl; }
            set { m_SendUrl = value; }
        }
        /// <summary>
        /// 请求Method
        /// </summary>
        public string Method
        {
            get { return questMethod; }
            set { questMethod = value; }
        }
        /// <summary>
        /// 该请求类对应的Response类
        /// </summary>
        public string name
        {
            get
            {
                return GetType().ToString();
            }
        }
        /// <summary>
        /// 判断请求结果是否正确
        /// </summary>
        /// <returns></returns>
        protected virtual bool StatusValid()
        {
            return true;
        }
        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="bytes"></param>
        protected void OnReceiveData(byte[] bytes)
        {

            string res = Encoding.UTF8.GetString(bytes);
            // Cleared first so that a mismatch from an earlier reply on the same object does not
            // block this one.
            m_bSignatureMismatch = false;
            //json解析出错时给出提示
            try
            {
                // Only JsonException is caught, which overrides of Decode may raise while parsing.
                // The error is logged and processing goes on to the signature and status checks.
                Decode(res);
            }
            catch (JsonException je)
            {
                Debug.LogException(je);
                Debug.LogWarning(string.Format("[JsonDecodeFailed] {0}", res));
            }

            // OnMd5Failed has already run inside Decode, so no further callback is made.
            if (m_bSignatureMismatch)
            {
                return;
            }

            if (StatusValid())
            {
                // The success handler receives the decoded JSON without the signature, not the raw
                // reply.
                if (bUseEncryption)
                    res = Encoding.UTF8.GetString(Convert.FromBase64String(res.Split('_')[0]));
                OnRequestSuccess(res);
            }
            else
            {
                OnRequestFailed(Status);
                return;
            }
        }
        /// <summary>
        /// 发起请求，
        /// /// 在上层request里usePostJson为true时发送json(真机版本会卡死，android手机最高level23)
        /// /// 所以新加一种form 表单方式发送，usePost将为false,默认就是用这种post方式发送
        /// </summary>
        /// <returns></returns>
        public bool SendRequest(bool showWaiting = false)
        {
            // The indicator is hidden by the base failure, disposal and MD5 hooks, but not by the
            // base OnRequestSuccess or OnNetError.
            if (showWaiting) global::Http.HttpWaitting.Show();

            // Must run before queuing because it produces SendUrl and the POST body or form that
            // the request uses.
            Encode();
            Debug.Log("[SendHttp] " + SendUrl);
            if (bUsePostJosn)
                Singleton<HttpRequester>.Instance.AddRequest(SendUrl, OnReceiveData, OnNetError, Method, postData);
            else
                Singleton<HttpRequester>.Instance.AddRequest(SendUrl, OnReceiveData, OnNetError, Method, m_postForm);

            return true;
        }
        public virtual void OnNetError()
        {

        }
        /// <summary>
        /// 命令成功处理
        /// </summary>
        /// <param name="jsonString"></param>
        public virtual void OnRequestSuccess(string jsonString) { }
        /// <summary>
        /// 命令失败处理
        /// </summary>
        /// <param name="status">返回业务状态码</param>
        public virtual void OnRequestFailed(int status)
        {
            global::Http.HttpWaitting.Hide();
        }
        public virtual void OnRequestDisposed()
        {
            global::Http.HttpWaitting.Hide();
        }
        public virtual void OnMd5Failed()
        {
            global::Http.HttpWaitting.Hide();
        }
    }
}
