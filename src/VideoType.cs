/// <summary>
/// A minimal title, ID and source triple.
/// </summary>
public class VideoType {

    /// <summary>
    /// 视频名称
    /// </summary>
    public string Title;

    /// <summary>
    /// 视频ID
    /// </summary>
    public string Id;

    /// <summary>
    /// 数据来源
    /// </summary>
    public VideoFrom From;

}
