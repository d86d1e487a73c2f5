// Stand-in for the app's servers: the show host (guest/user auth, room entry, comments) and its Socket.IO message service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Stubs.Server
{
    /// <summary>
    /// room/comein hands out this server's own address as the message service; sockets join a room
    /// with the "login" event, and each comment posted to room/danmaku is pushed to that room's sockets.
    /// The sign-in (user/auth) keeps the account's access token as the client's session cookie, which a
    /// guest sign-in clears; a comment is sent by the account of the token its request carries, and one
    /// with none (a guest, not logged in) or from a user banned in the room is refused.
    /// </summary>
    public sealed class ShowService
    {
        static readonly string[] Hosts = { "showapi.example", "showapi-test.example", "showapi-dev.example" };

        sealed class Client
        {
            public WebSocket Socket;
            public string RoomId;
            public string Uid;
        }

        readonly List<Client> clients = new List<Client>();
        readonly HashSet<string> banned = new HashSet<string>();
        int nextUid = 1000;

        public ShowService(StubServer server)
        {
            server.Map("GET", Hosts, "/user/guest_auth", q => Member("guest" + Interlocked.Increment(ref nextUid), "guest", ""));
            server.Map("GET", Hosts, "/user/auth", q => string.IsNullOrEmpty(q.Param("accesstoken")) ? StubResponse.Json(new { status = -2001 }) : Member("user-" + q.Param("accesstoken"), "user", q.Param("accesstoken")));
            server.Map("GET", Hosts, "/room/comein", q => q.Param("sid") == null ? StubResponse.Json(new { status = -2001 }) : StubResponse.Json(new
            {
                status = 0,
                roomauth = "auth-" + q.Param("sid"),
                msgservice = new { serid = "1", livemax = 1000, host = "127.0.0.1", port = server.Port },
                roomdata = new { roomid = "video-" + q.Param("sid") },
            }));
            server.Map("POST", Hosts, "/room/danmaku", q =>
            {
                string token;
                q.Headers.TryGetValue("Cookie", out token);
                token = token == null ? "" : token.Split(';').Select(c => c.Trim()).Where(c => c.StartsWith("accesstoken=")).Select(c => c.Substring(12)).FirstOrDefault() ?? "";
                if (token == "") return StubResponse.Json(new { status = -2002 });
                string sender = "user-" + token;
                lock (banned)
                    if (banned.Contains(q.Param("roomid") + "/" + sender)) return StubResponse.Json(new { status = -2005 });
                object comment = new { status = 1, danmakudata = new { message = q.Param("message"), uid = sender, nickname = "", type = 0, color = "#ffffff" } };
                Push(q.Param("roomid"), "danmaku", comment);
                return StubResponse.Json(comment);
            });
            server.Map("GET", null, "/socket.io", Open);
        }

        /// <summary>Rooms that sockets have logged in to, with the uid each logged in with.</summary>
        public KeyValuePair<string, string>[] Logins
        {
            get
            {
                List<KeyValuePair<string, string>> all = new List<KeyValuePair<string, string>>();
                lock (clients)
                    foreach (Client c in clients)
                        if (c.RoomId != null) all.Add(new KeyValuePair<string, string>(c.RoomId, c.Uid));
                return all.ToArray();
            }
        }

        /// <summary>Sends the event ("danmaku", "notice", "disnotice", "userbanned") to every socket logged in to the room.</summary>
        public void Push(string roomId, string ev, object data)
        {
            byte[] packet = Encoding.UTF8.GetBytes("42" + JsonSerializer.Serialize(new object[] { ev, data }, StubResponse.Options));
            Client[] all;
            lock (clients) all = clients.ToArray();
            foreach (Client c in all)
                if (c.RoomId == roomId) Send(c, packet);
        }

        /// <summary>An admin mutes the user in the room for the given seconds: the room is told, and the user's comments are refused.</summary>
        public void Ban(string roomId, string uid, int seconds)
        {
            lock (banned) banned.Add(roomId + "/" + uid);
            Push(roomId, "userbanned", new { uid = uid, nickName = uid, type = "1", roomId = roomId, duration = seconds, message = uid + " 被管理员禁言" });
        }

        /// <summary>The member's data, with the access token as the session cookie (cleared for a guest).</summary>
        static StubResponse Member(string uid, string name, string accesstoken)
        {
            StubResponse r = StubResponse.Json(new { status = 0, memberdata = new { uid = uid, nickname = name, level = 1, exp = 0, whaleyuid = uid } });
            r.Headers["Set-Cookie"] = "accesstoken=" + accesstoken + "; Path=/" + (accesstoken == "" ? "; Max-Age=0" : "");
            return r;
        }

        StubResponse Open(StubRequest q)
        {
            string key;
            if (!q.Headers.TryGetValue("Sec-WebSocket-Key", out key)) return StubResponse.Json(new { code = "400" }, 400);
            StubResponse r = new StubResponse { Status = 101 };
            r.Headers["Upgrade"] = "websocket";
            r.Headers["Connection"] = "Upgrade";
            r.Headers["Sec-WebSocket-Accept"] = Convert.ToBase64String(SHA1.HashData(Encoding.ASCII.GetBytes(key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11")));
            r.Upgrade = Run;
            return r;
        }

        void Run(Stream stream)
        {
            Client c = new Client { Socket = WebSocket.CreateFromStream(stream, true, null, Timeout.InfiniteTimeSpan) };
            string sid = Guid.NewGuid().ToString("N");
            lock (clients) clients.Add(c);
            using (Timer ping = new Timer(_ => Send(c, Encoding.ASCII.GetBytes("2")), null, 25000, 25000))
            {
                try
                {
                    Send(c, Encoding.UTF8.GetBytes("0{\"sid\":\"" + sid + "\",\"upgrades\":[],\"pingInterval\":25000,\"pingTimeout\":20000,\"maxPayload\":1000000}"));
                    string text;
                    while ((text = Receive(c.Socket)) != null)
                    {
                        if (text == "2") Send(c, Encoding.ASCII.GetBytes("3"));
                        else if (text.StartsWith("40")) Send(c, Encoding.UTF8.GetBytes("40{\"sid\":\"" + sid + "\"}"));
                        else if (text.StartsWith("42"))
                        {
                            JsonElement e = JsonDocument.Parse(text.Substring(2)).RootElement;
                            if (e[0].GetString() == "login" && e.GetArrayLength() > 1)
                            {
                                c.Uid = e[1].GetProperty("uid").GetString();
                                c.RoomId = e[1].GetProperty("roomid").GetString();
                            }
                        }
                    }
                    c.Socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None).GetAwaiter().GetResult();
                }
                catch (WebSocketException) { }
                catch (IOException) { }
                finally
                {
                    lock (clients) clients.Remove(c);
                }
            }
        }

        static string Receive(WebSocket socket)
        {
            MemoryStream text = new MemoryStream();
            byte[] buffer = new byte[4096];
            while (true)
            {
                WebSocketReceiveResult r = socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).GetAwaiter().GetResult();
                if (r.MessageType == WebSocketMessageType.Close) return null;
                text.Write(buffer, 0, r.Count);
                if (r.EndOfMessage) return Encoding.UTF8.GetString(text.ToArray());
            }
        }

        static void Send(Client c, byte[] packet)
        {
            lock (c)
            {
                try { c.Socket.SendAsync(new ArraySegment<byte>(packet), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult(); }
                catch (WebSocketException) { }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }
        }
    }
}
