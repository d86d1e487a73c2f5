/// <summary>
/// Event keys of the interactive movie's branch choices, made like NotificationDefine's.
/// </summary>
public class MsgDef
{
    public static readonly int MSG_INTERACT_NEXT = "MSG_INTERACT_NEXT".GetHashCode();
    public static readonly int MSG_INTERACT_BACK = "MSG_INTERACT_BACK".GetHashCode();
    public static readonly int MSG_INTERACT_END = "MSG_INTERACT_END".GetHashCode();
}
