// Stand-in for the Android side: the headset's screen recorder, its storage query and its speech recogniser.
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

    /// The speech recogniser (iFlytek): it only keeps whether it listens; the recognised text comes back as the
    /// launcher's "ListenMessage^text" message, which a host or test sends.
    public static class XunfeiTool
    {
        public static bool Listening;

        public static void StartLinsten() { Listening = true; }
        public static void StopLinsten() { Listening = false; }
    }

    /// The launcher's render activity, which reaches the same recogniser.
    public class RenderActivity
    {
        public static RenderActivity currentInstance = new RenderActivity();

        public void StartLinsten() { XunfeiTool.StartLinsten(); }
        public void StopLinsten() { XunfeiTool.StopLinsten(); }
    }
}
