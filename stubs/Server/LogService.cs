// Stand-in for the app's servers: the analytics log collector (uploads are kept in StubServer.Received) and the live programmes' start/stop reports.
using System.Collections.Generic;
using System.Linq;

namespace Stubs.Server
{
    public sealed class LogService
    {
        static readonly string[] Hosts = { "log.mediahost.example", "test-log.media-cdn.example" };
        /// <summary>The devices watching each programme: a start report (type 1) adds the device, a stop report (type 0) takes it away.</summary>
        readonly Dictionary<string, HashSet<string>> watching = new Dictionary<string, HashSet<string>>();

        public LogService(StubServer server)
        {
            server.Map("POST", Hosts, "/vrapplog", q => StubResponse.Json(new { code = "200", msg = "success" }));
            server.Map("POST", null, "/newVR-report-service/report/statDataUpload", Report);
        }

        StubResponse Report(StubRequest q)
        {
            string code = q.Param("code"), device = q.Param("deviceNo") ?? "";
            if (string.IsNullOrEmpty(code)) return StubResponse.Json(new { code = "400", msg = "code missing" });
            lock (watching)
            {
                HashSet<string> devices;
                if (!watching.TryGetValue(code, out devices)) watching[code] = devices = new HashSet<string>();
                if (q.Param("type") == "1") devices.Add(device);
                else devices.Remove(device);
            }
            return StubResponse.Json(new { code = "200", msg = "success" });
        }

        /// <summary>The devices now watching a programme.</summary>
        public string[] Watching(string code)
        {
            lock (watching)
            {
                HashSet<string> devices;
                return watching.TryGetValue(code, out devices) ? devices.ToArray() : new string[0];
            }
        }
    }
}
