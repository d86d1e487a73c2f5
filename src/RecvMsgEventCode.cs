/// <summary>
/// Event keys of the progress bar and the quality menu; the player's posts are their senders.
/// </summary>
public class RecvMsgEventCode
{
    public static readonly int EVENT_PLAY_MOVIE_END = NotificationDefine.MOVIE_END;
    public static readonly int EVENT_MOVIE_CURPLAY_INFORM = NotificationDefine.MOVIE_TIME_PROGRESS;
    public static readonly int EVENT_MOVIE_QUALITY_INFORM = "EVENT_MOVIE_QUALITY_INFORM".GetHashCode();
}
