// Stand-in for the Unity engine: WWW and WWWForm, downloading for real.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        const string Forbidden = " @&;:<>=?\"'/\\!#%+$,{}|^[]`";
        readonly WebTransfer m_Transfer;
        AssetBundle m_AssetBundle;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var sent = new Dictionary<string, string>(headers ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
            if (postData != null && !sent.ContainsKey("Content-Type")) sent["Content-Type"] = "application/x-www-form-urlencoded";
            m_Transfer = new WebTransfer(url, postData == null ? "GET" : "POST", postData, sent);
        }

        /// <summary>
        /// Hash and crc are ignored: every call downloads again, with no cache and no CRC check as
        /// in Unity.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc) { return new WWW(url); }

        public override bool keepWaiting { get { return !isDone; } }
        public bool isDone { get { return m_Transfer.isDone; } }
        public float progress { get { return m_Transfer.progress; } }
        public int bytesDownloaded { get { return (int)m_Transfer.received; } }
        public string error { get { return m_Transfer.error; } }
        public byte[] bytes { get { return m_Transfer.bytes; } }
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
        public AssetBundle assetBundle { get { return m_AssetBundle ?? (m_AssetBundle = isDone && error == null ? new AssetBundle(bytes) : null); } }

        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public static string EscapeURL(string s)
        {
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
                if (b == ' ') sb.Append('+');
                else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
                else sb.Append((char)b);
            return sb.ToString();
        }

        public static string UnEscapeURL(string s) { return WebUtility.UrlDecode(s); }
    }

    public class WWWForm
    {
        readonly List<string> m_Fields = new List<string>();

        public void AddField(string fieldName, string value) { m_Fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields)); } }
        public Dictionary<string, string> headers { get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; } }
    }
}
