/// <summary>
/// Event keys of the cinema's error, end-of-film and pay windows. Keys with a sender elsewhere take
/// the sender's key: the end-of-film panel opens on what the player posts when a film ends, the live
/// network tip on MovieMgr's report that a live stream broke off, 71 and 72 are the play and pause
/// requests (a pay or mobile-data prompt pauses the film, its confirmation plays on, as VRPlayer's twin
/// prompt does), 50 the try-see countdown and 51 the try-see tip that CinemaAllTipWindow listens on, the pay
/// check on the player's post that a new film has opened; an interactive film's end
/// and replay take CinemaInteractManager's next-node and back-to-start keys.
/// </summary>
public class UIEvent
{
    public static readonly int SHOW_ERROR = "SHOW_ERROR".GetHashCode();
    public static readonly int SHOW_MOVIEEND = NotificationDefine.SHOW_VR_HELP;
    public static readonly int SET_CHARGEABLE = NotificationDefine.MOVIE_OPEN_COUNT;
    public static readonly int SET_LIVEBUFFER = NotificationDefine.NETWORK_NoREACHABLE;
    public static readonly int NOTICE_ReceivDATA_PLAY = 71;
    public static readonly int NOTICE_ReceivDATA_PAUSE = 72;
    public static readonly int TRYSEE_REPLAYBTN = "TRYSEE_REPLAYBTN".GetHashCode();
    public static readonly int SET_IS_SEE = 51;
    public static readonly int SHOW_PAYTIP = 72;
    public static readonly int SET_REPLAY = "SET_REPLAY".GetHashCode();
    public static readonly int NOTICE_CONTINUE_PLAY = 71;
    public static readonly int TRYSEE_UTIL_PLAYER = 50;
    public static readonly int INTERACT_END_BACK = MsgDef.MSG_INTERACT_NEXT;
    public static readonly int INTERACT_REPLAY = MsgDef.MSG_INTERACT_BACK;
}
