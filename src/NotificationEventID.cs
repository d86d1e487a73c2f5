/// <summary>
/// Event keys of the screens and the danmaku window, made like NotificationDefine's.
/// </summary>
public class NotificationEventID
{
    public static readonly int SCREEN_ROTATION = "SCREEN_ROTATION".GetHashCode();
    public static readonly int FOCUS_TARGET = "FOCUS_TARGET".GetHashCode();
    public static readonly int BIND_STEREO_LEFTEYE = "BIND_STEREO_LEFTEYE".GetHashCode();
    public static readonly int ClearDanMu = "ClearDanMu".GetHashCode();
}
