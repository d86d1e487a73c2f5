/// <summary>
/// State of a cached download. DownloadData saves it in PlayerPrefs "downLoadList" as 3 when
/// complete and 1 otherwise and casts the number back, so Complete is 3 and Stop, the paused state
/// that Start resumes, is 1. DownLoadTask reports a running download as Loading, which is what
/// DownLoadManager waits on as Downloading.
/// </summary>
public enum DownloadStatu
{
    PreDownLoad = 0,
    Stop = 1,
    Wating = 2,
    Complete = 3,
    Loading = 4,
    Downloading = Loading,
    Error = 5,
}
