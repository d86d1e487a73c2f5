using System.Collections.Generic;
using System;


/// <summary>
/// Full video data, including the media sources and payment fields.
/// </summary>
public class VideoDetail
{
    /// <summary>
    /// Kept as a fixed string, so any code that looks for it must match this exact text.
    /// </summary>
    public const string VideoFlag = "&flag=.";


    public bool IsPayment;
    public float VedioPrice;
    public long VedioTryTime;
    public bool IsVideoPackage;

    /// <summary>
    /// 视频标题
    /// </summary>
    public string Title;

    /// <summary>
    /// 视频唯一ID
    /// </summary>
    public string Id;

    /// <summary>
    /// 视频图片地址
    /// </summary>
    public string ImgUrl;

    /// <summary>
    /// 视频播放地址
    /// </summary>
    public string Url;

    /// <summary>
    /// 当前正在播放的片源索引
    /// </summary>
    public int playMediaIndex;

    /// <summary>
    /// 视频评分
    /// </summary>
    public string Score;

    /// <summary>
    /// 视频简介
    /// </summary>
    public string Intro;

    /// <summary>
    /// 视频标签，多标签‘/’分割
    /// </summary>
    public string Tag;

    /// <summary>
    /// 视频产地
    /// </summary>
    public string Area;

    /// <summary>
    /// 视频年代
    /// </summary>
    public string Years;

    /// <summary>
    /// 视频时长
    /// </summary>
    public string Length;

    /// <summary>
    /// 数据来源
    /// </summary>
    public VideoFrom VideoFrom;

    /// <summary>
    /// 直播状态
    /// </summary>
    public LiveStatus LivingStatus;

	/// <summary>
	/// 预热直播开始时间
	/// </summary>
    public DateTime BeginTime;

    /// <summary>
    /// 是否收费
    /// </summary>
    public bool Chargeable = false;

    /// <summary>
    /// 本地视频文件路径
    /// </summary>
    public string LocalPath;

    /// <summary>
    /// 视频大小
    /// </summary>
    public string Size;

    public string loadsize;

    /// <summary>
    /// 视频媒体数据
    /// </summary>
    public List<Media> Medias = new List<Media>();

    /// <summary>
    /// 1.1新增字段，自定义容器内部承载显示视频的对象编码
    /// </summary>
    public string ContainerCode;

    /// <summary>
    /// 1.1新增字段，视频本身Url
    /// </summary>
    public string linkValueInContainer;

    /// <summary>
    /// 1.1新增字段，是否是交互影片
    /// </summary>
    public bool IsInteractShow = false;

    public ShopWindowType ContainerStype = ShopWindowType.ShowPlace;

    public struct Media
    {
        public string Type;
        public string BitRate;
        public string Format;
        public string Url;
        public string BitType;
    }

    /// <summary>
    /// Copies back only the summary fields. Payment data, Medias and loadsize are dropped.
    /// </summary>
    public VideoBrief GetBriefInDetail()
    {
        VideoBrief vb = new VideoBrief();
        vb.Title = this.Title;
        vb.Id = this.Id;
        vb.Score = this.Score;
        vb.ImgUrl = this.ImgUrl;
        vb.VideoFrom = this.VideoFrom;
        vb.LocalPath = this.LocalPath;
        vb.Size = this.Size;
        vb.LivingStatus = this.LivingStatus;
        vb.BeginTime = this.BeginTime;
        vb.Chargeable = this.Chargeable;
        return vb;
    }


    /// <summary>
    /// 获取格式
    /// </summary>
    /// <returns></returns>
    public string GetVideoFormat()
    {
        if (this.Url != null)
        {
            // Exists is checked first because Find on a struct list returns a default Media, whose
            // Format is null, instead of failing.
            if (Medias.Count > 0 && Medias.Exists(x => x.Url == this.Url))
            {
                return Medias.Find(x => x.Url == this.Url).Format;
            }
            else
            {
                return "";
            }
        }
        return "";
    }
}
