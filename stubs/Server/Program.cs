// Stand-in for the app's servers: console entry, `--port N` (0 picks a free port) and `--seconds N` (default: until killed).
using System;
using System.Threading;

namespace Stubs.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8899, seconds = 0;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--seconds") seconds = int.Parse(args[i + 1]);
            }
            StubServer server = StubServer.Start(port);
            Console.WriteLine("listening on " + server.Url);
            Thread.Sleep(seconds > 0 ? seconds * 1000 : Timeout.Infinite);
            server.Stop();
        }
    }
}
