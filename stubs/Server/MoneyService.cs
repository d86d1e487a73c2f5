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
        readonly Dictionary<string, JsonObject> redeemCodes = new Dictionary<string, JsonObject>();
        readonly Dictionary<string, string> redeemedBy = new Dictionary<string, string>();
        readonly HashSet<string> freeViews = new HashSet<string>();

        public MoneyService(StubServer server)
        {
            JsonObject money = JsonNode.Parse(File.ReadAllText(Path.Combine(server.DataDir, "money.json"))).AsObject();
            foreach (KeyValuePair<string, JsonNode> c in money["coins"].AsObject())
                coins[c.Key] = (int)c.Value;
            foreach (KeyValuePair<string, JsonNode> c in money["coupons"].AsObject())
                coupons[c.Key] = c.Value.AsArray().Select(x => x.AsObject()).ToList();
            foreach (KeyValuePair<string, JsonNode> c in money["redeemCodes"].AsObject())
                redeemCodes[c.Key] = c.Value.AsObject();
            server.Map("GET", Hosts, Report + "/mivetixCurrency/userAmount", q =>
            {
                int amount;
                lock (gate) coins.TryGetValue(q.Param("uid") ?? "", out amount);
                return Answer("200", "success", amount);
            });
            server.Map("POST", Hosts, Report + "/mivetixCurrency/sendUserPayMsg", SendLink);
            server.Map("POST", Hosts, Report + "/userCoupon/couponList", CouponPage);
            server.Map("POST", Hosts, Report + "/redeemCode/userDoRedeem", Redeem);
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
            // A device has a paid live programme's free minutes once: its first check answers true, later ones false.
            server.Map("GET", Hosts, "/newVR-service/appservice/liveProgram/freeViewCheck", q =>
            {
                if (string.IsNullOrEmpty(q.Param("code")) || string.IsNullOrEmpty(q.Param("deviceno")))
                    return Answer("400", "code or deviceno missing", null);
                bool first;
                lock (gate) first = freeViews.Add(q.Param("deviceno") + "|" + q.Param("code"));
                return Answer("200", "success", new { result = first, msg = first ? "" : "free view used" });
            });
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

        /// A code gives its coupon once: the user's list gains it, a second try says who redeemed it.
        StubResponse Redeem(StubRequest q)
        {
            string uid = q.Param("uid"), code = (q.Param("redeemCode") ?? "").ToUpperInvariant();
            if (string.IsNullOrEmpty(uid)) return Redeemed("400", "001", "uid missing", null);
            if (string.IsNullOrEmpty(q.Param("sign"))) return Redeemed("400", "014", "sign missing", null);
            if (code == "") return Redeemed("400", "032", "redeemCode missing", null);
            lock (gate)
            {
                JsonObject offer;
                if (!redeemCodes.TryGetValue(code, out offer)) return Redeemed("400", "033", "redeemCode not found", null);
                string by;
                if (redeemedBy.TryGetValue(code, out by))
                    return by == uid ? Redeemed("400", "034", "redeemed by this user", null) : Redeemed("400", "035", "redeemed by another user", null);
                List<JsonObject> mine;
                if (!coupons.TryGetValue(uid, out mine)) coupons[uid] = mine = new List<JsonObject>();
                if (mine.Any(c => (string)c["relatedCode"] == (string)offer["relatedCode"])) return Redeemed("400", "036", "coupon owned already", null);
                JsonObject coupon = (JsonObject)offer.DeepClone();
                coupon["couponCode"] = "CP" + (2000 + coupons.Values.Sum(x => x.Count));
                coupon["couponSource"] = "redeemCode";
                coupon["couponSourceCode"] = code;
                coupon["couponStatus"] = 0;
                coupon["createTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                mine.Insert(0, coupon);
                redeemedBy[code] = uid;
                return Redeemed("200", "000", "success", coupon.DeepClone());
            }
        }

        static StubResponse Redeemed(string code, string subCode, string msg, object data)
        {
            return StubResponse.Json(new { code, subCode, msg, data });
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
