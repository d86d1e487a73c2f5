// Stand-in for UnityHTTP: an HTTP request, sent for real through HttpClient (honouring http_proxy/https_proxy); its callback runs on the main thread.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityHTTP
{
    public class Request
    {
        // Stands in for the device's trust store: the local server stand-in answers https:// hosts with a self-signed certificate.
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler
        {
            SslOptions = { RemoteCertificateValidationCallback = delegate { return true; } }
        });

        public string method = "GET";
        public Uri uri;
        public Stream byteStream;
        public string logPrefix = "";
        public Response response = null;
        public Exception exception = null;

        public Request(string method)
        {
            this.method = method;
        }

        public void Send(Action<Request> callback)
        {
            ResponseCallbackDispatcher dispatcher = ResponseCallbackDispatcher.Init();
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), uri);
            if (byteStream != null)
                message.Content = new StreamContent(byteStream);
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await client.SendAsync(message))
                    {
                        response = new Response((int)r.StatusCode, await r.Content.ReadAsByteArrayAsync());
                    }
                }
                catch (Exception e)
                {
                    exception = e;
                }
                dispatcher.Enqueue(this, callback);
            });
        }
    }
}
