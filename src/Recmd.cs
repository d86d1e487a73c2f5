/// <summary>
/// A holder for the enums used by recommendation slots.
/// </summary>
public class Recmd
{
    /// <summary>
    /// The explicit values keep the stored numbers stable when names are reordered.
    /// </summary>
    public enum PicSize
    {
        Big = 0,
        Normal = 1
    }

    public enum PicTag
    {
        None = 0,
        Hot = 1,
        Rec = 2,
        Movie = 3,
        Panor = 4,
        Live = 5,
        Subject = 6,
        Tv = 7,
        Game = 8,
        App = 9
    }

	/// <summary>
	/// Panor is 1 and the following names count on from there, so Live is 2 and ListGame is 12.
	/// Inserting a name in the middle shifts every later value.
	/// </summary>
	public enum ResCategory
	{
		Unkown = -1,
		Panor = 1,
		Live,
		Movie,
		Short,
		Movie3D,
		Game,
        ListPanor,
        ListLive,
        ListMovie,
        ListShort,
        ListMovie3D,
        ListGame,
	}

    /// <summary>
    /// Others is -1 and Lewo is 1, so Mivetix is 2 and Wasu is 3.
    /// </summary>
    public enum ResFrom
    {
        Others = -1,
        Lewo = 1,
        Mivetix,
        Wasu
    }
}


/// <summary>
/// 站内推荐位结果
/// </summary>
public class RecPos
{
    /// <summary>
    /// 唯一ID
    /// </summary>
    public string Id;

    /// <summary>
    /// 名称
    /// </summary>
    public string Title;

    /// <summary>
    /// 图片
    /// </summary>
    public string ImgUrl;

    /// <summary>
    /// 简介
    /// </summary>
    public string Intro;


    /// <summary>
    /// 跳转key
    /// </summary>
    public string ResKey;

    /// <summary>
    /// 跳转的播放源
    /// </summary>
    public Recmd.ResFrom ResFrom;

    /// <summary>
    /// 视频类型
    /// </summary>
    public Recmd.ResCategory ResCategory;

    /// <summary>
    /// 大图小图
    /// </summary>
    public Recmd.PicSize PicSize;

	/// <summary>
	/// 图片标签
	/// </summary>
    public Recmd.PicTag PicTag;

	/// <summary>
	/// 页面类型
	/// </summary>
	public int PageIdx;

	/// <summary>
    /// 剧集直播状态
    /// </summary>
    public string LivingStatus;
}
