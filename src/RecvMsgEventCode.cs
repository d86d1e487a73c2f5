/// <summary>
/// Event keys of the progress bar and the quality menu; the player's posts are their senders. The
/// quality key carries the label of the quality now playing, as the control window shows it.
/// </summary>
public class RecvMsgEventCode
{
    public static readonly int EVENT_PLAY_MOVIE_END = NotificationDefine.MOVIE_END;
    public static readonly int EVENT_MOVIE_CURPLAY_INFORM = NotificationDefine.MOVIE_TIME_PROGRESS;
    public static readonly int EVENT_MOVIE_QUALITY_INFORM = NotificationDefine.SET_NEXT_QUALITY_SUCCESS;
}
