// Stand-in for the Android side: the headset's screen recorder and its storage query.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.Android
{
    /// The screen recorder: it keeps its parameters, whether it records, and the files it was asked to record into.
    public static class MediaProjector
    {
        public static int[] Parameters;
        public static readonly List<string> Files = new List<string>();
        static bool s_Recording;

        public static void initParameter(int width, int height, int bitrate, int framerate, int interval, int dpi) { Parameters = new[] { width, height, bitrate, framerate, interval, dpi }; }
        public static void startRecord(string filePath) { Files.Add(filePath); s_Recording = true; }
        public static void stopRecord() { s_Recording = false; }
        public static bool isRecording() { return s_Recording; }
    }

    public static class LocalApplicationTool
    {
        /// Free bytes on the storage that holds the app's persistent folder.
        public static long getSDAvailableSize() { return new DriveInfo(Path.GetFullPath(Application.persistentDataPath)).AvailableFreeSpace; }
    }

    /// The launcher's render activity, which reaches the speech recogniser (XunfeiTool).
    public class RenderActivity
    {
        public static RenderActivity currentInstance = new RenderActivity();

        public void StartLinsten() { XunfeiTool.StartLinsten(); }
        public void StopLinsten() { XunfeiTool.StopLinsten(); }
    }
}
