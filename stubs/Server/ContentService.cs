// Stand-in for the app's servers: the content service (channels, recommend pages, scene download-URL prefix).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Stubs.Server
{
    /// <summary>Answers on any host (the content host is chosen by the caller's request class), from Data/content.json.</summary>
    public sealed class ContentService
    {
        const string Root = "/newVR-service/appservice";
        readonly JsonObject content;

        public ContentService(StubServer server)
        {
            content = JsonNode.Parse(File.ReadAllText(Path.Combine(server.DataDir, "content.json"))).AsObject();
            server.Map("GET", null, Root + "/scene/getDownloadUrlPrefix", q => StubResponse.Json(new { code = "200", msg = "success", data = (string)content["downloadUrlPrefix"] }));
            MapUserRoutes(server);
            // The launcher version ends these paths; it is empty before the settings have named it.
            foreach (string ver in new[] { "/{ver}", "" })
            {
                server.Map("GET", null, Root + "/arrangeTree/findAll/newlaunch/launcher" + ver, q => Ok(new JsonObject { ["children"] = content["channels"].DeepClone() }));
                server.Map("GET", null, Root + "/recommendPage/findPageByCode/{code}/launcher" + ver, q => RecommendPage(q.RouteValues["code"]));
            }
            server.Map("GET", null, Root + "/arrangeTree/elements", q =>
            {
                string link = (string)content["treeNodes"][q.Param("code") ?? ""];
                return Ok(new JsonObject { ["content"] = link == null ? new JsonArray() : new JsonArray(new JsonObject { ["linkId"] = link }) });
            });
        }

        static StubResponse Ok(JsonNode data)
        {
            return StubResponse.Json(new JsonObject { ["code"] = "200", ["msg"] = "success", ["data"] = data });
        }

        JsonObject Program(string code)
        {
            return content["programs"].AsArray().Select(p => p.AsObject()).FirstOrDefault(p => (string)p["code"] == code);
        }

        /// <summary>A page of one area whose tiles are the catalogue's programs, linked by their kind.</summary>
        StubResponse RecommendPage(string code)
        {
            JsonNode page = content["recommendPages"][code];
            if (page == null) return StubResponse.Json(new JsonObject { ["code"] = "404", ["msg"] = "no such page" });
            JsonArray tiles = new JsonArray();
            foreach (JsonNode c in page["elements"].AsArray())
            {
                JsonObject p = Program((string)c);
                tiles.Add(new JsonObject
                {
                    ["code"] = "tile_" + (string)c,
                    ["name"] = p["displayName"].DeepClone(),
                    ["newPicUrl"] = "http://img.mediahost.example/pic/" + (string)c + ".png",
                    ["linkArrangeType"] = "linkarrangetype_" + (string)p["linkType"],
                    ["linkArrangeValue"] = (string)c,
                    ["videoUrl"] = p["videoUrl"]?.DeepClone(),
                    ["videoType"] = p["videoType"].DeepClone(),
                    ["isChargeable"] = p["isChargeable"].DeepClone(),
                    ["price"] = p["price"].DeepClone()
                });
            }
            JsonObject area = new JsonObject { ["layout"] = page["layout"].DeepClone(), ["recommendElements"] = tiles };
            return Ok(new JsonObject { ["name"] = page["name"].DeepClone(), ["recommendAreas"] = new JsonArray(area) });
        }

        // Per-user state kept while the server runs: viewing history (by uid, else the device id) and follows ("user|cpCode").
        readonly Dictionary<string, List<JsonObject>> histories = new Dictionary<string, List<JsonObject>>();
        readonly HashSet<string> follows = new HashSet<string>();
        int lastHistoryId;

        /// <summary>History, program detail, search by title, publishers and follows; the recommended publishers' page comes before the other recommend pages.</summary>
        void MapUserRoutes(StubServer server)
        {
            foreach (string ver in new[] { "/{ver}", "" })
                server.Map("GET", null, Root + "/recommendPage/findPageByCode/tuijian_guanzhu/launcher" + ver, q => Locked(() => Ok(new JsonObject
                {
                    ["recommendAreas"] = new JsonArray(new JsonObject { ["recommendElements"] = new JsonArray(Publishers().Select(p => (JsonNode)new JsonObject
                    {
                        ["cpInfo"] = CpInfo(p), ["cpFollow"] = follows.Contains(q.Param("uid") + "|" + (string)p["code"]) ? 1 : 0
                    }).ToArray()) })
                })));
            server.Map("POST", null, Root + "/userHistory/add", q => Locked(() =>
            {
                List<JsonObject> list = History(q);
                JsonObject p = Program(q.Param("programCode"));
                list.RemoveAll(h => (string)h["programCode"] == q.Param("programCode"));
                list.Insert(0, new JsonObject
                {
                    ["id"] = ++lastHistoryId, ["programCode"] = q.Param("programCode"), ["programType"] = q.Param("programType"),
                    ["programName"] = p == null ? "" : (string)p["displayName"], ["programImgUrl"] = "http://img.mediahost.example/pic/" + q.Param("programCode") + ".png",
                    ["playTime"] = int.Parse(q.Param("playTime") ?? "0"), ["playStatus"] = int.Parse(q.Param("playStatus") ?? "0"),
                    ["totalPlayTime"] = int.Parse(q.Param("totalPlayTime") ?? "0"), ["programStatus"] = p == null ? 0 : 1
                });
                return Ok(null);
            }));
            server.Map("POST", null, Root + "/userHistory/pageSearch", q => Locked(() =>
            {
                List<JsonObject> list = History(q);
                int page = int.Parse(q.Param("page") ?? "0"), size = Math.Max(1, int.Parse(q.Param("size") ?? "10"));
                return Ok(new JsonObject
                {
                    ["content"] = new JsonArray(list.Skip(page * size).Take(size).Select(h => h.DeepClone()).ToArray()),
                    ["totalPages"] = (list.Count + size - 1) / size, ["totalElements"] = list.Count
                });
            }));
            server.Map("POST", null, Root + "/userHistory/delByIds", q => Locked(() =>
            {
                string[] ids = (q.Param("delIds") ?? "").Split(',');
                History(q).RemoveAll(h => ids.Contains(h["id"].ToString()));
                return Ok(null);
            }));
            server.Map("POST", null, Root + "/userHistory/del", q => Locked(() => { History(q).Clear(); return Ok(null); }));
            server.Map("GET", null, Root + "/program/findByCode", q => Locked(() =>
            {
                JsonObject p = Program(q.Param("code"));
                if (p == null) return StubResponse.Json(new JsonObject { ["code"] = "404", ["msg"] = "no such program" });
                JsonObject cp = Publishers().FirstOrDefault(c => c["programs"].AsArray().Any(x => (string)x == (string)p["code"]));
                string video = (string)p["videoType"];
                JsonObject d = Tile(p);
                d["description"] = p["description"].DeepClone();
                d["type"] = p["programType"].DeepClone();
                d["price"] = p["price"].DeepClone();
                d["duration"] = p["duration"]?.DeepClone();
                d["cpCode"] = cp == null ? "" : (string)cp["code"];
                d["isFollow"] = cp != null && follows.Contains(q.Param("uid") + "|" + (string)cp["code"]) ? 1 : 0;
                d["mediaDtos"] = new JsonArray(new JsonObject
                {
                    ["playUrl"] = p["videoUrl"]?.DeepClone(), ["renderType"] = video == "vr" ? "360_2D" : video == "3d" ? "PLANE_3D_LR" : "PLANE_2D",
                    ["resolution"] = "HD", ["source"] = video == "vr" ? "vr" : "wasu", ["videoType"] = video.ToUpperInvariant()
                });
                return Ok(d);
            }));
            server.Map("GET", null, Root + "/search/bytitle", q =>
            {
                string key = (q.Param("keyWord") ?? "").Trim();
                JsonNode[] found = content["programs"].AsArray().Where(p => key.Length > 0 && ((string)p["displayName"]).IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
                    .Select(p => (JsonNode)new JsonObject
                    {
                        ["code"] = p["code"].DeepClone(), ["display_name"] = p["displayName"].DeepClone(),
                        ["small_pic"] = "http://img.mediahost.example/pic/" + (string)p["code"] + ".png", ["program_type"] = p["linkType"].DeepClone()
                    }).ToArray();
                return Ok(new JsonObject { ["status"] = "ok", ["message"] = found.Length + " found", ["useTime"] = "1", ["program"] = new JsonArray(found) });
            });
            server.Map("POST", null, Root + "/cprel/follow", q => Locked(() =>
            {
                string code = q.Param("cpCode");
                if (!Publishers().Any(c => (string)c["code"] == code)) return StubResponse.Json(new JsonObject { ["code"] = "404", ["msg"] = "no such publisher" });
                if (q.Param("status") == "1") follows.Add(q.Param("userId") + "|" + code);
                else follows.Remove(q.Param("userId") + "|" + code);
                return StubResponse.Json(new JsonObject { ["code"] = "200", ["msg"] = "success" });
            }));
            server.Map("GET", null, Root + "/cprel/myfollow", q => Locked(() =>
            {
                int page = int.Parse(q.Param("page") ?? "0"), size = Math.Max(1, int.Parse(q.Param("size") ?? "20"));
                JsonNode[] list = Publishers().Where(c => follows.Contains(q.Param("userId") + "|" + (string)c["code"])).Select(c => (JsonNode)CpInfo(c)).ToArray();
                if (list.Length == 0) return Ok(new JsonObject());
                return Ok(new JsonObject { ["cpList"] = new JsonArray(list.Skip(page * size).Take(size).Select(c => c.DeepClone()).ToArray()), ["total"] = list.Length });
            }));
            server.Map("GET", null, Root + "/program/findByCpCode", q => Locked(() =>
            {
                JsonObject cp = Publishers().FirstOrDefault(c => (string)c["code"] == q.Param("cpCode"));
                IEnumerable<JsonObject> list = cp == null ? Enumerable.Empty<JsonObject>() : cp["programs"].AsArray().Select(x => Program((string)x)).Where(p => p != null);
                if (q.Param("sortCol") == "playCount") list = list.OrderByDescending(p => Plays((string)p["code"]));
                int page = int.Parse(q.Param("page") ?? "0"), size = Math.Max(1, int.Parse(q.Param("size") ?? "50"));
                JsonNode[] programs = list.Skip(page * size).Take(size).Select(p => (JsonNode)Tile(p)).ToArray();
                return Ok(new JsonObject { ["programs"] = new JsonArray(programs), ["total"] = list.Count() });
            }));
        }

        StubResponse Locked(Func<StubResponse> answer)
        {
            lock (follows) lock (histories) return answer();
        }

        IEnumerable<JsonObject> Publishers()
        {
            return content["publishers"].AsArray().Select(c => c.AsObject());
        }

        List<JsonObject> History(StubRequest q)
        {
            string user = q.Param("uid") ?? q.Param("devideId") ?? "";
            if (!histories.ContainsKey(user)) histories[user] = new List<JsonObject>();
            return histories[user];
        }

        /// <summary>How many viewers have the program in their history.</summary>
        int Plays(string code)
        {
            return histories.Values.Count(l => l.Any(h => (string)h["programCode"] == code));
        }

        JsonObject CpInfo(JsonObject cp)
        {
            string code = (string)cp["code"];
            return new JsonObject
            {
                ["id"] = cp["id"].DeepClone(), ["code"] = code, ["name"] = cp["name"].DeepClone(), ["available"] = 1, ["info"] = cp["info"].DeepClone(),
                ["headPic"] = cp["headPic"].DeepClone(), ["backgroundPic"] = "",
                ["fansCount"] = (int)cp["fansCount"] + follows.Count(f => f.EndsWith("|" + code)), ["createTime"] = 1500000000000L, ["updateTime"] = 1500000000000L
            };
        }

        JsonObject Tile(JsonObject p)
        {
            string code = (string)p["code"];
            JsonObject cp = Publishers().FirstOrDefault(c => c["programs"].AsArray().Any(x => (string)x == code));
            return new JsonObject
            {
                ["code"] = code, ["displayName"] = p["displayName"].DeepClone(), ["videoType"] = p["videoType"].DeepClone(), ["isChargeable"] = p["isChargeable"].DeepClone(),
                ["cpCode"] = cp == null ? "" : (string)cp["code"], ["smallPic"] = "http://img.mediahost.example/pic/" + code + ".png",
                ["bigPic"] = "http://img.mediahost.example/pic/" + code + ".png", ["stat"] = new JsonObject { ["playCount"] = Plays(code) }
            };
        }
    }
}
