using System;

/// <summary>
/// A list-level summary of a video. It converts to a VideoDetail through GetDetail.
/// </summary>
public class VideoBrief
{

    /// <summary>
    /// 视频名称
    /// </summary>
    public string Title;

    /// <summary>
    /// 视频ID
    /// </summary>
    public string Id;

    /// <summary>
    /// 视频评分
    /// </summary>
    public string Score;

    /// <summary>
    /// 视频图片
    /// </summary>
    public string ImgUrl;

    /// <summary>
    /// 数据来源
    /// </summary>
    public VideoFrom VideoFrom;

    /// <summary>
    /// 是否收费
    /// </summary>
    public bool Chargeable = false;

    /// <summary>
    /// 视频文件路径
    /// </summary>
    public string LocalPath;

    /// <summary>
    /// 视频大小
    /// </summary>
    public string Size;

    /// <summary>
    /// Not copied by either GetDetail or GetBriefInDetail.
    /// </summary>
    public string loadsize;
    /// <summary>
    /// 剧集直播状态
    /// </summary>
    public LiveStatus LivingStatus;

	/// <summary>
	/// 预热视频开始时间
	/// </summary>
    public DateTime BeginTime;

    /// <summary>
    /// The detail's link value is set to LocalPath. Medias starts empty and Url stays null, so
    /// GetVideoFormat returns an empty string until those are filled.
    /// </summary>
    public VideoDetail GetDetail()
    {
        VideoDetail vd = new VideoDetail();
        vd.Title = this.Title;
        vd.Id = this.Id;
        vd.Score = this.Score;
        vd.ImgUrl = this.ImgUrl;
        vd.VideoFrom = this.VideoFrom;
        vd.LocalPath = this.LocalPath;
        vd.Size = this.Size;
        vd.linkValueInContainer = this.LocalPath;

        return vd;
    }

}
