/// <summary>
/// Live state of a video. The numbers are the server's "liveStatus" (0 not started, 1 live,
/// 2 ended and shown as review) and match RallaLia.PlayerScene.LiveStatus, which LivePlayData casts
/// into this. Pending is the same state as NoStart.
/// </summary>
public enum LiveStatus
{
    Invalid = -1,
    NoStart = 0,
    Pending = NoStart,
    Living = 1,
    Review = 2,
}
