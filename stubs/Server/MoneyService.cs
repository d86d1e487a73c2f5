// Stand-in for the app's servers: coins (balance, top-up link by SMS), coupons, payment and the lottery.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Stubs.Server
{
    /// <summary>
    /// Balances and coupons come from Data/money.json (an unknown user has none). The top-up link
    /// goes to a mobile at most once in 30 s. Coupon lists are paged from 0. Answers use the content envelope {code, msg, data}, code "200" on success.
    /// </summary>
    public sealed class MoneyService
    {
        static readonly string[] Hosts = { "api.mediahost.example", "vrtest-api.media-cdn.example" };
        const string Report = "/newVR-report-service";

        readonly object gate = new object();
        readonly Dictionary<string, int> coins = new Dictionary<string, int>();
        readonly Dictionary<string, List<JsonObject>> coupons = new Dictionary<string, List<JsonObject>>();
        readonly Dictionary<string, DateTime> linkSent = new Dictionary<string, DateTime>();

        public MoneyService(StubServer server)
        {
            JsonObject money = JsonNode.Parse(File.ReadAllText(Path.Combine(server.DataDir, "money.json"))).AsObject();
            foreach (KeyValuePair<string, JsonNode> c in money["coins"].AsObject())
                coins[c.Key] = (int)c.Value;
            foreach (KeyValuePair<string, JsonNode> c in money["coupons"].AsObject())
                coupons[c.Key] = c.Value.AsArray().Select(x => x.AsObject()).ToList();
            server.Map("GET", Hosts, Report + "/mivetixCurrency/userAmount", q =>
            {
                int amount;
                lock (gate) coins.TryGetValue(q.Param("uid") ?? "", out amount);
                return Answer("200", "success", amount);
            });
            server.Map("POST", Hosts, Report + "/mivetixCurrency/sendUserPayMsg", SendLink);
            server.Map("POST", Hosts, Report + "/userCoupon/couponList", CouponPage);
            server.Map("GET", Hosts, "/newVR-service/appservice/coupon/findByCode", q =>
            {
                JsonObject c;
                lock (gate) c = coupons.Values.SelectMany(x => x).FirstOrDefault(x => (string)x["couponCode"] == q.Param("code"));
                return c == null ? Answer("400", "coupon not found", null) : Answer("200", "success", new { relatedCode = (string)c["relatedCode"], relatedType = (string)c["relatedType"] });
            });
            // Nothing is bought through this stand-in, so every goods check answers unpaid.
            server.Map("POST", Hosts, Report + "/order/goodsPayed", q => string.IsNullOrEmpty(q.Param("goodsNo"))
                ? Answer("400", "goodsNo missing", null)
                : Answer("200", "success", new { result = false, goodsType = q.Param("goodsType"), goodsNo = q.Param("goodsNo") }));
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

        StubResponse CouponPage(StubRequest q)
        {
            int page, size;
            if (!int.TryParse(q.Param("page"), out page) || !int.TryParse(q.Param("size"), out size) || page < 0 || size < 1)
                return Answer("400", "page or size invalid", null);
            List<JsonObject> all;
            lock (gate) coupons.TryGetValue(q.Param("uid") ?? "", out all);
            all = all ?? new List<JsonObject>();
            List<JsonObject> content = all.Skip(page * size).Take(size).ToList();
            int totalPages = (all.Count + size - 1) / size;
            return Answer("200", "success", new
            {
                content, totalElements = all.Count, totalPages, number = page, size, numberOfElements = content.Count,
                first = page == 0, last = page >= totalPages - 1
            });
        }

        static StubResponse Answer(string code, string msg, object data)
        {
            return StubResponse.Json(new { code, msg, data });
        }
    }
}
