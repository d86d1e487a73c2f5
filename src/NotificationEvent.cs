/// <summary>
/// Event keys of the head-tracking and danmaku buttons, made like NotificationDefine's.
/// </summary>
public class NotificationEvent
{
    public static readonly int RecenterUI = "recenter_ui".GetHashCode();
    public static readonly int ControllerHomeClick = "controller_home_click".GetHashCode();
    public static readonly int OnAutoDisplayDanmu = "on_auto_display_danmu".GetHashCode();
    public static readonly int OnAutoDisplayDanmuHover = "on_auto_display_danmu_hover".GetHashCode();
}
