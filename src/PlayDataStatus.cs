/// <summary>
/// One translated play address: quality (bittype), render algorithm and url.
/// </summary>
public struct PlayDataStatus
{
    public string bittype;
    public string algorithm;
    public string url;
}
