// Stand-in for the app's servers: theatre environments (scene lists by config point, environment bundles sent as files) and interactive (branching) programmes, from Data/scenes.json.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Stubs.Server
{
    /// <summary>
    /// GET .../scene/listByConfigPointCode?configPointCode= answers the point's scenes;
    /// GET res.mediahost.example/scene/{bundle} sends the bundle's bytes (its size from the file,
    /// its bytes fixed by its name) at a steady rate; GET /newVR-service/dynaprogram/findByCode?code=
    /// answers the programme's script (start node, nodes with their media and children).
    /// </summary>
    public sealed class SceneService
    {
        const int Piece = 16 << 10, PieceMillis = 10;

        readonly JsonObject data;

        public SceneService(StubServer server)
        {
            data = JsonNode.Parse(File.ReadAllText(Path.Combine(server.DataDir, "scenes.json"))).AsObject();
            server.Map("GET", null, "/newVR-service/appservice/scene/listByConfigPointCode", SceneList);
            server.Map("GET", new[] { "res.mediahost.example" }, "/scene/{bundle}", Bundle);
            server.Map("GET", null, "/newVR-service/dynaprogram/findByCode", Programme);
        }

        StubResponse SceneList(StubRequest q)
        {
            JsonNode list = data["sceneLists"][q.Param("configPointCode") ?? ""];
            if (list == null) return StubResponse.Json(new JsonObject { ["code"] = "404", ["msg"] = "no such config point" });
            return StubResponse.Json(new JsonObject { ["code"] = "200", ["msg"] = "success", ["data"] = new JsonObject { ["sceneList"] = list.DeepClone() } });
        }

        StubResponse Programme(StubRequest q)
        {
            JsonNode programme = data["interactive"][q.Param("code") ?? ""];
            if (programme == null) return StubResponse.Json(new JsonObject { ["code"] = "404", ["msg"] = "not found" });
            return StubResponse.Json(new JsonObject { ["code"] = "200", ["msg"] = "success", ["data"] = programme.DeepClone() });
        }

        StubResponse Bundle(StubRequest q)
        {
            string name = q.RouteValues["bundle"];
            JsonNode size = data["bundles"][name];
            if (size == null) return new StubResponse { Status = 404, ContentType = "text/plain", Body = Encoding.UTF8.GetBytes("no such bundle") };
            byte[] bytes = new byte[(int)size];
            new Random(BitConverter.ToInt32(SHA256.HashData(Encoding.UTF8.GetBytes(name)), 0)).NextBytes(bytes);
            if (q.Method == "HEAD") return new StubResponse { ContentType = "application/octet-stream", Body = bytes };
            StubResponse r = new StubResponse();
            r.Headers["Content-Type"] = "application/octet-stream";
            r.Headers["Content-Length"] = bytes.Length.ToString();
            r.Upgrade = s =>
            {
                for (int o = 0; o < bytes.Length; o += Piece)
                {
                    s.Write(bytes, o, Math.Min(Piece, bytes.Length - o));
                    s.Flush();
                    Thread.Sleep(PieceMillis);
                }
            };
            return r;
        }
    }
}
