/*
 * One playable media source of a programme. ProgramDetails builds one per "mediaDtos" entry and
 * later reads RenderType, Resolution, Source and PlayUrl into VideoDetail media.
 */
using UnityEngine;
using System;


public class PlayDtosData:WData
{
    public string PlayUrl;
    public string VideoType;
    public int Index;
    public bool IsNew;
    public string RenderType;
    public string Source;
    public string Resolution;
    public PlayDtosData()
    {
    }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        // Index and IsNew are not assigned by this parse.
        PlayUrl = jdata.GetValue("playUrl", "");
        VideoType = jdata.GetValue("videoType", "2D");
        RenderType = jdata.GetValue("renderType", "");
        Resolution = jdata.GetValue("resolution", "");
        Source = jdata.GetValue("source", "");

        
    }
}
