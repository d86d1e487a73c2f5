// Stand-in for the Unity engine: the transfer behind WWW and UnityWebRequest, real HTTP through one shared HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// Runs one request on a background task (honouring http_proxy/https_proxy); the result is handed to the main thread at the next PlayerLoop.Step.
    internal sealed class WebTransfer
    {
        static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler
        {
            // Stands in for the device's trust store: the local server stand-in answers https:// hosts with a self-signed certificate.
            SslOptions = { RemoteCertificateValidationCallback = delegate { return true; } }
        });

        long m_Received, m_Length = -1;
        public bool isDone;
        public string error;
        public byte[] bytes = new byte[0];

        public WebTransfer(string url, string method, byte[] body, Dictionary<string, string> headers, Action onDone = null)
        {
            Task.Run(async () =>
            {
                string err = null;
                long code = 0;
                byte[] data = new byte[0];
                try
                {
                    if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                        data = await File.ReadAllBytesAsync(Uri.UnescapeDataString(url.Substring(7)));
                    else
                    {
                        var request = new HttpRequestMessage(new HttpMethod(method), url);
                        if (body != null) request.Content = new ByteArrayContent(body);
                        if (headers != null)
                            foreach (var h in headers)
                                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        using (HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
                        {
                            code = (long)response.StatusCode;
                            Interlocked.Exchange(ref m_Length, response.Content.Headers.ContentLength ?? -1);
                            var buffer = new MemoryStream();
                            using (Stream stream = await response.Content.ReadAsStreamAsync())
                            {
                                var chunk = new byte[65536];
                                int n;
                                while ((n = await stream.ReadAsync(chunk, 0, chunk.Length)) > 0) { buffer.Write(chunk, 0, n); Interlocked.Add(ref m_Received, n); }
                            }
                            data = buffer.ToArray();
                            if (code >= 400) err = code + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception ex) { err = ex.InnerException?.Message ?? ex.Message; }
                PlayerLoop.RunOnMainThread(() =>
                {
                    bytes = data; error = err; isDone = true;
                    onDone?.Invoke();
                });
            });
        }

        public long received { get { return isDone ? bytes.Length : Interlocked.Read(ref m_Received); } }
        public float progress
        {
            get
            {
                long length = Interlocked.Read(ref m_Length);
                return isDone ? 1f : length > 0 ? (float)received / length : 0f;
            }
        }
    }
}
