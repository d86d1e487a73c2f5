/*
 * Holds the download entry of a programme: render type, parent code, video type, analysis flag and
 * download URL, all read from one JSON object. ProgramDetails fills it from the first
 * "downloadDtos" element.
 */
using UnityEngine;


public class DownLoadDots:WData
{
    public string RenderType;
    public string Code;
    public string VideoType;
    public int IsAnalysis;
    public string DownloadUrl;
   
    public DownLoadDots()
    {
    }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        RenderType = jdata.GetValue("renderType", "360_2D");
        // Code comes from "parentCode", not from a "code" key.
        Code = jdata.GetValue("parentCode", "");
        VideoType = jdata.GetValue("videoType", "2D");
        IsAnalysis = jdata.GetValue("isAnalysis", 0);
        DownloadUrl = jdata.GetValue("downloadUrl", "");

        // The URL is logged on every parse.
        Debug.Log(DownloadUrl);

    }
}
