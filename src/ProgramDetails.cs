/*
 * Turns a programme-detail response into fields plus a VideoDetail for playback. ParseJson copies
 * the scalar fields, builds a PlayDtosData for each "mediaDtos" entry and a DownLoadDots from the
 * first "downloadDtos" entry. It then calls SetVideoDetail last, because that method reads
 * Duration, FreeTime, VideoType and MediaDtos. SetVideoDetail applies package pricing and, for
 * "vr" or "3d", fills the media list via DealVrVideo or Deal3DVideo. GetDetail hands out the
 * result.
 */
using UnityEngine;
using System;


public class ProgramDetails: WData {

    public int Id;
    public string Description;
    public string DisplayName;
    public string Subtitle;
    public string FilmType;
    public string BigPic;
    public string Area;
    public string Age;
    public string Language;
    public string Director;
    public string Actors;
    public string RelatedCode;

    public WData MediaDtos;
    public WData DownloadDtos;
    public long PublishTime;
    public string VideoType;
    public VideoDetail videoDetail;
    public string Tags;
    public float Score;
    public string SmallPic;
    public float Price;
    public bool IsContentPackage;
    public string ContentPackageCode;
    public int FreeTime;
    public int PlayCount;
    public int FansCount;
    public int Duration;
    public DownLoadDots DLDots;

    public string HeadPic;
    public string PublishName;
    public string ProgramType;
    public bool isFollow;
    public string publisherCode;// CpCode
    public ProgramDetails()
    {
    }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        Id = jdata.GetValue("id", 0);
        Description = jdata.GetValue("description", "");
        DisplayName = jdata.GetValue("displayName", "");
        Subtitle = jdata.GetValue("subtitle", "");
        // FilmType and ProgramType are both read from the same "type" key.
        FilmType = jdata.GetValue("type", "");
        Director = jdata.GetValue("director", "");
        Actors = jdata.GetValue("actors", "");
        Language = jdata.GetValue("language", "");
        RelatedCode = jdata.GetValue("relatedCode", "");
        VideoType = jdata.GetValue("videoType", "");
        PublishTime = jdata.GetValue("publishTime", 0L);
        Tags = jdata.GetValue("tags", "");
        Score = jdata.GetValue("score", 0f);
        SmallPic = jdata.GetValue("smallPic", "");
        BigPic = jdata.GetValue("bigPic", "");
        Age = jdata.GetValue("age", "");
        Area = jdata.GetValue("area", "");
        FreeTime = jdata.GetValue("freeTime", 0);
        Duration = jdata.GetValue("duration", 0);
        FansCount = jdata.GetValue("fansCount", 0);
        HeadPic = jdata.GetValue("headPic", "");
        // The publisher name is stored from the "name" key.
        PublishName = jdata.GetValue("name", "");
        ProgramType = jdata.GetValue("type", "");
        // Only the exact value 1 counts as followed.
        isFollow = jdata.GetValue("isFollow",0)==1;
        publisherCode = jdata.GetValue("cpCode", "");
        if (jdata.ContainsKey("stat"))
        {
            PlayCount = jdata["stat"].GetValue("playCount", 0);
        }
        // When the key is absent, MediaDtos stays null. DealVrVideo and Deal3DVideo read this
        // list, so vr and 3d programmes depend on it being filled here.
        if (jdata.ContainsKey("mediaDtos"))
        {
            LitJson.JsonData mediadatas = jdata["mediaDtos"];
            MediaDtos = new WData();
            for (int i = 0; i < mediadatas.Count; i++)
            {
                PlayDtosData play = new PlayDtosData();
                play.ParseJson(mediadatas[i]);
                MediaDtos.AddWData(play);
                
            }
        }
        if (jdata.ContainsKey("downloadDtos"))
        {
            // DLDots is created whenever the key exists, even for an empty array. It is parsed
            // only from element 0.
            DLDots = new DownLoadDots();
            LitJson.JsonData downloadata = jdata["downloadDtos"];
            if (jdata["downloadDtos"].Count>0)
                DLDots.ParseJson(jdata["downloadDtos"][0]);
            
        }


        // Must come after the fields above, since SetVideoDetail reads Duration, FreeTime,
        // VideoType and MediaDtos.
        SetVideoDetail(jdata);

    }

    public VideoDetail GetDetail()
    {
        return videoDetail;
    }
    private void SetVideoDetail(LitJson.JsonData jsonData)
    {
        
        videoDetail = new VideoDetail();
        videoDetail.Id = jsonData.GetValue("code", "");
        videoDetail.Tag = jsonData.GetValue("tags", "");
        videoDetail.Title = jsonData.GetValue("displayName", "");
        videoDetail.ImgUrl = jsonData.GetValue("bigPic", "");
        // Score is read as a string here, while the Score field holds the float read earlier.
        videoDetail.Score = jsonData.GetValue("score", "");
        videoDetail.Area = jsonData.GetValue("area", "");
        videoDetail.Years = jsonData.GetValue("age", "");
        // Uses the already-parsed Duration. For example, 5400 becomes "5400".
        videoDetail.Length = Duration.ToString();
        videoDetail.Chargeable = jsonData.GetValue("isChargeable", 0) ==1;
        videoDetail.LivingStatus = LiveStatus.Invalid;
        videoDetail.VedioTryTime = FreeTime;
        videoDetail.IsVideoPackage = false;
        videoDetail.VedioPrice = jsonData.GetValue("price", 0f);
        // Only the first package entry is used. Type 0 means a video package, whose price replaces
        // the programme price. IsContentPackage is set whenever an entry exists, whatever the type.
        if (jsonData.ContainsKey("contentPackageQueryDtos") && jsonData["contentPackageQueryDtos"].Count > 0)
        {
            videoDetail.IsVideoPackage = jsonData["contentPackageQueryDtos"][0].GetValue("type", 1) == 0;
       
            if (videoDetail.IsVideoPackage)
            {
                videoDetail.VedioPrice = jsonData["contentPackageQueryDtos"][0].GetValue("price", 0f);
            }
       
            // The Price field takes the first package's price for any package type. For example,
            // programme price 5 with a type-1 package priced 12 gives VedioPrice 5 and Price 12.
            Price = jsonData["contentPackageQueryDtos"][0].GetValue("price", 0f);
            IsContentPackage = true;
            ContentPackageCode = jsonData["contentPackageQueryDtos"][0].GetValue("code", "");
        
        }
        else
        {
            // Reassigns the same programme price already set before the package check.
            videoDetail.VedioPrice = jsonData.GetValue("price", 0f);
        }
        // Any other video type leaves Medias, Url and VideoFrom as VideoDetail initialises them.
        if (VideoType=="vr")
        {
            DealVrVideo();
        }
        else if (VideoType=="3d")
        {
            Deal3DVideo();
        }
    }
    /// <summary>
    /// Builds VR media, skipping "vr_share" entries. A "vr" or "moguv" source becomes the playing
    /// URL and index, and the last such source wins. For example, sources [vr_share, moguv, vr] add
    /// two media, with playMediaIndex 1 and Url taken from the vr entry.
    /// </summary>
    private void DealVrVideo()
    {
        videoDetail.VideoFrom = VideoFrom.Lewo;
        for (int i = 0; i < MediaDtos.Count; i++)
        {
            
           
            VideoDetail.Media media = new VideoDetail.Media();
            media.Format = "";
            media.BitRate = "";
            media.Url = "";
            PlayDtosData playdata = MediaDtos[i] as PlayDtosData;
            if (playdata.Source == "vr_share") continue;
            // Upper-casing turns a render type like "360_2d" into "360_2D".
            media.Format = playdata.RenderType.ToUpper();
            media.BitRate = playdata.Resolution.ToUpper();
            media.Url = playdata.PlayUrl;
            if (playdata.Source == "vr" || playdata.Source== "moguv")
            {
                videoDetail.Url = playdata.PlayUrl;
                // Read before the Add below, so it equals the index this media will take in
                // Medias.
                videoDetail.playMediaIndex = videoDetail.Medias.Count;
            }
            videoDetail.Medias.Add(media);
        }
          // With no vr or moguv source, the first entry's URL is used, even if that entry was
          // skipped as "vr_share".
          if (videoDetail.Url == null || videoDetail.Url == string.Empty)
          {
              videoDetail.Url = (MediaDtos[0] as PlayDtosData).PlayUrl;
          }
    }



    /// <summary>
    /// Builds 3D media from every entry, with no source filtering. The loop never sets Url, so Url
    /// comes from the first entry below unless VideoDetail already carries one.
    /// </summary>
    private void Deal3DVideo()
    {
        videoDetail.VideoFrom = VideoFrom.Wasu;
        for (int i = 0; i < MediaDtos.Count; i++)
        {
            VideoDetail.Media media = new VideoDetail.Media();
            media.Format = "";
            media.BitRate = "";
            media.Url = "";
            PlayDtosData playdata = MediaDtos[i] as PlayDtosData;
            media.Format = playdata.RenderType.ToUpper();
            media.BitRate = playdata.Resolution.ToUpper();
            media.Url = playdata.PlayUrl;
            videoDetail.Medias.Add(media);
        }
        if (videoDetail.Url==null || videoDetail.Url==string.Empty)
        {
            PlayDtosData data = MediaDtos[0] as PlayDtosData;
            // Cuts the URL at "&flag=." when the marker appears after position 0. For example,
            // "abc&flag=.ts" becomes "abc", while a URL without the marker is kept whole.
            int i = data.PlayUrl.IndexOf("&flag=.", StringComparison.Ordinal);
            videoDetail.Url = (i > 0) ? data.PlayUrl.Substring(0, i) : data.PlayUrl;
        }

    }
    



}
