// Stand-in for the app's servers: the video store that cached films download from (HEAD, ranged GET, sent at a steady rate).
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Stubs.Server
{
    public sealed class MediaService
    {
        const int Size = 1 << 20, Piece = 16 << 10, PieceMillis = 10;

        public MediaService(StubServer server)
        {
            server.Map("GET", new[] { "vod.media-cdn.example" }, "/vod/{name}", Serve);
        }

        /// <summary>The bytes of a stored video: 1 MiB, fixed by its name.</summary>
        public static byte[] Video(string name)
        {
            byte[] bytes = new byte[Size];
            new Random(BitConverter.ToInt32(SHA256.HashData(Encoding.UTF8.GetBytes(name)), 0)).NextBytes(bytes);
            return bytes;
        }

        static StubResponse Serve(StubRequest q)
        {
            byte[] video = Video(q.RouteValues["name"]);
            if (q.Method == "HEAD") return new StubResponse { ContentType = "video/mp4", Body = video };
            long from = 0;
            string range;
            if (q.Headers.TryGetValue("Range", out range) && range.StartsWith("bytes=") && range.EndsWith("-"))
                from = long.Parse(range.Substring(6, range.Length - 7));
            if (from >= video.Length) return new StubResponse { Status = 416, Body = new byte[0] };
            StubResponse r = new StubResponse { Status = from > 0 ? 206 : 200 };
            r.Headers["Content-Type"] = "video/mp4";
            r.Headers["Content-Length"] = (video.Length - from).ToString();
            if (from > 0) r.Headers["Content-Range"] = "bytes " + from + "-" + (video.Length - 1) + "/" + video.Length;
            r.Upgrade = s =>
            {
                for (long o = from; o < video.Length; o += Piece)
                {
                    s.Write(video, (int)o, (int)Math.Min(Piece, video.Length - o));
                    s.Flush();
                    Thread.Sleep(PieceMillis);
                }
            };
            return r;
        }
    }
}
