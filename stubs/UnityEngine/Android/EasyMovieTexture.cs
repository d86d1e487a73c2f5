// Stand-in for the Android side: the headset's video decoder com.EasyMovieTexture.EasyMovieTexture; it decodes nothing.
using System;
using System.IO;

namespace UnityEngine.Android
{
    /// Accepts a source, reports its states as "VRPlayerStatus^..." messages and plays a source of Length ms in real time.
    public class EasyMovieTexture
    {
        /// The length the decoder reports for every source, in ms.
        public static long Length = 120000;
        public const int Width = 1920, Height = 1080;

        string m_Source;
        bool m_Ready, m_Playing, m_Ended;
        long m_Start;
        float m_Since;
        bool m_Looping;
        int m_Error;

        static void Status(string status) { Launcher.Send("VRPlayerStatus^" + status); }

        bool Network { get { return m_Source.StartsWith("http", StringComparison.OrdinalIgnoreCase); } }

        public void NDK_SetFileName(string fileName) { m_Source = fileName; }

        /// A local file must exist; a network source is taken as given. Ready follows, as after the decoder's prepare.
        public bool Load()
        {
            m_Ready = m_Playing = m_Ended = false;
            m_Start = 0;
            m_Error = 0;
            if (string.IsNullOrEmpty(m_Source) || m_Source.StartsWith("file://") && !File.Exists(m_Source.Substring(7)))
            {
                m_Error = (int)MediaError.Unknown;
                return false;
            }
            m_Ready = true;
            Status("Ready");
            return true;
        }

        public void SetLooping(bool looping) { m_Looping = looping; }
        public int GetVideoWidth() { return m_Ready ? Width : 0; }
        public int GetVideoHeight() { return m_Ready ? Height : 0; }

        public void Play(int seek)
        {
            if (!m_Ready) return;
            // As the decoder does: 0 starts from where a seek put it (or over, after the end).
            if (seek != 0 || m_Ended) m_Start = seek;
            m_Since = Time.unscaledTime;
            m_Playing = true;
            m_Ended = false;
            if (Network) { Status("Buffering"); Status("BufferingOff"); }
        }

        public void Pause()
        {
            m_Start = GetSeekPosition();
            m_Playing = false;
        }

        public void RePlay()
        {
            if (!m_Ready || m_Ended) return;
            m_Since = Time.unscaledTime;
            m_Playing = true;
        }

        /// Reaching the end stops the decoder and reports Completion once (or starts over when looping).
        public int GetSeekPosition()
        {
            if (!m_Playing) return (int)m_Start;
            long position = m_Start + (long)((Time.unscaledTime - m_Since) * 1000f);
            if (position < Length) return (int)position;
            if (m_Looping)
            {
                m_Start = 0;
                m_Since = Time.unscaledTime;
                return 0;
            }
            m_Playing = false;
            m_Ended = true;
            m_Start = Length;
            Status("Completion");
            return (int)Length;
        }

        public void SetSeekPosition(int seek)
        {
            if (!m_Ready) return;
            m_Start = Math.Max(0, Math.Min(seek, Length));
            m_Since = Time.unscaledTime;
            m_Ended = false;
            if (Network) Status("Buffering");
            Status("SeekComplete");
            if (Network) Status("BufferingOff");
        }

        public bool IsUpdateFrame() { return m_Playing; }
        public long GetDuration() { return m_Ready ? Length : 0; }
        public int GetCurrentSeekPercent() { return m_Ready ? 100 : 0; }
        public float GetVideoOutputFramesPerSecond() { return m_Playing ? 30f : 0f; }
        public int GetError() { return m_Error; }
        public int GetErrorExtra() { return m_Error == 0 ? 0 : (int)MediaError.IO; }

        public void UnLoad()
        {
            m_Ready = m_Playing = m_Ended = false;
            m_Start = 0;
        }

        public void Destroy() { UnLoad(); }

        /// android.media.MediaPlayer's error codes.
        enum MediaError { Unknown = 1, IO = -1004 }
    }
}
