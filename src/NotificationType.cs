/// <summary>
/// Event keys of the theatre spaces (lights, space choice), made like NotificationDefine's.
/// </summary>
public class NotificationType
{
    public static readonly int LightOn = "LightOn".GetHashCode();
    public static readonly int LightOff = "LightOff".GetHashCode();
    public static readonly int InitAnim = "InitAnim".GetHashCode();
    public static readonly int CHANGE_SPACEMODE = NotificationDefine.SWITCH_PLAY_MODE;
}
