/*
 * Wraps one HTTP request whose response body is JSON. The fluent setters fill url, method and
 * body. SendRequest hands these, together with two private handlers, to the shared HttpRequester.
 * The success handler decodes the reply bytes as UTF-8 and maps them to T with LitJson, and a
 * parse failure is logged with the url and sent to the failure callback.
 */
using System;
using LitJson;
using System.Text;
using UnityEngine.Networking;

public class HttpJsonCallBack<T>
{
    /// <summary>
    /// 请求成功回调
    /// </summary>
    protected Action<T> onSucceed;
    /// <summary>
    /// 请求失败回调
    /// </summary>
    protected Action onFailed;

    /// <summary>
    /// Read when SendRequest runs, so SetUrl must be called before it; until then the url stays
    /// null.
    /// </summary>
    protected string url;
    protected byte[] data = null;
    protected string method = "GET";

    public HttpJsonCallBack(Action<T> onSucceed, Action onFailed = null)
    {
        this.onSucceed = onSucceed;
        this.onFailed = onFailed;
    }

    public void SendRequest()
    {
        Singleton<HttpRequester>.Instance.AddRequest(url, OnReceiveSucceed, OnReceiveFailed, method, data);
    }

    protected void OnReceiveSucceed(byte[] bytes)
    {
        //接收数据
        string receiveString = Encoding.UTF8.GetString(bytes);
        //解析数据
        try
        {
            T item = JsonMapper.ToObject<T>(receiveString);
            // Callbacks are read through the properties when the reply arrives, so a callback
            // swapped after sending is the one invoked.
            if (OnSucceed != null)
                OnSucceed(item);
        }
        catch (JsonException)
        {
            UnityEngine.Debug.LogError("[Json] " + url);
            if (OnFailed != null)
                OnFailed();
        }
    }

    protected void OnReceiveFailed()
    {
        if (OnFailed != null)
            OnFailed();
    }

    public HttpJsonCallBack<T> SetRawData(byte[] bytes)
    {
        data = bytes;
        return this;
    }

    public HttpJsonCallBack<T> SetUrl(string u)
    {
        url = u;
        return this;
    }

    public HttpJsonCallBack<T> SetMethod(string m)
    {
        method = m;
        return this;
    }

    public Action<T> OnSucceed
    {
        get
        {
            return onSucceed;
        }

        set
        {
            onSucceed = value;
        }
    }

    public Action OnFailed
    {
        get
        {
            return onFailed;
        }

        set
        {
            onFailed = value;
        }
    }
}
