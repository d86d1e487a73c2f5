/// <summary>
/// Download kinds, compared with DownloadData.DType: a dynamic VOD download is one that is running.
/// </summary>
public static class DownloadType
{
    public const DownloadStatu DYNAMICVOD = DownloadStatu.Loading;
}
