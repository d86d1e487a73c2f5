/*
 * Builds the key/value maps that describe a logged event or the page it happened on. Each subclass
 * of EventProperty or PageProperty overrides Build to return a new Dictionary filled from a
 * PagePerStruct, a VoucherStruct, or the current playback state held by MovieMgr. Several builders
 * return an empty map. A value that is null in the struct is stored as a null entry rather than
 * skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

 class IloggerInterface
{
}


#region EventPropety
/// <summary>
/// Like LogEventEventPaymentSuccess, LogEventEventDownLoadAndGet, LogEventEventPackageScan and
/// SubjectEnterEvetnPropery, returns a fresh empty map, so the event adds no fields of its own.
/// </summary>
public class LogEventEventOpenPayment : EventProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct json)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        return map;
    }
}

public class LogEventEventPaymentSuccess : EventProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct json)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        return map;
    }
}

public class LogEventEventLiveScanAndPrevue : EventProperty {
    public override Dictionary<string, object> Build(string eventID, PagePerStruct json)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // duration and actionType are added together only when duration is non-empty; otherwise
        // the map stays empty. json must not be null, since its duration field is read first.
        if (!string.IsNullOrEmpty(json.duration))
        {
            map["duration"] = json.duration;
            map["actionType"] = json.eventType;
        }
        return map;
    }
}

public class LogEventEventDownLoadAndGet : EventProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct json)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();     
        return map;
    }
}

public class LogEventEventPackageClick : EventProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct json)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();       
        // The stored eventID value comes from json.vedioSid and eventName from json.vedioName, not
        // from the eventID argument.
        map["eventID"] = json.vedioSid;
        map["eventName"] = json.vedioName;    
        return map;
    }
}

public class LogEventEventPackageScan : EventProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct json)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        return map;
    }
}
#endregion

#region PagePropety

public class LogEventPageOpenPayment : PageProperty
{
    public override Dictionary<string, object> Build(string eventID, VoucherStruct pStruct)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // Copies three voucher fields, while LogEventPagePaymentSuccess copies only the ID and
        // name.
        map["voucherId"] = pStruct.voucherId;
        map["voucherName"] = pStruct.voucherName;
        map["voucherType"] = pStruct.voucherType;

        return map;
    }
}

public class LogEventPagePaymentSuccess : PageProperty
{
    public override Dictionary<string, object> Build(string eventID, VoucherStruct pStruct)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map["voucherId"] = pStruct.voucherId;
        map["voucherName"] = pStruct.voucherName;
        return map;
    }
}

// Logevent
public class LogEventPageLiveScanAndPrevue : PageProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct pStruct)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // Copies seven struct fields; PageId and PageName are capitalized here while the package
        // builders use pageId and pageName, and dictionary keys are case-sensitive.
        map["PageId"] = pStruct.topicPageId;
        map["PageName"] = pStruct.topicName;
        map["videoSid"] = pStruct.vedioSid;
        map["videoName"] = pStruct.vedioName;
        map["videoFormat"] = pStruct.videoFormat;
        map["contentType"] = pStruct.contentType;
        map["isChargeable"] = pStruct.isChargeable;
     
        return map;
    }
}

public class LogEventPageDownloadAndGet : PageProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct pStruct)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // videoSid and videoName are filled from the struct's topicPageId and topicName fields.
        map["videoSid"] = pStruct.topicPageId;
        map["videoName"] = pStruct.topicName;
        return map;
    }
}

public class LogEventPagePackageClick : PageProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct pStruct)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // Same two keys as LogEventPagePackageScan, both taken from the topic fields.
        map["pageId"] = pStruct.topicPageId;
        map["pageName"] = pStruct.topicName;

        return map;
    }
}

public class LogEventPagePackageScan : PageProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct pStruct)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map["pageId"] = pStruct.topicPageId;
        map["pageName"] = pStruct.topicName;
        return map;
    }
}


public class SubjectEnterPageProperty : PageProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct pStruct)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // SubjectClickPageProperty writes this same topic pair and adds the video ID and name.
        map["topicPageId"]  = pStruct.topicPageId;
        map["topicName"] = pStruct.topicName;
        return map;
    }
}

public class SubjectClickPageProperty : PageProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct pStruct)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        map["topicPageId"] = pStruct.topicPageId;
        map["topicName"]  = pStruct.topicName;
        map["videoSid"]  = pStruct.vedioSid;
        map["videoName"]  = pStruct.vedioName;
        return map;
    }
}

public class SubScribeClickPageProperty : PageProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct pStruct)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // The publisher keys, spelled as written here, take their values from the struct's topic
        // fields.
        map["PubilisherId"] = pStruct.topicPageId;
        map["PubilisherName"] = pStruct.topicName;
        return map;
    }
}

public class SubjectEnterEvetnPropery : EventProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct json)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        return map;
    }
}
public class SubjectClickEventProperty : EventProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct json)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // A subject click records only the item's locationIndex.
        map["locationIndex"] = json.locationIndex;
        return map;
    }
}
public class ExchangeCardEventProperty : EventProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct Json)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // Both values come from the struct, so the eventID key holds Json.eventID whatever eventID
        // argument is passed.
        map["eventType"] = Json.eventType;
        map["eventID"] = Json.eventID;
        return map;
    }
}

#endregion

public class InteractPlayEventProperty : EventProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct Json)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // Drama ID and title are taken from the struct's topic fields.
        map["dramaId"] = Json.topicPageId;
        map["dramaTitle "] = Json.topicName;

        return map;
    }
}
/// <summary>
/// Each call returns a new empty dictionary, so a caller can add to one map without affecting
/// another.
/// </summary>
public class EmptyPageProperty : PageProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct json)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        return map;
    }
}

/// <summary>
///'videoSid':0,//播放的视频id
///'videoName':'song2',//播放的视频名字
///'currentDramaId'：'0'//当前播放的剧集
///'currentDramaTitle'：'song2'//当前播放的剧集名字
/// </summary>
public class InteractPlayProperty : PageProperty
{
    public override Dictionary<string, object> Build(string eventID, PagePerStruct pps)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // Video ID and title come from the video playing in MovieMgr, while the drama pair comes
        // from the struct's video fields; CurrentUserData and its CurrentVideoDetail must be
        // non-null here.
        UsageData data = MovieMgr.Instance.CurrentUserData;
        map["videoSid"] = data.CurrentVideoDetail.Id;
        map["videoName"] = data.CurrentVideoDetail.Title;
        map["currentDramaId"] = pps.vedioSid;
        map["currentDramaTitle"] = pps.vedioName;

        return map;
    }
}

/// <summary>
/// The map is built from MovieMgr state alone; this Build overload takes only the event ID and
/// reads none of the public fields declared below.
/// </summary>
public class MoviePageProperty : PageProperty
{
    public string videoSid;
    public string videoName;
    public string videoType;
    public string videoTags;
    public int screenType;
    public string curBitType;
    public override Dictionary<string, object> Build(string eventID)
    {
        Dictionary<string, object> map = new Dictionary<string, object>();
        // CurrentUserData, its CurrentVideoDetail and CurrentPlaySetting are dereferenced without
        // checks, so all must be set while a video is loaded.
        UsageData data = MovieMgr.Instance.CurrentUserData;

        // 视频ID
        map["videoSid"] = data.CurrentVideoDetail.Id;

        // 影片名字
        map["videoName"] = data.CurrentVideoDetail.Title;

        // 影片类型
        if (data.CurrentVideoDetail.VideoFrom == VideoFrom.Mivetix)
        {
            // Mivetix videos take the type stored in the user data.
            map["videoType"] = data.CurrentVideoType;
        }
        else
        {
            // Other sources look up videoTypes by the enum's integer value, so each such VideoFrom
            // value must be a valid index into that array.
            map["videoType"] = ActivityLogMgr.videoTypes[(int)data.CurrentVideoDetail.VideoFrom];
        }

        // Interactive videos replace whichever videoType was chosen above with the fixed value
        // dynamic.
        map["videoType"] =  data.CurrentVideoDetail.IsInteractShow == true ? "dynamic " : map["videoType"];


        // 影片标签
        map["videoTags"] = data.CurrentVideoDetail.Tag;

        
        // 清晰度
        if (data.CurrentVideoDetail.VideoFrom == VideoFrom.Local)
        {
            // Local videos report local instead of a quality.
            map["curBitType"] = "local";
        }
        else
        {
            // Streamed quality is remapped: ST becomes HD, HD becomes 4K, and anything else, such
            // as SD, passes through unchanged; CurrentQuality must be non-null because Equals is
            // called on it.
            string q = MovieMgr.Instance.CurrentPlaySetting.CurrentQuality;
            if (q.Equals("ST"))
            {
                q = "HD";
            }
            else if (q.Equals("HD"))
            {
                q = "4K";
            }
            map["curBitType"] = q;
        }

        // screenType is always the string 1, not the int field of the same name.
        map["screenType"] = "1";
        map["videoFormat"] =  MovieMgr.Instance.videoFormat;
        map["contentType"] = MovieMgr.Instance.contentType;
        // Chargeable is written as the string 1 when true and 0 when false.
        map["isChargeable"] =  MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Chargeable==false ? "0":"1";
        return map;
    }
}
