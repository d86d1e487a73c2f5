/*
 * Parses a TV series and its episodes. TVPlayData reads the series fields, takes the first
 * "|"-separated entry of "pics" as both background and big picture, and builds a DramaItem for
 * each "series" entry. Each episode gets its parent via SetParent before its own ParseJson,
 * because building its VideoDetail reads the parent's BigPic and Code. GetPlayDetail returns the
 * first episode's VideoDetail.
 */
using UnityEngine;


public class TVPlayData:WData
{
    public string DisplayName;
    public string Subtitle;
    public string FilmType;
    public string BigPic;
    public string Area;
    public string Language;
    public string Director;
    public string Actors;
    public string RelatedCode;
    public string BgPic;
    public string Tags;
    
    private WData _drama;
    public int TotleEpisode;
    public int CurEpisode;
    public int Score;
    public string Resolution;
    public string Description;
    public string Code;
    public TVPlayData()
    { }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        DisplayName = jdata.GetValue("displayName", "");
        Code = jdata.GetValue("code", "");
        Description = jdata.GetValue("description", "");
        Tags= jdata.GetValue("tags", "");
        Score = jdata.GetValue("score", 0);
        Subtitle = jdata.GetValue("subtitle", "");
        FilmType = jdata.GetValue("type", "");
        Director = jdata.GetValue("director", "");
        Actors = jdata.GetValue("actors", "");
        Language = jdata.GetValue("language", "");
        TotleEpisode = jdata.GetValue("totalEpisode", 0);
        CurEpisode = jdata.GetValue("curEpisode", 0);
        // This value is overwritten a few lines below by the first "pics" entry.
        BgPic = jdata.GetValue("bgPic", "");
        Resolution = jdata.GetValue("resolution", "");
        string temp = jdata.GetValue("pics", "");
        // For example, "a.jpg|b.jpg" sets both BgPic and BigPic to "a.jpg". An empty "pics" splits
        // into one empty entry, so both become "".
        string[] pics = temp.Split('|');
        BgPic = pics[0];
        // BigPic must be set before the episode loop, since each episode copies it into its
        // VideoDetail image.
        BigPic = pics[0];
        LitJson.JsonData drama = jdata["series"];
        // The episode list is rebuilt on every parse.
        _drama = new WData();
        if (drama != null && drama.Count > 0)
        {
            for (int i = 0; i < drama.Count;i++)
            {
                DramaItem item = new DramaItem();
                item.SetParent(this);
                item.ParseJson(drama[i]);
                _drama.AddWData(item);
            }

        }
    }
    /// <summary>
    /// 获取集数视频数据
    /// </summary>
    /// <returns></returns>
    public VideoDetail GetPlayDetail()
    {
        // Always the first episode, whatever CurEpisode holds.
        DramaItem itemDrama = _drama[0] as DramaItem;
        return itemDrama.GetDetail();
    }

    public WData GetDrama
    {
        get
        {
            return _drama;
        }
    }
}

/// <summary>
/// One episode of a TVPlayData series. It turns its first media entry into a VideoDetail linked
/// back to the parent series.
/// </summary>
public class DramaItem:ShopWindowData
{
    public string Description;
    public string Director;
    public string DisplayName;
    public int Duration;
    public int Score;
    public int Status;
    public int Year;
    public WData Medias;
    private string resolution;
    public string VideoType;
    private VideoDetail _videoDetail;
    private TVPlayData _tvParent;
    string Area;
    public DramaItem()
    { }
    public void SetParent(TVPlayData parent)
    {
        _tvParent = parent;
    }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        Description = jdata.GetValue("description", "");
        Director = jdata.GetValue("director", "");
        DisplayName = jdata.GetValue("displayName", "");
        Duration = jdata.GetValue("duration", 0);
        Score = jdata.GetValue("score", 0);
        Status = jdata.GetValue("status", 0);
        VideoType = jdata.GetValue("videoType", "");
        Area = jdata.GetValue("area", "");
        Year = jdata.GetValue("year", 0);
        resolution = jdata.GetValue("resolution","fhd");
        LitJson.JsonData medias = jdata["medias"];
        // Only the first media entry is used. Without medias, _videoDetail stays null and
        // GetDetail returns null.
        if (medias != null && medias.Count > 0)
        {
            SetVideoDeatail(medias[0]);
        }
    }
    public VideoDetail GetDetail()
    {
        return _videoDetail;
        
    }
    private void SetVideoDeatail(LitJson.JsonData jsonData)
    {
        _videoDetail = new VideoDetail();
        _videoDetail.Id = jsonData.GetValue("code", "");
        _videoDetail.Tag = jsonData.GetValue("tag", "");
        _videoDetail.Title = DisplayName;
        // Needs SetParent to have been called first, because image and container code come from
        // the parent.
        _videoDetail.ImgUrl = _tvParent.BigPic;
        _videoDetail.Score = Score.ToString();
        _videoDetail.Area = Area;
        _videoDetail.Years = Year.ToString();
        _videoDetail.Length = jsonData.GetValue("duration ", "一小时"); ;
        _videoDetail.VideoFrom = VideoFrom.Tv;
        _videoDetail.Chargeable = jsonData.GetValue("isChargeable", 0) == 1;
        _videoDetail.LivingStatus = LiveStatus.Invalid;
        stype = ShopWindowType.Media;
        // The episode's link value and the VideoDetail's container link value both take the media
        // code.
        linkArrangeValue = _videoDetail.linkValueInContainer = _videoDetail.Id;
        _videoDetail.ContainerStype = ShopWindowType.Teleplay;
        _videoDetail.ContainerCode = _tvParent.Code;
        // Only "moretv_2d" gets a Media entry and a Url. Other video types leave them as
        // VideoDetail initialises them.
        if (VideoType == "moretv_2d")
        {
            LitJson.JsonData mediaItem = jsonData;
            VideoDetail.Media media = new VideoDetail.Media();
            media.Format = "2d";
            // With no "resolution" key, the GetValue fallback "fhd" gives "FHD".
            media.BitRate = resolution.ToUpper();
            media.Url = mediaItem.GetValue("playUrl", "");
            _videoDetail.Medias.Add(media);
            _videoDetail.Url = media.Url;
        }
    }
    void DealWithMoreTv2D()
    {
    }
}
