/*
 * Reads one channel entry from JSON: its code, display name and layout.
 */
using UnityEngine;
using LitJson;

public class ChannelData : WData
{
    public string channelName;
    public string pic_url;
    public string recomandCode;
    public bool IsLeaf;

    public Typesetting typeS = Typesetting.SPFPC;


    public override void ParseJson(JsonData jdata)
    {
        recomandCode = JsonDataExt.GetValue(jdata,"code","");
        channelName = JsonDataExt.GetValue(jdata, "name", "");
        // Keeps only the text after the first 'M' and before the next: "AMB" becomes "B" and
        // "M1M2" becomes "1", while a name without 'M' is kept whole.
        channelName = channelName.Split('M').Length <= 1 ? channelName : channelName.Split('M')[1];
        // A layout of zero or less, or a missing layout, becomes 1.
        typeS = (Typesetting)(JsonDataExt.GetValue(jdata, "layout", 1) > 0 ? JsonDataExt.GetValue(jdata, "layout", 1) : 1);
        JsonData children = jdata["children"];
    }
}
