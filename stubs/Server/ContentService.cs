// Stand-in for the app's servers: the content service (channels, recommend pages, scene download-URL prefix).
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
            server.Map("POST", null, Root + "/userHistory/add", AddHistory);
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
