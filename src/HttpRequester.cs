using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs each request in its own coroutine and calls back on the main thread: ok with the body, or
/// fail on a network or HTTP error. A GET sends no body; any other method posts data (empty when null).
/// </summary>
public class HttpRequester : Singleton<HttpRequester>
{
    public void AddRequest(string url, Action<byte[]> ok, Action fail, string method = "GET", byte[] data = null, Dictionary<string, string> headers = null)
    {
        byte[] body = string.Equals(method, "GET", StringComparison.OrdinalIgnoreCase) ? null : (data ?? new byte[0]);
        StartCoroutine(Send(url, ok, fail, body, headers));
    }

    public void AddRequest(string url, Action<byte[]> ok, Action fail, string method, WWWForm form)
    {
        AddRequest(url, ok, fail, method, form == null ? null : form.data, form == null ? null : form.headers);
    }

    IEnumerator Send(string url, Action<byte[]> ok, Action fail, byte[] body, Dictionary<string, string> headers)
    {
        WWW www = new WWW(url, body, headers);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            if (ok != null) ok(www.bytes);
        }
        else
        {
            Debug.LogWarning("[HttpRequester] " + url + " : " + www.error);
            if (fail != null) fail();
        }
    }
}
