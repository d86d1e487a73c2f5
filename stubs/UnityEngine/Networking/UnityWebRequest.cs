// Stand-in for the Unity engine: UnityWebRequest and its download handlers, downloading for real.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        WebTransfer m_Transfer;
        internal DownloadHandler m_DownloadHandler;

        public string url { get; set; }
        public bool isDone { get { return m_Transfer != null && m_Transfer.isDone; } }
        public string error { get { return m_Transfer?.error; } }

        public static UnityWebRequest GetAssetBundle(string uri) { return new UnityWebRequest { url = uri, m_DownloadHandler = new DownloadHandlerAssetBundle() }; }

        public AsyncOperation Send()
        {
            m_Transfer = new WebTransfer(url, "GET", null, null, () => { if (m_DownloadHandler != null) m_DownloadHandler.m_Data = m_Transfer.bytes; });
            return new AsyncOperation { m_IsDone = () => isDone, m_Progress = () => m_Transfer.progress };
        }
    }

    public class DownloadHandler
    {
        internal byte[] m_Data;
    }

    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        AssetBundle m_AssetBundle;

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            var handler = www.m_DownloadHandler as DownloadHandlerAssetBundle;
            if (handler == null || !www.isDone || www.error != null) return null;
            return handler.m_AssetBundle ?? (handler.m_AssetBundle = new AssetBundle(handler.m_Data));
        }
    }
}
