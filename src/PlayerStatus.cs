/// <summary>
/// Play state sent as the history's "playStatus", whose 1 is playing (BrowsHistoryData.PlayStatus).
/// </summary>
public enum PlayerStatus
{
    PS_PLAYING = 1,
}
