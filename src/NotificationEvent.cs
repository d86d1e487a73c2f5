/// <summary>
/// Event keys made like NotificationDefine's, from their own names, so a plugin message of that
/// name (posted by PluginMessageCenter) reaches the same listeners.
/// </summary>
public class NotificationEvent
{
    public static readonly int RecenterUI = "RecenterUI".GetHashCode();
    public static readonly int ControllerHomeClick = "ControllerHomeClick".GetHashCode();
    public static readonly int OnAutoDisplayDanmu = "OnAutoDisplayDanmu".GetHashCode();
    public static readonly int OnAutoDisplayDanmuHover = "OnAutoDisplayDanmuHover".GetHashCode();
}
