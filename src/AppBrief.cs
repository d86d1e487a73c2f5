using System;

/// <summary>
/// A flat record for one app entry. Score, Size and Version are kept as strings just as they are
/// received.
/// </summary>
public class AppBrief {

    /// <summary>
    /// 内部应用名称
    /// </summary>
    public string Title;

    /// <summary>
    /// 应用唯一ID
    /// </summary>
    public string Id;

    /// <summary>
    /// 应用评分
    /// </summary>
    public string Score;

    /// <summary>
    /// 应用图片
    /// </summary>
    public string ImgUrl;

    /// <summary>
    /// 应用包名
    /// </summary>
    public string PackageName;

    /// <summary>
    /// 应用版本
    /// </summary>
    public string Version;

    /// <summary>
    /// 应用大小
    /// </summary>
    public string Size;

    /// <summary>
    /// 应用简介
    /// </summary>
    public string Content;

    /// <summary>
    /// 应用下载地址
    /// </summary>
    public string DownloadLink;

    /// <summary>
    /// 下载状态
    /// 0:未安装，1：下载中，2：已安装，3：安装中，4：失败，5：已暂停，6：可更新
    /// </summary>
    public int DownloadState;

    /// <summary>
    /// 场景名称
    /// </summary>
    public string SceneName;

    /// <summary>
    /// 应用图标
    /// </summary>
    public string Icon;

    /// <summary>
    /// 最后一次打开时间
    /// </summary>
    public long RecentOpenTime;
}
