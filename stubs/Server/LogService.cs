// Stand-in for the app's servers: the analytics log collector (uploads are kept in StubServer.Received).
namespace Stubs.Server
{
    public sealed class LogService
    {
        static readonly string[] Hosts = { "log.mediahost.example", "test-log.media-cdn.example" };

        public LogService(StubServer server)
        {
            server.Map("POST", Hosts, "/vrapplog", q => StubResponse.Json(new { code = "200", msg = "success" }));
        }
    }
}
