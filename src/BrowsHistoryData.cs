/*
 * Reads one browsing-history record from JSON into the shop-window fields it inherits, plus play
 * progress, total play time, record id and listing status. Each key falls back to a default when
 * absent, and ParseJson marks the record as a dynamic program when its programType is "dynamic".
 */
using LitJson;

public class BrowsHistoryData : ShopWindowData
{
    public int playTime;

    public PlayStatus status;

    public int TotalTime;

    public int Id;

    /// <summary>
    /// Starts as Invalid, but ParseJson uses Effective as the default, so a record without
    /// programStatus ends up Effective.
    /// </summary>
    public ProgramStatus programStatus = ProgramStatus.Invalid;

    public enum PlayStatus
    {
        BeginPlay = 0,
        Playing = 1,
        PlayComplete = 2,
    }

    public enum ProgramStatus
    {
        Invalid = 0,
        Effective = 1,
        /// <summary>
        /// Shares the value 0 with Invalid, so the two cannot be told apart after a cast.
        /// </summary>
        DOWN = Invalid, //已下架
    }

    public override void ParseJson(JsonData jdata)
    {
        this.pic_url = JsonDataExt.GetValue(jdata, "programImgUrl", "");
        this.shop_window_name = JsonDataExt.GetValue(jdata, "programName", "");
        this.playTime = JsonDataExt.GetValue(jdata, "playTime", 0);
        this.code = JsonDataExt.GetValue(jdata, "programCode", "");
        this.linkArrangeType = JsonDataExt.GetValue(jdata, "programType", "");
        // The program code fills both code and linkArrangeValue.
        this.linkArrangeValue = JsonDataExt.GetValue(jdata, "programCode", "");
        this.status = (PlayStatus)JsonDataExt.GetValue(jdata, "playStatus", 0);
        programStatus = (ProgramStatus)JsonDataExt.GetValue(jdata, "programStatus", (int)ProgramStatus.Effective);
        this.TotalTime = JsonDataExt.GetValue(jdata, "totalPlayTime", 0);
        this.Id = JsonDataExt.GetValue(jdata, "id", 0);

        // Any other programType leaves stype as it was before parsing.
        if (this.linkArrangeType == "dynamic")
        {
            this.stype = ShopWindowType.DynamicProgram;
        }
    }
}
