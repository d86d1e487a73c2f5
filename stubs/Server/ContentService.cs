// Stand-in for the app's servers: the content service (channels, recommend pages, programme/live/arrange/package details, publisher follows, viewing history, scene download-URL prefix).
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
        /// <summary>Viewing history by user id (or device id for a guest), newest first, kept while the server runs.</summary>
        readonly Dictionary<string, List<JsonObject>> history = new Dictionary<string, List<JsonObject>>();

        public ContentService(StubServer server)
        {
            content = JsonNode.Parse(File.ReadAllText(Path.Combine(server.DataDir, "content.json"))).AsObject();
            server.Map("GET", null, Root + "/scene/getDownloadUrlPrefix", q => StubResponse.Json(new { code = "200", msg = "success", data = (string)content["downloadUrlPrefix"] }));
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
            server.Map("POST", null, Root + "/userHistory/add", AddHistory);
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
                o["mediaDtos"] = new JsonArray(new JsonObject { ["source"] = vr ? "vr" : "wasu", ["renderType"] = vr ? "360_2d" : "plane_" + (string)p["videoType"], ["resolution"] = "hd", ["playUrl"] = p["videoUrl"].DeepClone() });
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
                        ["medias"] = new JsonArray(new JsonObject { ["code"] = code + "_" + ++n, ["playUrl"] = e["playUrl"].DeepClone() })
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

        /// <summary>A program's entry replaces its earlier one and goes to the top of that viewer's history.</summary>
        StubResponse AddHistory(StubRequest q)
        {
            string code = q.Param("programCode");
            if (string.IsNullOrEmpty(code)) return StubResponse.Json(new JsonObject { ["code"] = "400", ["msg"] = "programCode missing" });
            JsonObject entry = new JsonObject
            {
                ["programCode"] = code,
                ["programType"] = q.Param("programType"),
                ["playStatus"] = int.Parse(q.Param("playStatus") ?? "0"),
                ["playTime"] = int.Parse(q.Param("playTime") ?? "0"),
                ["totalPlayTime"] = int.Parse(q.Param("totalPlayTime") ?? "0")
            };
            List<JsonObject> list = History(q.Param("uid") ?? q.Param("devideId") ?? "");
            lock (list)
            {
                list.RemoveAll(e => (string)e["programCode"] == code);
                list.Insert(0, entry);
            }
            return Ok(null);
        }

        /// <summary>One viewer's history, newest first.</summary>
        public List<JsonObject> History(string viewer)
        {
            lock (history)
            {
                List<JsonObject> list;
                if (!history.TryGetValue(viewer, out list)) history[viewer] = list = new List<JsonObject>();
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
    }
}
