/*
 * Holds a list of video items with an id and an episode count, and returns a video's URL by
 * position. ParseJson does nothing, so the list must be filled elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
public class LounchVideoData : WData 
{
    public int id;
    public int dramaCount;

    public List<VideoItem> videos = new List<VideoItem>();

    public string GetVideoUrl(int index)
    {
        // Only an empty list is guarded; any index outside 0..Count-1 on a non-empty list throws.
        if (videos.Count > 0)
        {
            return videos[index].video_url;
        }
        else
            return string.Empty;
    }

    public override void ParseJson(JsonData jdata)
    {

    }
}

/// <summary>
/// One video entry: its URL and episode number.
/// </summary>
public class VideoItem : WData
{
    public string video_url;
    public int dramaNum;
}
