// Stand-in for AVPro Video: the event that MediaPlayer raises on each change of the media's state.
using UnityEngine.Events;

namespace RenderHeads.Media.AVProVideo
{
    [System.Serializable]
    public class MediaPlayerEvent : UnityEvent<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>
    {
        public enum EventType
        {
            MetaDataReady,
            ReadyToPlay,
            Started,
            FirstFrameReady,
            FinishedPlaying,
            Error,
            Stalled,
            Unstalled,
        }
    }
}
