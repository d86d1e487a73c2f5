// Stand-in for the app's servers: the lottery host (user/auth, lottery/time, lottery/start), the live configuration and logo calls of the content host, and the logo images.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Stubs.Server
{
    /// <summary>
    /// From Data/lottery.json. user/auth takes a signed-in access token and hands out a session
    /// cookie; lottery/start needs that cookie and draws the programme's outcomes in turn for each
    /// user (after the last one it starts again). Signatures are accepted as given but must be there.
    /// </summary>
    public sealed class LotteryService
    {
        static readonly string[] Hosts = { "api.vrportal.example", "api-test.vrportal.example", "vrapi.vr-portal.example" };
        const string Root = "/newVR-service/appservice";

        readonly StubServer server;
        readonly JsonObject data;
        readonly object gate = new object();
        readonly Dictionary<string, JsonObject> liveConfig = new Dictionary<string, JsonObject>();
        readonly Dictionary<string, AccountService.User> sessions = new Dictionary<string, AccountService.User>();
        readonly Dictionary<string, int> drawn = new Dictionary<string, int>();

        public LotteryService(StubServer server)
        {
            this.server = server;
            data = JsonNode.Parse(File.ReadAllText(Path.Combine(server.DataDir, "lottery.json"))).AsObject();
            foreach (KeyValuePair<string, JsonNode> c in data["liveConfig"].AsObject())
                liveConfig[c.Key] = c.Value.AsObject();
            server.Map("GET", Hosts, "/user/auth", Auth);
            server.Map("GET", Hosts, "/lottery/time", q => Signed(q) ?? Status(1, new JsonObject
            {
                ["countdown"] = ((int)data["countdown"]).ToString(), ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString()
            }));
            server.Map("GET", Hosts, "/lottery/start", Draw);
            server.Map("GET", null, Root + "/live/getLiveConfigByCode", q =>
            {
                JsonObject c;
                lock (gate) liveConfig.TryGetValue(q.Param("code") ?? "", out c);
                return c == null ? Answer("404", "no such live", null) : Answer("200", "success", c.DeepClone());
            });
            server.Map("GET", null, Root + "/liveProgram/getLiveOps", Ops);
            server.Map("GET", null, Root + "/program/getProgramOps", Ops);
            byte[] logo = File.ReadAllBytes(Path.Combine(server.DataDir, "logo.png"));
            server.Map("GET", new[] { "img.mediahost.example" }, "/logo/{file}", q => new StubResponse { ContentType = "image/png", Body = logo });
        }

        /// <summary>Switches a live programme's lottery and bullet comments, as its operators do.</summary>
        public void SetLive(string code, int lottery, int danmu)
        {
            lock (gate) liveConfig[code] = new JsonObject { ["lottery"] = lottery, ["danmu"] = danmu };
        }

        StubResponse Signed(StubRequest q)
        {
            return string.IsNullOrEmpty(q.Param("sign")) ? Status(-1003, null) : null;
        }

        StubResponse Auth(StubRequest q)
        {
            StubResponse bad = Signed(q);
            if (bad != null) return bad;
            AccountService.Session s = server.Accounts.Find(q.Param("accesstoken"));
            if (s == null) return Status(-2025, null);
            string sid = Guid.NewGuid().ToString("N");
            lock (gate) sessions[sid] = s.user;
            StubResponse r = Status(1, new JsonObject
            {
                ["memberdata"] = new JsonObject { ["uid"] = s.user.heliosid, ["whaleyuid"] = s.user.heliosid, ["nickname"] = s.user.username, ["mobile"] = s.user.mobile, ["avatar"] = s.user.avatar }
            });
            r.Headers["Set-Cookie"] = "lottery_sid=" + sid + "; Path=/";
            return r;
        }

        StubResponse Draw(StubRequest q)
        {
            StubResponse bad = Signed(q);
            if (bad != null) return bad;
            string cookie;
            q.Headers.TryGetValue("Cookie", out cookie);
            string sid = (cookie ?? "").Split(';').Select(x => x.Trim()).Where(x => x.StartsWith("lottery_sid=")).Select(x => x.Substring(12)).FirstOrDefault();
            AccountService.User user;
            int n;
            lock (gate)
            {
                if (sid == null || !sessions.TryGetValue(sid, out user)) return Status(-2025, null);
                string key = user.heliosid + "/" + q.Param("sortid");
                drawn.TryGetValue(key, out n);
                drawn[key] = n + 1;
            }
            JsonArray draws = data["draws"].AsArray();
            if ((string)draws[n % draws.Count] != "win")
                return Status(0, new JsonObject { ["msg"] = "no prize this time" });
            JsonObject prize = (JsonObject)data["prize"].DeepClone();
            prize["uid"] = user.heliosid;
            prize["nickname"] = user.username;
            prize["sortid"] = q.Param("sortid");
            prize["action"] = q.Param("action");
            return Status(1, new JsonObject { ["prizedata"] = prize });
        }

        StubResponse Ops(StubRequest q)
        {
            JsonNode ops = data["ops"][q.Param("code") ?? ""];
            return ops == null ? Answer("404", "no such programme", null) : Answer("200", "success", ops.DeepClone());
        }

        static StubResponse Status(int status, JsonObject fields)
        {
            JsonObject o = fields ?? new JsonObject();
            o["status"] = status;
            return StubResponse.Json(o);
        }

        static StubResponse Answer(string code, string msg, JsonNode data)
        {
            return StubResponse.Json(new JsonObject { ["code"] = code, ["msg"] = msg, ["data"] = data });
        }
    }
}
