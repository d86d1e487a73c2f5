/// <summary>
/// Player state; the values are the status ints of the Java decoder's GetStatus.
/// </summary>
public enum MEDIAPLAYER_STATE
{
    NOT_READY = 0,
    READY = 1,
    END = 2,
    PLAYING = 3,
    PAUSED = 4,
    STOPPED = 5,
    ERROR = 6
}
