// Stand-in for the app's servers: one answer to send back (or a takeover of the connection, e.g. a websocket upgrade).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Stubs.Server
{
    public sealed class StubResponse
    {
        public static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();
        /// <summary>When set, only the status line and Headers are written, then this runs on the connection, which closes when it returns.</summary>
        public Action<Stream> Upgrade;

        public static StubResponse Json(object value, int status = 200)
        {
            return new StubResponse { Status = status, Body = JsonSerializer.SerializeToUtf8Bytes(value, Options) };
        }
    }
}
