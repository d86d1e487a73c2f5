// Stand-in for the app's servers: the content service (channels, recommend pages, scene download-URL prefix).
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
            server.Map("GET", null, Root + "/program/findByCode", q =>
            {
                JsonObject p = Program(q.Param("code") ?? "");
                return p == null ? StubResponse.Json(new JsonObject { ["code"] = "404", ["msg"] = "no such program" }) : Ok(p.DeepClone());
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
    }
}
