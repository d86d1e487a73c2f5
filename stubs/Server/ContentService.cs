// Stand-in for the app's servers: the content service (for now, the scene download-URL prefix).
using System.IO;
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
        }
    }
}
