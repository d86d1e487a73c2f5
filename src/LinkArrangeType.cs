/*
 * String codes for the linkArrangeType value of a shop-window record.
 * ShopWindowData.SetLinkArranger switches on them by exact, case-sensitive match to choose the
 * window's type and operations.
 */
using UnityEngine;

/// <summary>
/// The three h5 codes and the information code have no case in SetLinkArranger, so those records
/// keep their existing type. Both football codes lead to the same FootBall handling.
/// </summary>
public class LinkArrangeType
{
    // 排列
    public const string LINKARRANGETYPE_ARRANGE = "linkarrangetype_arrange";
    // 手动排列
    public const string LINKARRANGETYPE_MANUAL_ARRANGE = "linkarrangetype_manual_arrange";
    // 影院视频
    public const string LINKARRANGETYPE_PROGRAM = "linkarrangetype_program";
    // 剧集
    public const string LINKARRANGETYPE_MORETVPROGRAM = "linkarrangetype_moretvprogram";
    // 直播
    public const string LINKARRANGETYPE_LIVE = "linkarrangetype_live";
    // h5 外链
    public const string LINKARRANGETYPE_H5_OUTER = "linkarrangetype_h5_outer";
    // h5 内链
    public const string LINKARRANGETYPE_H5_INNER = "linkarrangetype_h5_inner";
    // h5 本地
    public const string LINKARRANGETYPE_H5_LOCAL = "linkarrangetype_h5_local";
    // 文章
    public const string LINKARRANGETYPE_INFORMATION = "linkarrangetype_information";
    //精选
    public const string LINKARRANGETYPE_RECOMMENDPAGE = "linkarrangetype_recommendPage";
    // 展示
    public const string LINKARRANGETYPE_SHOW = "linkarrangetype_show";
    //显示 攒格列表
    public const string LINKARRANGETYPE_SHOWList = "linkarrangetype_showList";
    // 足球接口
    public const string LINKARRANGETYPE_FOOTBALLHOMEPAGE = "linkarrangetype_footballHomePage";
    //(足球应该没有精选页，为了适配 保留)
    public const string LINKARRANGETYPE_FOOTBALLRECOMMENDPAGE = "linkarrangetype_footballRecommendPage";
    //内容包接口
    public const string LINKARRANGETYPE_CONTENT_PACKAGE = "linkarrangetype_content_package";
    //节目集动态更新
    public const string LINKARRANGETYPE_DYNAMICPROGRAM = "linkarrangetype_dynamicProgram";
}
