/// <summary>
/// Progress of a scene bundle download.
/// </summary>
public enum DownState
{
    DownStart,
    Downing,
    DownFinished,
}
