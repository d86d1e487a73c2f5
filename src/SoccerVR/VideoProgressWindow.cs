/*
 * Create takes the video as its parameter and hooks the slider. Each frame, when a player with a
 * positive duration exists, Update sets the slider to position over duration and writes both
 * times. A user change of the slider seeks to that fraction of the duration, while the updating
 * flag keeps Update's own slider writes from seeking.
 */
using UnityEngine;
using UnityEngine.UI;
using VideoPlayer;

namespace SoccerVR
{
    /// <summary>
    /// A replay's progress bar: follows the stream's position, and a moved slider seeks it.
    /// </summary>
    public class VideoProgressWindow : UIWindow
    {
        public Slider Progress;
        public Text CurTime;
        public Text TotalTime;

        public VideoInterface VideoInstance;

        private bool updating;

        public override void Create(object param)
        {
            VideoInstance = param as VideoInterface;
            OnStart();
        }

        public void OnStart()
        {
            if (Progress == null)
                return;
            // Removing first keeps repeated calls from adding OnSeek twice.
            Progress.onValueChanged.RemoveListener(OnSeek);
            Progress.onValueChanged.AddListener(OnSeek);
        }

        void Update()
        {
            IVideoPlayer player = VideoInstance != null ? VideoInstance.VideopPlayer : null;
            if (player == null || player.TotalDuration <= 0)
                return;
            // Setting Progress.value raises onValueChanged synchronously, so OnSeek checks this
            // flag to ignore it.
            updating = true;
            if (Progress != null)
                Progress.value = (float)player.CurPos() / player.TotalDuration;
            updating = false;
            if (CurTime != null)
                CurTime.text = FormatTime(player.CurPos());
            if (TotalTime != null)
                TotalTime.text = FormatTime(player.TotalDuration);
        }

        void OnSeek(float value)
        {
            if (updating || VideoInstance == null || VideoInstance.VideopPlayer == null)
                return;
            // For example, 0.25 of a 200000 ms video seeks to 50000 ms.
            VideoInstance.VideopPlayer.SeekPos((long)(value * VideoInstance.VideopPlayer.TotalDuration));
        }

        static string FormatTime(long ms)
        {
            long s = ms / 1000;
            // Hours, minutes, seconds: 3725000 ms gives 01:02:05.
            return string.Format("{0:00}:{1:00}:{2:00}", s / 3600, s / 60 % 60, s % 60);
        }

        protected override void OnShow()
        {
        }

        protected override void OnHide()
        {
        }
    }
}
