/*
 * Turns one live-program JSON object into playable data. ParseJson reads the basic fields and
 * wraps each entry of liveMediaDtos in a PlayDtosData. It then calls SetVideoDetail, which builds
 * the VideoDetail that GetDetail returns. SetVideoDetail takes price and package details from the
 * first content package, if there is one, and then picks DealLiveVideo or Deal3DVideo from
 * LiveStatus. Those two fill the media list and choose the play URL.
 */
using UnityEngine;
using LitJson;

class LivePlayData : WData
{
    public string ProgramType;
    public string VideoType;
    public string Address;
    public string DisplayName;
    public string BigPic;
    public int LiveStatus;
    public long BeginTime;
    /// <summary>
    /// A plain WData used as a list; ParseJson puts only PlayDtosData entries into it.
    /// </summary>
    public WData MediaDtos;
    public string Subtitle;

    /// <summary>
    /// Stays null until ParseJson runs, so GetDetail returns null before that.
    /// </summary>
    VideoDetail videoDetail;

    public bool IsContentPackage = false;

    public string ContentPackageCode;

    public float Price;

    //试看时间
    public int FreeTime;
    public override void ParseJson(JsonData jdata)
    {
        BigPic = JsonDataExt.GetValue(jdata, "poster", "");
        ProgramType = JsonDataExt.GetValue(jdata, "programType", "");
        DisplayName = JsonDataExt.GetValue(jdata, "displayName", "");
        Subtitle = JsonDataExt.GetValue(jdata, "subtitle", "");
        VideoType = JsonDataExt.GetValue(jdata, "videoType", "");
        // A missing liveStatus gives -1, which leaves SetVideoDetail without any media handling.
        LiveStatus = JsonDataExt.GetValue(jdata, "liveStatus", -1);
        // Unlike the other fields, this is read without a default through the JsonData indexer.
        BeginTime = (long)jdata["beginTime"];
        JsonData liveMediaDtos = jdata["liveMediaDtos"];
        FreeTime = JsonDataExt.GetValue(jdata, "freeTime", 0);
        // Without liveMediaDtos, MediaDtos stays null and no media list is built.
        if (liveMediaDtos != null)
        {
            MediaDtos = new WData();
            for (int i = 0; i < liveMediaDtos.Count; i++)
            {
                PlayDtosData dtosData = new PlayDtosData();
                dtosData.ParseJson(liveMediaDtos[i]);
                MediaDtos.AddWData(dtosData);
            }
        }
        // Must run last, because it reads LiveStatus, FreeTime and MediaDtos, which are set above.
        SetVideoDetail(jdata);

    }

    void SetVideoDetail(JsonData jsonData)
    {
        videoDetail = new VideoDetail();

        videoDetail.Id = JsonDataExt.GetValue(jsonData, "code", "");
        videoDetail.Tag = JsonDataExt.GetValue(jsonData, "tag", "");
        videoDetail.Title = JsonDataExt.GetValue(jsonData, "displayName", "");
        videoDetail.ImgUrl = JsonDataExt.GetValue(jsonData, "pic", "");
        videoDetail.Score = JsonDataExt.GetValue(jsonData, "score", "");
        videoDetail.Area = JsonDataExt.GetValue(jsonData, "address", "");
        videoDetail.Years = JsonDataExt.GetValue(jsonData, "age", "");
        videoDetail.Length = "0";
        videoDetail.VideoFrom = VideoFrom.Live;
        // Only an isChargeable value of exactly 1 marks the video as chargeable.
        videoDetail.Chargeable = (JsonDataExt.GetValue(jsonData, "isChargeable", 0) == 1 ? true : false);
        videoDetail.LivingStatus = (LiveStatus)LiveStatus;
        videoDetail.VedioTryTime = FreeTime;
        videoDetail.IsVideoPackage = false;
        // Defaults to the top-level price; a video-package entry below replaces it.
        videoDetail.VedioPrice = JsonDataExt.GetValue(jsonData, "price", 0f);

        // Only the first entry of contentPackageQueryDtos is read; an empty array counts as no
        // package.
        if (jsonData.ContainsKey("contentPackageQueryDtos") && jsonData["contentPackageQueryDtos"].Count > 0)
        {
            JsonData jdata = jsonData["contentPackageQueryDtos"][0];

            // A package type of 0 means a video package; a missing type defaults to 1, which does
            // not.
            videoDetail.IsVideoPackage = (JsonDataExt.GetValue(jdata, "type", 1) == 0) ? true : false;

            if(videoDetail.IsVideoPackage)
            {
                videoDetail.VedioPrice = JsonDataExt.GetValue(jdata, "price", 0f);
            }

            // Price and IsContentPackage are set for any first package, whatever its type.
            Price = JsonDataExt.GetValue(jdata, "price", 0f);
            this.IsContentPackage = true;
            ContentPackageCode = JsonDataExt.GetValue(jdata, "code", "");
        }
        else
        {
            videoDetail.VedioPrice = JsonDataExt.GetValue(jsonData, "price", 0f);
        }


        // With no media list there is nothing to build, so Medias and Url keep their defaults.
        if (MediaDtos == null) return;
        if (LiveStatus == (int)RallaLia.PlayerScene.LiveStatus.NOLIVING)
        {
            // 不在直播
            Deal3DVideo();
        }
        else if (LiveStatus == (int)RallaLia.PlayerScene.LiveStatus.LIVINGING)
        {
            // 直播中
            DealLiveVideo();
        }
        else if (LiveStatus == (int)RallaLia.PlayerScene.LiveStatus.LIVING_BACK)
        {
            // 回看节目
            Deal3DVideo();
        }
    }

    public VideoDetail GetDetail()
    {
        return videoDetail;
    }

    /// <summary>
    /// Adds every media to Medias with its format and bitrate in upper case. The last URL that
    /// contains "m3u8" becomes the play URL, and the first media's URL is used when none does. The
    /// chosen URL is then cut at "&amp;flag=.": "a.m3u8?x=1&amp;flag=.b" becomes "a.m3u8?x=1".
    /// </summary>
    void DealLiveVideo()
    {
        videoDetail.VideoFrom = VideoFrom.Live;

        for (int i = 0; i < MediaDtos.Count; i++)
        {
            VideoDetail.Media media = new VideoDetail.Media();
            // The cast holds because ParseJson adds only PlayDtosData to MediaDtos.
            PlayDtosData playDtos = MediaDtos[i] as PlayDtosData;
            media.Format = playDtos.RenderType.ToUpper();
            media.BitRate = playDtos.Resolution.ToUpper();
            media.Url = playDtos.PlayUrl;
            videoDetail.Medias.Add(media);

            if (!playDtos.PlayUrl.Contains("m3u8")) continue;
            videoDetail.Url = playDtos.PlayUrl;
        }
        // Falls back to the first media; this needs at least one entry in liveMediaDtos.
        if (string.IsNullOrEmpty(videoDetail.Url))
        {
            videoDetail.Url = (MediaDtos[0] as PlayDtosData).PlayUrl;
        }

        int index = videoDetail.Url.IndexOf("&flag=.", System.StringComparison.Ordinal);

        // A match at position 0 is not cut, because the check is index > 0.
        videoDetail.Url = index > 0 ? videoDetail.Url.Substring(0, index) : videoDetail.Url;
    }

    /// <summary>
    /// Used for programs that are not live and for replays. It fills Medias the same way as
    /// DealLiveVideo but does not look for an m3u8 URL. The first media supplies the play URL only
    /// when Url equals string.Empty, and the same "&amp;flag=." cut is applied.
    /// </summary>
    void Deal3DVideo()
    {
        for (int i = 0; i < MediaDtos.Count; i++)
        {
            VideoDetail.Media media = new VideoDetail.Media();
            PlayDtosData playDtos = MediaDtos[i] as PlayDtosData;
            media.Format = playDtos.RenderType.ToUpper();
            media.BitRate = playDtos.Resolution.ToUpper();
            media.Url = playDtos.PlayUrl;
            videoDetail.Medias.Add(media);
        }

        if (videoDetail.Url == string.Empty)
        {
            PlayDtosData dtosData = MediaDtos[0] as PlayDtosData;
            int index = dtosData.PlayUrl.IndexOf("&flag=.", System.StringComparison.Ordinal);
            videoDetail.Url = index > 0 ? dtosData.PlayUrl.Substring(0, index) : dtosData.PlayUrl;
        }
    }
}
