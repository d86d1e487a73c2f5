/// <summary>
/// Where the played video comes from. The name is sent as the vod type of the progress report.
/// </summary>
public enum SourceMode
{
    SM_ONLINE,
    SM_OFFLINE,
    SM_LIVE,
}
