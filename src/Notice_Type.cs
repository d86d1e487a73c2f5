/// <summary>
/// Event keys of the cinema's bottom bar. Waiting and caching take the keys the player posts.
/// </summary>
public class Notice_Type
{
    public static readonly int NT_PLAY_WAITINGSTART = NotificationDefine.WAITING_MEDIA;
    public static readonly int NT_PLAY_WAITINGEND = NotificationDefine.WAITING_MEDIA_OVER;
    public static readonly int NT_PLAY_STARTCACHING = NotificationDefine.PLAY_BUFFERING;
    public static readonly int NT_PLAY_ENDCACHING = NotificationDefine.INFO_BUFFERING_END;
    /// <summary>
    /// Space-mode changes reuse NotificationDefine.SPACE_CHANGE rather than a hash of this field's
    /// own name.
    /// </summary>
    public static readonly int NT_PLAY_SPACEMODE = NotificationDefine.SPACE_CHANGE;
    /// <summary>
    /// Each key below is the string hash of its own name, so it equals any key in another class
    /// built from the same name.
    /// </summary>
    public static readonly int NT_PLAY_CLOSETIPWINDOW = "NT_PLAY_CLOSETIPWINDOW".GetHashCode();
    public static readonly int NT_APP_RECENTER = "NT_APP_RECENTER".GetHashCode();
    public static readonly int NT_TEST_ADD = "NT_TEST_ADD".GetHashCode();
    public static readonly int NT_TEST_POINTERIN = "NT_TEST_POINTERIN".GetHashCode();
    public static readonly int NT_UI_ANABLE_COMMENTBTN = "NT_UI_ANABLE_COMMENTBTN".GetHashCode();
    public static readonly int NT_UI_CHECKBOXOPEN = "NT_UI_CHECKBOXOPEN".GetHashCode();
    public static readonly int NT_UI_CLEARRESULT = "NT_UI_CLEARRESULT".GetHashCode();
    public static readonly int NT_UI_REFRESHSTATE = "NT_UI_REFRESHSTATE".GetHashCode();
    /// <summary>
    /// Same value as ProtoMsg.MsgCode.NORMAL_INVITAION and RallaLia.Notification.ON_CINEMA_START,
    /// so one post of SET_RESET_UI reaches the listeners of all three.
    /// </summary>
    public static readonly int NT_UI_RESETUI = NotificationDefine.SET_RESET_UI;
    public static readonly int NT_UI_RESET_COMMENTBTN = "NT_UI_RESET_COMMENTBTN".GetHashCode();
    public static readonly int NT_UI_TO_RETANDLOCK = "NT_UI_TO_RETANDLOCK".GetHashCode();
    public static readonly int NT_USER_REGISTER = "NT_USER_REGISTER".GetHashCode();
}
