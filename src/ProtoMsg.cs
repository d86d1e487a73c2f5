/// <summary>
/// Message codes; NORMAL_INVITAION resets the progress bar when the player resets its UI.
/// </summary>
public class ProtoMsg
{
    public class MsgCode
    {
        public static readonly int NORMAL_INVITAION = NotificationDefine.SET_RESET_UI;
    }
}
