// Stand-in for the app's servers: coins (balance, top-up link by SMS), coupons, payment and the lottery.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Nodes;

namespace Stubs.Server
{
    /// <summary>
    /// Balances come from Data/money.json (an unknown user has none). The top-up link goes to a
    /// mobile at most once in 30 s. Answers use the content envelope {code, msg, data}, code "200" on success.
    /// </summary>
    public sealed class MoneyService
    {
        static readonly string[] Hosts = { "api.mediahost.example", "vrtest-api.media-cdn.example" };
        const string Report = "/newVR-report-service";

        readonly object gate = new object();
        readonly Dictionary<string, int> coins = new Dictionary<string, int>();
        readonly Dictionary<string, DateTime> linkSent = new Dictionary<string, DateTime>();

        public MoneyService(StubServer server)
        {
            JsonObject money = JsonNode.Parse(File.ReadAllText(Path.Combine(server.DataDir, "money.json"))).AsObject();
            foreach (KeyValuePair<string, JsonNode> c in money["coins"].AsObject())
                coins[c.Key] = (int)c.Value;
            server.Map("GET", Hosts, Report + "/mivetixCurrency/userAmount", q =>
            {
                int amount;
                lock (gate) coins.TryGetValue(q.Param("uid") ?? "", out amount);
                return Answer("200", "success", amount);
            });
            server.Map("POST", Hosts, Report + "/mivetixCurrency/sendUserPayMsg", SendLink);
        }

        StubResponse SendLink(StubRequest q)
        {
            string mobile = q.Param("mobileNum");
            if (string.IsNullOrEmpty(mobile))
                return Answer("400", "mobileNum missing", null);
            lock (gate)
            {
                DateTime last;
                int wait = linkSent.TryGetValue(mobile, out last) ? 30 - (int)(DateTime.UtcNow - last).TotalSeconds : 0;
                if (wait > 0)
                    return Answer("429", "sent already, retry in " + wait + " s", wait);
                linkSent[mobile] = DateTime.UtcNow;
            }
            return Answer("200", "success", 30);
        }

        static StubResponse Answer(string code, string msg, object data)
        {
            return StubResponse.Json(new { code, msg, data });
        }
    }
}
