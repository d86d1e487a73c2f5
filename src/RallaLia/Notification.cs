namespace RallaLia
{
    /// <summary>
    /// Event keys of the cinema's control window. Keys with a sender elsewhere take the sender's key:
    /// 71 and 72 are the play and pause requests that VRPlayer, APPMessageOperate, CinemaProgressEx
    /// and PayMediaWarningManager post.
    /// </summary>
    public class Notification
    {
        public static readonly int PLAYGIF = "PLAYGIF".GetHashCode();
        public static readonly int MOVIEEND = NotificationDefine.MOVIE_END;
        public static readonly int GearVRResume = NotificationDefine.UNITY_RESUME;
        public static readonly int GearVRStop = NotificationDefine.UNITY_PAUSE;
        public static readonly int CHANGE_QUALITY_NOTICE = NotificationDefine.SET_NEXT_QUALITY_SUCCESS;
        public static readonly int ON_CINEMA_START = NotificationDefine.SET_RESET_UI;
        public static readonly int PAUSE_OR_PLAY_STATE_BACK = "PAUSE_OR_PLAY_STATE_BACK".GetHashCode();
        public static readonly int PLAY_GAZE_CLICK_CINEMA_EVENT = 71;
        public static readonly int PAUSE_GAZE_CLICK_CINEMA_EVENT = 72;
        public static readonly int ON_CINEMA_VOLUME_UI_CHANGE = "ON_CINEMA_VOLUME_UI_CHANGE".GetHashCode();
        public static readonly int ON_CINEMA_VEDIO_PLAY = "ON_CINEMA_VEDIO_PLAY".GetHashCode();
        public static readonly int ON_CINEMA_VEDIO_PAUSE = "ON_CINEMA_VEDIO_PAUSE".GetHashCode();
        public static readonly int SHOW_CINEMA_GIF = "SHOW_CINEMA_GIF".GetHashCode();
        public static readonly int HIDE_CINEMA_GIF = "HIDE_CINEMA_GIF".GetHashCode();
    }
}
