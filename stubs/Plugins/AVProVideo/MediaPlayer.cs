// Stand-in for AVPro Video: the MediaPlayer component; it drives the platform player and raises the media's events in Update.
using UnityEngine;

namespace RenderHeads.Media.AVProVideo
{
    public class MediaPlayer : MonoBehaviour
    {
        public enum FileLocation
        {
            AbsolutePathOrURL,
        }

        public bool m_AutoStart = true;
        public bool m_Loop = false;

        private MediaPlayerEvent m_events = new MediaPlayerEvent();
        private NullMediaPlayer m_Player = new NullMediaPlayer();
        private bool m_AutoStartTriggered;
        private bool m_EventFired_MetaDataReady;
        private bool m_EventFired_ReadyToPlay;
        private bool m_EventFired_Started;
        private bool m_EventFired_FirstFrameReady;
        private bool m_EventFired_FinishedPlaying;
        private bool m_EventFired_Error;

        public bool DisplayDebugGUI { get; set; }
        public MediaPlayerEvent Events { get { return m_events; } }
        public IMediaControl Control { get { return m_Player; } }
        public IMediaInfo Info { get { return m_Player; } }
        public IMediaProducer TextureProducer { get { return m_Player; } }

        /// <summary>
        /// Unlike AVPro Video, which resolves path against the chosen FileLocation (streaming
        /// assets, persistent data and others), this stub ignores location and passes path on
        /// unchanged.
        /// </summary>
        public bool OpenVideoFromFile(FileLocation location, string path, bool autoPlay = true)
        {
            CloseVideo();
            if (string.IsNullOrEmpty(path))
            {
                Debug.LogError("[AVProVideo] No file path specified");
                return false;
            }
            m_AutoStart = autoPlay;
            m_Player.SetLooping(m_Loop);
            m_Player.OpenVideoFromFile(path);
            return true;
        }

        public void CloseVideo()
        {
            m_Player.CloseVideo();
            m_AutoStartTriggered = false;
            m_EventFired_MetaDataReady = m_EventFired_ReadyToPlay = m_EventFired_Started = false;
            m_EventFired_FirstFrameReady = m_EventFired_FinishedPlaying = m_EventFired_Error = false;
        }

        /// <summary>
        /// Stalled and Unstalled are never raised in this stub, while AVPro Video raises them when
        /// playback stalls and when it goes on again.
        /// </summary>
        void Update()
        {
            m_Player.Update();
            if (m_AutoStart && !m_AutoStartTriggered && m_Player.HasMetaData)
            {
                m_AutoStartTriggered = true;
                m_Player.Play();
            }
            FireOnce(ref m_EventFired_Error, m_Player.GetLastError() != ErrorCode.None, MediaPlayerEvent.EventType.Error);
            FireOnce(ref m_EventFired_MetaDataReady, m_Player.HasMetaData, MediaPlayerEvent.EventType.MetaDataReady);
            FireOnce(ref m_EventFired_ReadyToPlay, m_Player.HasMetaData, MediaPlayerEvent.EventType.ReadyToPlay);
            FireOnce(ref m_EventFired_Started, m_Player.IsPlaying, MediaPlayerEvent.EventType.Started);
            FireOnce(ref m_EventFired_FirstFrameReady, m_Player.GetTextureFrameCount() > 0, MediaPlayerEvent.EventType.FirstFrameReady);
            if (!m_Player.IsFinished)
                m_EventFired_FinishedPlaying = false;
            FireOnce(ref m_EventFired_FinishedPlaying, m_Player.IsFinished, MediaPlayerEvent.EventType.FinishedPlaying);
        }

        private void FireOnce(ref bool fired, bool condition, MediaPlayerEvent.EventType type)
        {
            if (fired || !condition)
                return;
            fired = true;
            m_events.Invoke(this, type, m_Player.GetLastError());
        }
    }
}
