// Stand-in for the app's servers: one received request, with its query and form fields.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace Stubs.Server
{
    public sealed class StubRequest
    {
        public string Method;
        public string Host;
        public string Path;
        public string Query;
        public Dictionary<string, string> Headers;
        public byte[] Body;
        public Dictionary<string, string> RouteValues;
        Dictionary<string, string> fields;

        public string BodyText { get { return Encoding.UTF8.GetString(Body); } }

        /// <summary>A field from the query string or from a url-encoded or multipart form body; null when absent.</summary>
        public string Param(string name)
        {
            // Query and body fields share one dictionary that is filled on the first call, so a
            // body field replaces a query field of the same name, and a repeated name keeps only
            // its last value.
            if (fields == null)
            {
                fields = new Dictionary<string, string>();
                AddEncoded(Query);
                string type;
                Headers.TryGetValue("Content-Type", out type);
                type = type ?? "";
                if (type.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
                    AddMultipart(type.Substring(type.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase) + 9).Trim('"'));
                else if (type.Length == 0 || type.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
                    AddEncoded(BodyText);
            }
            string value;
            return fields.TryGetValue(name, out value) ? value : null;
        }

        void AddEncoded(string text)
        {
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                fields[WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
        }

        void AddMultipart(string boundary)
        {
            foreach (string part in BodyText.Split("--" + boundary))
            {
                int split = part.IndexOf("\r\n\r\n");
                if (split < 0) continue;
                string name = null;
                foreach (string p in part.Substring(0, split).Split(';', '\n'))
                    if (p.Trim().StartsWith("name=")) name = p.Trim().Substring(5).Trim('\r', '"');
                string value = part.Substring(split + 4);
                if (name != null) fields[name] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
            }
        }
    }
}
