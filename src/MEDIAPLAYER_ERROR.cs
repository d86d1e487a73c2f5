/// <summary>
/// Error codes the Java decoder passes on from Android's MediaPlayer (what and extra).
/// </summary>
public enum MEDIAPLAYER_ERROR
{
    MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,
    MEDIA_ERROR_IO = -1004,
    MEDIA_ERROR_MALFORMED = -1007,
    MEDIA_ERROR_TIMED_OUT = -110,
    MEDIA_ERROR_UNSUPPORTED = -1010,
    MEDIA_ERROR_SERVER_DIED = 100,
    MEDIA_ERROR_UNKNOWN = 1
}
