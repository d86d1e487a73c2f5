/*
 * Parses barrage (bullet comment) messages from JSON into plain fields. BarrageData reads a status
 * and a nested "danmakudata" object. AdminTopBarrage reads the same fields from a flat object,
 * fixes the type to AdminSticky, and also parses a duration and a response time.
 */
using UnityEngine;

public class BarrageData:WData
{
    public int Status;
    public string Message;
    public string Uid;
    public string NickName;
    public string ColorStr;
    public BarrageType BType = BarrageType.Normal;
    public long DurationTime;
    public long response_dateline;

    public BarrageData()
    { }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        Status = jdata.GetValue("status", 0);
        // When "danmakudata" is absent, only Status is set, and BType keeps Normal.
        if (jdata.ContainsKey("danmakudata"))
        {
            LitJson.JsonData datajd = jdata["danmakudata"];
            Message = datajd.GetValue("message", "");
            Uid = datajd.GetValue("uid", "");
            NickName = datajd.GetValue("nickname", "");
            // The numeric "type" is cast straight to BarrageType, so a number with no named member
            // still becomes an enum value.
            BType = (BarrageType)datajd.GetValue("type", 0);
            ColorStr = datajd.GetValue("color", "#ffffff");
        }
    }
}

public class AdminTopBarrage: BarrageData
{
    public AdminTopBarrage()
    { }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        Message = jdata.GetValue("message", "");
        Uid = jdata.GetValue("uid", "");
        NickName = jdata.GetValue("nickname", "");
        BType = BarrageType.AdminSticky;
        ColorStr = jdata.GetValue("color", "#ffffff");
        // Both values arrive as strings and go through long.Parse, which throws on non-numeric
        // text. Status is never read here, so it stays 0.
        DurationTime = long.Parse(jdata.GetValue("duration", "60"));
        response_dateline = long.Parse(jdata.GetValue("response_dateline", "30"));
    }
}
