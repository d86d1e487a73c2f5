// Stand-in for the Android side: the headset's media library (com.dorvera.tools.LocalMediaTool), read from a folder of video files.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine.Android
{
    public static class LocalMediaTool
    {
        static string s_MediaFolder;
        /// The launcher's list of imported videos, path → entry, kept while it runs.
        static readonly Dictionary<string, JsonObject> s_Imported = new Dictionary<string, JsonObject>();

        /// The folder the library lists (the test or the start sets it; a new folder starts with nothing imported); null lists nothing.
        public static string MediaFolder
        {
            get { return s_MediaFolder; }
            set { s_MediaFolder = value; lock (s_Imported) s_Imported.Clear(); }
        }

        public static void InitConfigure() { }

        public static int GetLocalMediaItemNum() { return Files().Length; }

        /// "id^path^title^size": ids count from 1 in file name order, the title is the file name without extension, the size in bytes.
        public static string GetLocalMediaItemInfo(int index)
        {
            FileInfo file = new FileInfo(Files()[index]);
            return (index + 1) + "^" + file.FullName + "^" + Path.GetFileNameWithoutExtension(file.Name) + "^" + file.Length;
        }

        /// Makes the covers that are missing (persistentDataPath/CoverFolder/LocalMedia<id>.png, a plain grey picture:
        /// nothing is decoded) and reports each as "LoadThumbNail^<id>"; answers how many it made.
        public static int GetLocalMediaThumbnailAsyc()
        {
            string folder = Path.Combine(Application.persistentDataPath, "CoverFolder");
            Directory.CreateDirectory(folder);
            int made = 0;
            for (int i = 0; i < Files().Length; i++)
            {
                string cover = Path.Combine(folder, "LocalMedia" + (i + 1) + ".png");
                if (File.Exists(cover)) continue;
                File.WriteAllBytes(cover, GreyPng(160, 90));
                Launcher.Send("LoadThumbNail^" + (i + 1));
                made++;
            }
            return made;
        }

        /// The launcher's "operation_localvideo": 0 lists the imported videos whose files are still there, 1 imports the
        /// given ones, 2 removes them from the list (the files stay); answered as "operation_localvideo_callback".
        internal static void OperateLocalVideo(string dataType, string jsonData)
        {
            JsonObject request = JsonNode.Parse(jsonData).AsObject();
            int operation = (int)request["operation"];
            JsonObject reply = new JsonObject { ["operation"] = operation };
            lock (s_Imported)
            {
                IEnumerable<JsonObject> given = (request["localVideoModelList"] as JsonArray ?? new JsonArray()).Select(v => v.AsObject());
                if (operation == 0)
                {
                    foreach (string gone in s_Imported.Keys.Where(p => !File.Exists(p)).ToList()) s_Imported.Remove(gone);
                    reply["localVideoModelList"] = new JsonArray(s_Imported.Values.Select(v => v.DeepClone()).ToArray());
                }
                else if (operation == 1)
                    foreach (JsonObject video in given) s_Imported[(string)video["path"]] = (JsonObject)video.DeepClone();
                else if (operation == 2)
                    foreach (JsonObject video in given) s_Imported.Remove((string)video["path"]);
                if (operation != 0) reply["result"] = true;
            }
            Launcher.Send("operation_localvideo_callback^" + dataType + "^" + reply.ToJsonString());
        }

        static string[] Files()
        {
            if (MediaFolder == null || !Directory.Exists(MediaFolder)) return new string[0];
            return Directory.GetFiles(MediaFolder).OrderBy(f => f, System.StringComparer.Ordinal).ToArray();
        }

        static byte[] GreyPng(int width, int height)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(Enumerable.Repeat((byte)128, width * 3).ToArray()); }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            Chunk(png, "IHDR", Be(width).Concat(Be(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
            s.Write(Be(data.Length));
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            s.Write(Be((int)~crc));
        }

        static byte[] Be(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
    }
}
