/*
 * Holds a football view's behaviour, match id and camera position, and writes them out as a JSON
 * string.
 */
using UnityEngine;
using LitJson;

public class FootBallData : WData
{

    public string Behave;

    public int CameraPosition;

    public int MatchId;



    public override void ParseJson(JsonData jdata)
    {
        // Only the behaviour comes from JSON; MatchId and CameraPosition must be set by the caller
        // before ToFootballNeedJson.
        Behave = JsonDataExt.GetValue(jdata,"linkArrangeValue","");
    }

    public string ToFootballNeedJson() 
    {
        JsonData data = new JsonData();
        data["behaviour"] = Behave;
        // Both ints are widened to long before they are stored in the JsonData.
        data["matchId"] = (long)MatchId;
        data["defaultSlot"] = (long)CameraPosition;
        return JsonMapper.ToJson(data);
    }
}
