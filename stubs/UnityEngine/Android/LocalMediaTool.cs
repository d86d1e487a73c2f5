// Stand-in for the Android side: the headset's media library (com.dorvera.tools.LocalMediaTool), read from a folder of video files.
using System.IO;
using System.Linq;

namespace UnityEngine.Android
{
    public static class LocalMediaTool
    {
        /// The folder the library lists (the test or the start sets it); null lists nothing.
        public static string MediaFolder;

        public static void InitConfigure() { }

        public static int GetLocalMediaItemNum() { return Files().Length; }

        /// "id^path^title^size": ids count from 1 in file name order, the title is the file name without extension, the size in bytes.
        public static string GetLocalMediaItemInfo(int index)
        {
            FileInfo file = new FileInfo(Files()[index]);
            return (index + 1) + "^" + file.FullName + "^" + Path.GetFileNameWithoutExtension(file.Name) + "^" + file.Length;
        }

        static string[] Files()
        {
            if (MediaFolder == null || !Directory.Exists(MediaFolder)) return new string[0];
            return Directory.GetFiles(MediaFolder).OrderBy(f => f, System.StringComparer.Ordinal).ToArray();
        }
    }
}
