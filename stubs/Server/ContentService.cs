// // Stand-in for the app's servers: the content service (channels, recommend pages, programme/live/arrange/package details, publisher follows, viewing history, search, scene download-URL prefix).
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
        readonly HashSet<string> follows = new HashSet<string>();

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
            server.Map("GET", null, Root + "/program/findByCode", q => Program(q.Param("code")) == null ? NotFound() : Ok(Detail(q.Param("code"), q.Param("uid"))));
            server.Map("GET", null, Root + "/liveProgram/findByCode", q => Program(q.Param("code")) == null ? NotFound() : Ok(Live(q.Param("code"))));
            server.Map("GET", null, Root + "/arrangeTree/findTreeNodeCode/{code}", q => ArrangeNode(q.RouteValues["code"]));
            server.Map("GET", null, Root + "/pack/findByCode", Pack);
            server.Map("POST", null, Root + "/cprel/follow", Follow);
        }

        static StubResponse NotFound()
        {
            return StubResponse.Json(new JsonObject { ["code"] = "404", ["msg"] = "not found" });
        }

        JsonObject Publisher(string code)
        {
            return content["publishers"].AsArray().Select(p => p.AsObject()).FirstOrDefault(p => (string)p["code"] == code);
        }

        static string Pic(string code, string kind)
        {
            return "http://img.mediahost.example/pic/" + code + kind + ".png";
        }

        /// <summary>A programme's detail: catalogue fields, its publisher with this user's follow, its media, and a series' episodes.</summary>
        JsonObject Detail(string code, string uid)
        {
            JsonObject p = Program(code);
            JsonObject d = (content["details"][code] ?? new JsonObject()).AsObject();
            string cp = (string)d["cpCode"] ?? "";
            JsonObject o = new JsonObject
            {
                ["code"] = code, ["displayName"] = p["displayName"].DeepClone(), ["description"] = p["description"].DeepClone(),
                ["videoType"] = p["videoType"].DeepClone(), ["type"] = p["programType"].DeepClone(),
                ["isChargeable"] = p["isChargeable"].DeepClone(), ["price"] = p["price"].DeepClone(),
                ["duration"] = p["duration"]?.DeepClone() ?? 0, ["freeTime"] = 0,
                ["area"] = d["area"]?.DeepClone(), ["age"] = d["age"]?.DeepClone(), ["director"] = d["director"]?.DeepClone(),
                ["actors"] = d["actors"]?.DeepClone(), ["score"] = d["score"]?.DeepClone() ?? 0,
                ["smallPic"] = Pic(code, ""), ["bigPic"] = Pic(code, "_big"), ["stat"] = new JsonObject { ["playCount"] = d["playCount"]?.DeepClone() ?? 0 },
                ["cpCode"] = cp
            };
            JsonObject publisher = Publisher(cp);
            if (publisher != null)
            {
                lock (follows)
                {
                    o["name"] = publisher["name"].DeepClone();
                    o["headPic"] = publisher["headPic"].DeepClone();
                    o["fansCount"] = (int)publisher["fansCount"] + follows.Count(f => f.EndsWith("|" + cp));
                    o["isFollow"] = follows.Contains(uid + "|" + cp) ? 1 : 0;
                }
            }
            bool vr = (string)p["videoType"] == "vr";
            if (p["videoUrl"] != null)
                o["mediaDtos"] = new JsonArray(new JsonObject { ["source"] = vr ? "vr" : "wasu", ["renderType"] = vr ? "360_2d" : p["renderType"].DeepClone(), ["resolution"] = "hd", ["playUrl"] = p["videoUrl"].DeepClone() });
            if (d["download"] != null && (bool)d["download"])
                o["downloadDtos"] = new JsonArray(new JsonObject { ["downloadUrl"] = p["videoUrl"].DeepClone(), ["renderType"] = "360_2D", ["videoType"] = "2D", ["parentCode"] = code, ["isAnalysis"] = 0 });
            if (d["episodes"] != null)
            {
                JsonArray series = new JsonArray();
                int n = 0;
                foreach (JsonNode e in d["episodes"].AsArray())
                    series.Add(new JsonObject
                    {
                        ["displayName"] = e["displayName"].DeepClone(), ["videoType"] = "moretv_2d", ["status"] = 1,
                        ["medias"] = new JsonArray(new JsonObject { ["code"] = code + "_" + ++n, ["playUrl"] = e["playUrl"].DeepClone(), ["isChargeable"] = e["isChargeable"]?.DeepClone() ?? 0 })
                    });
                o["totalEpisode"] = series.Count;
                o["curEpisode"] = series.Count;
                o["pics"] = Pic(code, "_big");
                o["series"] = series;
            }
            return o;
        }

        JsonObject Live(string code)
        {
            JsonObject p = Program(code);
            JsonObject d = (content["details"][code] ?? new JsonObject()).AsObject();
            return new JsonObject
            {
                ["code"] = code, ["displayName"] = p["displayName"].DeepClone(), ["programType"] = p["programType"].DeepClone(),
                ["videoType"] = p["videoType"].DeepClone(), ["isChargeable"] = p["isChargeable"].DeepClone(), ["price"] = p["price"].DeepClone(),
                ["poster"] = Pic(code, "_big"), ["pic"] = Pic(code, ""), ["address"] = d["address"]?.DeepClone(),
                ["liveStatus"] = d["liveStatus"]?.DeepClone() ?? 0, ["beginTime"] = d["beginTime"]?.DeepClone() ?? 0,
                ["liveMediaDtos"] = new JsonArray(new JsonObject { ["source"] = "live", ["renderType"] = "360_2d", ["resolution"] = "hd", ["playUrl"] = p["videoUrl"]?.DeepClone() })
            };
        }

        /// <summary>An arrange node: with a big image it is a brand zone; its elements are the catalogue's programmes.</summary>
        StubResponse ArrangeNode(string code)
        {
            JsonNode node = content["arrangeNodes"][code];
            if (node == null) return NotFound();
            JsonArray elements = new JsonArray();
            foreach (JsonNode c in node["elements"].AsArray())
            {
                JsonObject p = Program((string)c);
                elements.Add(new JsonObject
                {
                    ["code"] = code + "_" + (string)c, ["itemName"] = p["displayName"].DeepClone(), ["picUrl"] = Pic((string)c, ""),
                    ["videoUrl"] = p["videoUrl"]?.DeepClone(), ["videoType"] = p["videoType"].DeepClone(), ["linkId"] = (string)c,
                    ["programType"] = (string)p["linkType"] == "live" ? "live" : (string)p["linkType"] == "moretvprogram" ? "moretv_tv" : "recorded",
                    ["isChargeable"] = p["isChargeable"].DeepClone(), ["price"] = p["price"].DeepClone()
                });
            }
            return Ok(new JsonObject
            {
                ["name"] = node["name"].DeepClone(), ["bigImageUrl"] = node["bigImageUrl"]?.DeepClone() ?? "",
                ["introduction"] = node["introduction"]?.DeepClone(), ["arrangeTreeElements"] = elements
            });
        }

        /// <summary>A content package and one page of its items (page from 0).</summary>
        StubResponse Pack(StubRequest q)
        {
            string code = q.Param("code") ?? "";
            JsonNode pack = content["packs"][code];
            JsonObject p = Program(code);
            int page, size;
            if (pack == null || p == null) return NotFound();
            if (!int.TryParse(q.Param("page"), out page) || !int.TryParse(q.Param("size"), out size) || page < 0 || size < 1)
                return StubResponse.Json(new JsonObject { ["code"] = "400", ["msg"] = "page or size invalid" });
            JsonArray items = new JsonArray();
            foreach (JsonNode c in pack["items"].AsArray().Skip(page * size).Take(size))
            {
                JsonObject e = Program((string)c);
                items.Add(new JsonObject
                {
                    ["contentCode"] = (string)c, ["contentType"] = "recorded", ["displayName"] = e["displayName"].DeepClone(),
                    ["packCode"] = code, ["pic"] = Pic((string)c, ""), ["price"] = e["price"].DeepClone(), ["videoType"] = e["videoType"].DeepClone()
                });
            }
            return Ok(new JsonObject
            {
                ["pack"] = new JsonObject
                {
                    ["code"] = code, ["displayName"] = p["displayName"].DeepClone(), ["pic"] = Pic(code, "_big"), ["description"] = p["description"].DeepClone(),
                    ["price"] = p["price"].DeepClone(), ["type"] = pack["type"].DeepClone(), ["isChargeable"] = p["isChargeable"].DeepClone()
                },
                ["items"] = new JsonObject { ["content"] = items, ["totalElements"] = pack["items"].AsArray().Count, ["number"] = page, ["size"] = size }
            });
        }

        /// <summary>status 1 follows the publisher for the user, 0 unfollows; kept while the server runs.</summary>
        StubResponse Follow(StubRequest q)
        {
            string user = q.Param("userId"), cp = q.Param("cpCode"), status = q.Param("status");
            if (string.IsNullOrEmpty(user) || Publisher(cp) == null || (status != "0" && status != "1"))
                return StubResponse.Json(new JsonObject { ["code"] = "400", ["msg"] = "userId, cpCode or status invalid" });
            lock (follows)
            {
                if (status == "1") follows.Add(user + "|" + cp);
                else follows.Remove(user + "|" + cp);
            }
            return StubResponse.Json(new JsonObject { ["code"] = "200", ["msg"] = "success" });
        }

        /// <summary>One viewer's history, newest first.</summary>
        public List<JsonObject> History(string viewer)
        {
            lock (histories)
            {
                List<JsonObject> list;
                if (!histories.TryGetValue(viewer, out list)) histories[viewer] = list = new List<JsonObject>();
                return list;
            }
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

        // Per-user viewing history (by uid, else the device id), kept while the server runs.
        readonly Dictionary<string, List<JsonObject>> histories = new Dictionary<string, List<JsonObject>>();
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

        /// <summary>The publishers a user follows.</summary>
        HashSet<string> Follows(string user)
        {
            string prefix = (user ?? "") + "|";
            lock (follows) return new HashSet<string>(follows.Where(f => f.StartsWith(prefix)).Select(f => f.Substring(prefix.Length)));
        }

        int Fans(string code)
        {
            lock (follows) return follows.Count(f => f.EndsWith("|" + code));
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
                ["fansCount"] = (int)cp["fansCount"] + Fans(code), ["createTime"] = 1500000000000L, ["updateTime"] = 1500000000000L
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
