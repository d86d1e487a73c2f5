// Stand-in for the app's servers: SoccerVR's data service (welcome data, and one match's initial, real-time and pushed data) from Data/soccer.json.
using System;
using System.IO;
using System.Text.Json.Nodes;

namespace Stubs.Server
{
    /// <summary>
    /// GET /sport/Data/&lt;path&gt; answers {Code, Msg, Data} with the file's node at that path:
    /// WelcomeData for anyone, GameInformation/... only for ?MatchID= of the file's match. The
    /// push history (GameInformation/RealTime/Push) is the array of {Path, Ts, Data} so far.
    /// </summary>
    public sealed class SoccerService
    {
        static readonly string[] Hosts = { "vrtest-api.example" };

        readonly JsonObject data;

        public SoccerService(StubServer server)
        {
            data = JsonNode.Parse(File.ReadAllText(Path.Combine(server.DataDir, "soccer.json"))).AsObject();
            string path = "/sport/Data";
            for (int depth = 1; depth <= 6; depth++)
            {
                path += "/{s" + depth + "}";
                server.Map("GET", Hosts, path, Answer);
            }
            // Every team logo address answers the one picture in Data/logo.png.
            byte[] logo = File.ReadAllBytes(Path.Combine(server.DataDir, "logo.png"));
            server.Map("GET", new[] { "img.soccer.example" }, "/team/{file}", q => new StubResponse { ContentType = "image/png", Body = logo });
        }

        StubResponse Answer(StubRequest q)
        {
            string[] segments = q.Path.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (segments[2] != "WelcomeData" && q.Param("MatchID") != data["MatchID"].ToString())
                return StubResponse.Json(new { Code = 404, Msg = "no such match" });
            JsonNode node = data;
            for (int i = 2; i < segments.Length && node != null; i++)
                node = node is JsonObject ? node[segments[i]] : null;
            if (node == null)
                return StubResponse.Json(new { Code = 404, Msg = "no data" });
            return StubResponse.Json(new { Code = 200, Msg = "success", Data = node });
        }
    }
}
