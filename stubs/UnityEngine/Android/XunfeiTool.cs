// Stand-in for the Android side: the launcher's voice dictation, which answers with the recognised text as the plugin message "ListenMessage".
namespace UnityEngine.Android
{
    /// StartLinsten opens the microphone and the launcher sends back what was said; StopLinsten closes it.
    public static class XunfeiTool
    {
        /// What the headset's microphone hears next; empty is silence, which sends nothing.
        public static string Speech = "";

        public static bool Listening { get; private set; }

        public static void StartLinsten()
        {
            Listening = true;
            if (!string.IsNullOrEmpty(Speech)) Launcher.Send("ListenMessage^" + Speech);
        }

        public static void StopLinsten() { Listening = false; }
    }
}
