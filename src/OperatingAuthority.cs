/// <summary>
/// What a shop-window item allows.
/// </summary>
public enum OperatingAuthority
{
    None,
    Play,
    PlayAndDetail,
    DownLoadAndPlay,
}
