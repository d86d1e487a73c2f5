// Stand-in for the app's servers: a small HTTP/1.1 proxy-style server that answers every *.example host by host and path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs.Server
{
    /// <summary>
    /// Serves absolute-form proxy requests, CONNECT tunnels (TLS when the client starts a TLS
    /// handshake, plain HTTP otherwise) and origin-form requests with a Host header. Services add
    /// their routes with Map; a handler may take over the connection (websocket upgrade) through
    /// StubResponse.Upgrade.
    /// </summary>
    public sealed class StubServer
    {
        sealed class Route
        {
            public string Method;
            public string[] Hosts;
            public string[] Segments;
            public Func<StubRequest, StubResponse> Handler;
        }

        readonly List<Route> routes = new List<Route>();
        readonly List<StubRequest> received = new List<StubRequest>();
        readonly HashSet<TcpClient> clients = new HashSet<TcpClient>();
        readonly X509Certificate2 certificate = MakeCertificate();
        TcpListener listener;
        volatile bool stopped;

        public int Port { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port; } }
        public string DataDir { get; private set; }
        public AccountService Accounts { get; private set; }
        public ShowService Show { get; private set; }
        public ContentService Content { get; private set; }
        public LogService Log { get; private set; }
        public LotteryService Lottery { get; private set; }

        StubServer(string dataDir)
        {
            DataDir = dataDir;
            Accounts = new AccountService(this);
            Content = new ContentService(this);
            Log = new LogService(this);
            new MoneyService(this);
            new MediaService(this);
            Show = new ShowService(this);
            new SoccerService(this);
            Lottery = new LotteryService(this);
            new SceneService(this);
        }

        /// <summary>Port 0 picks a free port; dataDir defaults to the Data folder beside the assembly.</summary>
        public static StubServer Start(int port, string dataDir = null)
        {
            StubServer server = new StubServer(dataDir ?? Path.Combine(AppContext.BaseDirectory, "Data"));
            server.listener = new TcpListener(IPAddress.Loopback, port);
            server.listener.Start();
            server.Port = ((IPEndPoint)server.listener.LocalEndpoint).Port;
            new Thread(server.AcceptLoop) { IsBackground = true, Name = "StubServer" }.Start();
            return server;
        }

        public void Stop()
        {
            stopped = true;
            listener.Stop();
            lock (clients)
            {
                foreach (TcpClient c in clients) c.Close();
                clients.Clear();
            }
        }

        /// <summary>Every request received so far, in arrival order.</summary>
        public StubRequest[] Received
        {
            get { lock (received) return received.ToArray(); }
        }

        /// <summary>
        /// method null answers any method (GET also answers HEAD); hosts null answers any host;
        /// a path segment written "{name}" matches any one segment into StubRequest.RouteValues.
        /// </summary>
        public void Map(string method, string[] hosts, string path, Func<StubRequest, StubResponse> handler)
        {
            Route r = new Route { Method = method, Hosts = hosts, Segments = path.Split('/', StringSplitOptions.RemoveEmptyEntries), Handler = handler };
            lock (routes) routes.Add(r);
        }

        void AcceptLoop()
        {
            while (!stopped)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (SocketException) { return; }
                catch (ObjectDisposedException) { return; }
                client.NoDelay = true;
                lock (clients) clients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                using (client) Loop(new Conn(client.GetStream()), null);
            }
            catch (Exception e)
            {
                if (!stopped && !(e is IOException) && !(e is ObjectDisposedException))
                    Console.WriteLine("connection error: " + e.Message);
            }
            finally
            {
                lock (clients) clients.Remove(client);
            }
        }

        void Loop(Conn s, string tunnelHost)
        {
            while (!stopped)
            {
                string line = s.ReadLine();
                if (line == null) return;
                if (line.Length == 0) continue;
                string[] parts = line.Split(' ');
                // A request line that does not split into exactly three parts ends the connection
                // with no answer, where an HTTP server would send 400.
                if (parts.Length != 3) return;
                Dictionary<string, string> headers = ReadHeaders(s);

                if (parts[0] == "CONNECT")
                {
                    s.WriteAscii("HTTP/1.1 200 Connection Established\r\n\r\n");
                    Console.WriteLine("CONNECT " + parts[1]);
                    string host = parts[1].Substring(0, parts[1].LastIndexOf(':') < 0 ? parts[1].Length : parts[1].LastIndexOf(':')).ToLowerInvariant();
                    // 0x16 is the TLS handshake record type; the tunnel is then served with the
                    // self-signed certificate made at startup, which a client that checks
                    // certificates will refuse.
                    if (s.Peek() == 0x16)
                    {
                        SslStream ssl = new SslStream(s, false);
                        ssl.AuthenticateAsServer(certificate);
                        Loop(new Conn(ssl), host);
                    }
                    else
                        Loop(s, host);
                    return;
                }

                StubRequest q = new StubRequest { Method = parts[0].ToUpperInvariant(), Headers = headers };
                string target = parts[1];
                if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || target.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                {
                    Uri uri = new Uri(target);
                    q.Host = uri.Host;
                    target = uri.PathAndQuery;
                }
                else
                {
                    string h;
                    q.Host = headers.TryGetValue("Host", out h) ? h.Split(':')[0] : tunnelHost ?? "";
                }
                q.Host = q.Host.ToLowerInvariant();
                int qm = target.IndexOf('?');
                q.Path = qm < 0 ? target : target.Substring(0, qm);
                q.Query = qm < 0 ? "" : target.Substring(qm + 1);

                string v;
                if (headers.TryGetValue("Expect", out v) && v.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                    s.WriteAscii("HTTP/1.1 100 Continue\r\n\r\n");
                if (headers.TryGetValue("Transfer-Encoding", out v) && v.IndexOf("chunked", StringComparison.OrdinalIgnoreCase) >= 0)
                    q.Body = s.ReadChunked();
                else if (headers.TryGetValue("Content-Length", out v))
                    q.Body = s.ReadBytes(int.Parse(v));
                else
                    q.Body = new byte[0];

                // HTTP/1.0 closes unless keep-alive is asked for; any other version stays open
                // unless close is asked for.
                bool close = parts[2] == "HTTP/1.0"
                    ? !(headers.TryGetValue("Connection", out v) && v.Equals("keep-alive", StringComparison.OrdinalIgnoreCase))
                    : headers.TryGetValue("Connection", out v) && v.Equals("close", StringComparison.OrdinalIgnoreCase);

                lock (received) received.Add(q);
                StubResponse r = Dispatch(q);
                Console.WriteLine("{0} {1}{2} {3}", q.Method, q.Host, q.Path, r.Status);
                byte[] body = r.Body ?? new byte[0];
                StringBuilder head = new StringBuilder();
                // The reason phrase is the HttpStatusCode name, such as NotFound or
                // SwitchingProtocols, not the standard wording with spaces; a code with no name
                // prints as its number.
                head.Append("HTTP/1.1 ").Append(r.Status).Append(' ').Append((HttpStatusCode)r.Status).Append("\r\n");
                if (r.Upgrade == null)
                {
                    head.Append("Content-Type: ").Append(r.ContentType).Append("\r\n");
                    head.Append("Content-Length: ").Append(body.Length).Append("\r\n");
                    if (close) head.Append("Connection: close\r\n");
                }
                foreach (KeyValuePair<string, string> kv in r.Headers)
                    head.Append(kv.Key).Append(": ").Append(kv.Value).Append("\r\n");
                head.Append("\r\n");
                s.WriteAscii(head.ToString());
                if (q.Method != "HEAD" && r.Upgrade == null) s.Write(body, 0, body.Length);
                s.Flush();
                if (r.Upgrade != null)
                {
                    r.Upgrade(s);
                    return;
                }
                if (close) return;
            }
        }

        StubResponse Dispatch(StubRequest q)
        {
            string[] segments = q.Path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            Route[] all;
            lock (routes) all = routes.ToArray();
            // Routes are tried in the order they were mapped, and the first match answers; a
            // handler that throws gives a JSON 500 with the exception message, and no match gives
            // a JSON 404.
            foreach (Route r in all)
            {
                if (r.Method != null && r.Method != q.Method && !(r.Method == "GET" && q.Method == "HEAD")) continue;
                if (r.Hosts != null && Array.IndexOf(r.Hosts, q.Host) < 0) continue;
                if (!MatchPath(r.Segments, segments, q)) continue;
                try
                {
                    return r.Handler(q);
                }
                catch (Exception e)
                {
                    Console.WriteLine("handler error: " + e);
                    return StubResponse.Json(new { code = "500", msg = e.Message }, 500);
                }
            }
            return StubResponse.Json(new { code = "404", msg = "not found" }, 404);
        }

        static bool MatchPath(string[] template, string[] segments, StubRequest q)
        {
            if (template.Length != segments.Length) return false;
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 0; i < template.Length; i++)
            {
                string t = template[i];
                if (t.StartsWith("{") && t.EndsWith("}"))
                    values[t.Substring(1, t.Length - 2)] = Uri.UnescapeDataString(segments[i]);
                else if (t != segments[i])
                    return false;
            }
            q.RouteValues = values;
            return true;
        }

        static Dictionary<string, string> ReadHeaders(Conn s)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string line;
            while (!string.IsNullOrEmpty(line = s.ReadLine()))
            {
                int colon = line.IndexOf(':');
                if (colon <= 0) continue;
                string name = line.Substring(0, colon).Trim(), value = line.Substring(colon + 1).Trim(), old;
                // A repeated header is joined into one comma-separated value, and a line with no
                // name before a colon is skipped.
                headers[name] = headers.TryGetValue(name, out old) ? old + ", " + value : value;
            }
            return headers;
        }

        static X509Certificate2 MakeCertificate()
        {
            using (ECDsa key = ECDsa.Create(ECCurve.NamedCurves.nistP256))
            {
                // The key and certificate are new on each start, valid from a day back to a year
                // ahead.
                CertificateRequest request = new CertificateRequest("CN=example", key, HashAlgorithmName.SHA256);
                using (X509Certificate2 cert = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)))
                    return X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
            }
        }

        /// <summary>A read-buffered connection stream: lines and bodies are read from the buffer, writes go straight through.
        /// Its async calls run straight through too, so a send is not held up by a pending receive (the base Stream's take turns).</summary>
        sealed class Conn : Stream
        {
            readonly Stream inner;
            readonly byte[] buffer = new byte[16384];
            int pos, len;

            public Conn(Stream inner) { this.inner = inner; }

            bool Fill()
            {
                if (pos < len) return true;
                pos = 0;
                len = inner.Read(buffer, 0, buffer.Length);
                return len > 0;
            }

            public int Peek() { return Fill() ? buffer[pos] : -1; }

            public string ReadLine()
            {
                StringBuilder sb = new StringBuilder();
                while (true)
                {
                    if (!Fill()) return sb.Length > 0 ? sb.ToString() : null;
                    char c = (char)buffer[pos++];
                    if (c == '\n') return sb.ToString().TrimEnd('\r');
                    sb.Append(c);
                }
            }

            public byte[] ReadBytes(int n)
            {
                byte[] b = new byte[n];
                for (int o = 0, k; o < n; o += k)
                    if ((k = Read(b, o, n - o)) == 0) throw new EndOfStreamException();
                return b;
            }

            public byte[] ReadChunked()
            {
                MemoryStream body = new MemoryStream();
                while (true)
                {
                    string size = ReadLine() ?? throw new EndOfStreamException();
                    int n = Convert.ToInt32(size.Split(';')[0].Trim(), 16);
                    if (n == 0)
                    {
                        // Trailer fields after the last chunk are read and dropped.
                        while (!string.IsNullOrEmpty(ReadLine())) { }
                        return body.ToArray();
                    }
                    body.Write(ReadBytes(n), 0, n);
                    ReadLine();
                }
            }

            public void WriteAscii(string text)
            {
                byte[] b = Encoding.ASCII.GetBytes(text);
                inner.Write(b, 0, b.Length);
            }

            public override int Read(byte[] b, int offset, int count)
            {
                if (!Fill()) return 0;
                int k = Math.Min(count, len - pos);
                Buffer.BlockCopy(buffer, pos, b, offset, k);
                pos += k;
                return k;
            }

            public override void Write(byte[] b, int offset, int count) { inner.Write(b, offset, count); }
            public override ValueTask<int> ReadAsync(Memory<byte> b, CancellationToken cancellationToken = default) { return new ValueTask<int>(Read(b.Span)); }
            public override ValueTask WriteAsync(ReadOnlyMemory<byte> b, CancellationToken cancellationToken = default) { inner.Write(b.Span); inner.Flush(); return default; }
            public override void Flush() { inner.Flush(); }
            public override bool CanRead { get { return true; } }
            public override bool CanWrite { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            protected override void Dispose(bool disposing) { if (disposing) inner.Dispose(); base.Dispose(disposing); }
        }
    }
}
