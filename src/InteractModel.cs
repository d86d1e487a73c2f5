/*
 * Data models for an interactive film. NODES describes one interactive node: its media entries,
 * optional xyz placement and card fields. CinemaInteractData holds the response code, message and
 * data. ParseJson copies the already-filled data into the FilmDetailData properties and then
 * builds a cached VideoDetail. For VR videos, the start node's media entries are added and a play
 * URL is chosen.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Mivetix.Seldador;
using RallaLia;


public class NODES
{
    public class MEDIADTOS
    {
        public int isAnalysis;

        public string source;

        public string renderType;

        public string resolution;

        public string playUrl;

        public int status;

    }
    /// <summary>
    /// Kept as strings and parsed with the invariant culture by CinemaInteractItem. x and y are
    /// matched against PointInPoly's unit-square regions, and z is also used as the card scale.
    /// </summary>
    public class XYZ
    {
        public string x;
        public string y;
        public string z;
    }
    public string childrenCode;
    public string cCode;
    public string code;
    public string referCode;
    public List<MEDIADTOS> mediaDtos;
    public string defaultVisible;

    /// <summary>
    /// When this is null, the card is not positioned.
    /// </summary>
    public XYZ xyz;

    //卡片展示相关属性
    public string tipTime;
    public string tip;
    public int position;
    public string smallPic;
    public string defaultItem;
    public string title;
    public int interactMode;
}


public class CinemaInteractData :FilmDetailData
{
    public class DATA
    {
        public class STAT
        {
            public int playCount;
            public int viewCount;
        }
        public STAT stat;

        public string director; //导演
        public string actors; //演员
        public string language; //语言
        public string relatedCode;             //关联code
        public string age;           // 观影年龄分级
        public string code;
        public string centerPic;
        public string displayName;
        public string videoType;
        public string superscript;
        public string typeName;
        public string description;

        public class CONTENTPRIVIDER
        {
            public string cpCode;

            public int isFollow;

            public string name;

            public int fansCount = 0;

            public string headPic;
        }
        public CONTENTPRIVIDER contentProvider;

        public string tags;
        public int isChargeable;

        public int duration;


        public List<NODES> nodes;
        public NODES startNode;
        public string subtitle;   //别称
        public string type;         //资讯类型
        public string programType; //节目类型--专场/非专场等
        public string bigPic;
        public string smallPic;
        public int interactMode;
        public int appInteractMode;
        public string radius;

        //直播状态字段
        public int status;

        /// <summary>
        /// These defaults let the later long, float and int parses succeed when the JSON omits the
        /// fields.
        /// </summary>
        public string publishTime = "0";
        public string score = "0.0";
        public string price = "0";
        public string freeTime = "0";
    }
    public string code;
    public string msg;

    public DATA data;
    
    public override void ParseJson(JsonData jdata)
    {


        // data must already be set; every line below dereferences it.
        Id = 0;

        Description = data.description;
        DisplayName = data.displayName;
        Subtitle = data.subtitle;

        FilmType = data.type;

        //新晋字段
        Director = data.director;
        Actors = data.actors;
        Language = data.language;
        RelatedCode = data.relatedCode;
        VideoType = data.videoType;
        // These parses use the current culture and throw on malformed text. Score substitutes "0"
        // only for an empty string.
        PublishTime = long.Parse(data.publishTime);
        Tags = data.tags;
        Score = float.Parse((data.score != "") ? data.score : "0");

        SmallPic = data.smallPic;
        BigPic = data.bigPic;
        Age = data.age;

        FreeTime = int.Parse(data.freeTime);
        Duration = data.duration;

        // contentProvider must be non-null, or these lines throw.
        FansCount = data.contentProvider.fansCount;
        HeadPic = data.contentProvider.headPic;
        PublishName = data.contentProvider.name;
        ProgramType = data.programType;
        isFollow = data.contentProvider.isFollow == 1 ? true : false;
        publisherCode = data.contentProvider.cpCode;

        SetInteractDetail();
    }


    /// <summary>
    /// Builds the detail once and caches it in videoDetail; later calls return the same instance.
    /// If data is null, the cached value, possibly null, is returned.
    /// </summary>
    public VideoDetail SetInteractDetail()
    {
        if (videoDetail != null)
            return videoDetail;
        if(data == null)return videoDetail;
        // price and freeTime are parsed here as well, so their defaults matter.
        videoDetail = new VideoDetail()
        {
            Id = data.code,
            Title = data.displayName,
            Tag = data.tags,
            ImgUrl = data.bigPic,
            Score = data.score,
            Length = data.duration.ToString(),
            Chargeable = data.isChargeable == 1 ? true : false,
            LivingStatus = LiveStatus.Invalid,
            VedioPrice = float.Parse(data.price),
            VedioTryTime = long.Parse(data.freeTime),
            
            IsVideoPackage = false,
            IsInteractShow = true,
            ContainerStype = ShopWindowType.ShowPlace,
        };                
        // Only the "vr" type gets media entries and a chosen URL.
        if (data.videoType == "vr")
        {
            DealVrVideo(ref videoDetail);
        }
        return videoDetail;
    }

    /// <summary>
    /// Each start-node media entry is added with an upper-cased format and bitrate. Url and
    /// playMediaIndex follow the last entry whose source is "vr" or "moguv"; for example, sources
    /// [a, vr, moguv] give index 2.
    /// </summary>
    private void DealVrVideo(ref VideoDetail videoDetail)
    {
        videoDetail.VideoFrom = VideoFrom.Lewo;
        for (int i = 0; i < data.startNode.mediaDtos.Count; i++)
        {
            var media = new VideoDetail.Media();
            media.Format = data.startNode.mediaDtos[i].renderType.ToUpper();
            media.BitRate = data.startNode.mediaDtos[i].resolution.ToUpper();
            media.Url = data.startNode.mediaDtos[i].playUrl;
            
            if (data.startNode.mediaDtos[i].source == "vr" || data.startNode.mediaDtos[i].source == "moguv")
            {
                //如果是vr 播放乐视，要把播放mediauelr设置成非主线路的
                videoDetail.Url = media.Url;
                // Points at the matched media entry, and each later "vr"/"moguv"
                // entry overwrites Url and the index.
                videoDetail.playMediaIndex = i;
            }
            videoDetail.Medias.Add(media);
        }

        // Falls back to the first entry's URL, so at least one media entry is required.
        if(videoDetail.Url == null || videoDetail.Url == string.Empty) //没有读到campus 的 悦赏 通道 通道
        {
            //设置为默认mediaurl
            videoDetail.Url = data.startNode.mediaDtos[0].playUrl;
        }
    }
}
