/*
 * Wraps one UnityHTTP Request for a single call whose body is treated as XML text. The constructor
 * builds a GET request, and Method, Url, SetUrl and SetRawData adjust it before SendRequest hands
 * OnReceiveData to Request.Send as the completion handler. When a response arrives with no
 * exception, its text goes through the overridable OnRequestSuccess to onSucceed; otherwise
 * onFailed is called.
 */
using System;
using UnityEngine;
using System.Xml;
using UnityHTTP;

public class HttpXmlCallback
{
	//成功回调
	protected System.Action<string> onSucceed = null;
	//失败回调
	protected System.Action<HttpXmlCallback> onFailed = null;
    protected Request newRequest = null;

    public HttpXmlCallback(System.Action<string> onSucceed, System.Action<HttpXmlCallback> onFailed = null)
	{
		this.onSucceed = onSucceed;
		this.onFailed = onFailed;
        // Starts as GET; set Method before SendRequest to use another verb.
        newRequest = new Request("GET");
        newRequest.logPrefix = "Xml";
	}
    public string Method { get { return newRequest.method; } set { newRequest.method = value; } }
    public string Url { get
        {
            return newRequest.uri.ToString();
        }
        set
        {
            // new Uri throws UriFormatException on a relative or malformed string, so the request
            // keeps its old address.
            newRequest.uri = new Uri(value);
       }
    }
    public System.Action<string> OnSucceed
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
    public System.Action<HttpXmlCallback> OnFailed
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
    /// <summary>
    /// An XmlException thrown by a subclass's OnRequestSuccess is logged with the URL and body
    /// rather than reaching onFailed; other exception types are not caught here.
    /// </summary>
    protected void OnReceiveData(Request request)
    {
        if (request.response != null && request.exception == null)
        {
            try
            {
                OnRequestSuccess(request.response.Text);
            }
            catch (XmlException e)
            {
                Debug.LogException(e);
                Debug.LogError(string.Format("[XmlFormatError] {0} \n{1}", request.uri, request.response.Text));
            }
        }
        else
        {
            // The failure callback receives null, not this instance.
            OnRequestFailed(null);
        }
    }

    public virtual void OnRequestSuccess(string text)
    {
        if (onSucceed != null)
            onSucceed(text);
    }

    public void OnRequestFailed(HttpXmlCallback e)
    {
        if (onFailed != null)
            onFailed(e);
    }

    public void SendRequest()
    {
        newRequest.Send(OnReceiveData);
    }
    public void SetRawData(byte[] data)
    {
        // The array is wrapped as the request body stream.
        newRequest.byteStream = new System.IO.MemoryStream(data);
    }
    public void SetUrl(string url)
    {
        newRequest.uri = new Uri(url);
    }
}
