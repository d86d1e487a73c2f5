/*
 * Reads a content-package entry from JSON into shop-window fields. ParseJson then calls
 * InitShopWindow, which picks the window type from the contentType string.
 */
using UnityEngine;
using LitJson;

public class ContentPackageWindow : ShopWindowData
{
    private const string RecordedProgram = "recorded";  //点播 
    private const string LiveProgram = "live";   //直播
    private const string RecommendProgram = "recommend";   //推荐页
    private const string PelmeMexProgram = "pelmemex_tv"; //剧集单集

    public string PackageCode;

    public string ProgramType;


    /// <summary>
    /// Neither ParseJson nor InitShopWindow sets this, so it stays 0 unless other code changes it.
    /// </summary>
    public int Type = 0; //0:点播节目 1:直播 2:剧集单集 3:推荐页 

    public override void ParseJson(JsonData jdata)
    {
        Price = JsonDataExt.GetValue(jdata, "price", 0f);
        pic_url = JsonDataExt.GetValue(jdata, "pic", "");
        shop_window_name = JsonDataExt.GetValue(jdata, "displayName", "");
        code = JsonDataExt.GetValue(jdata, "contentCode", "");
        linkArrangeValue = JsonDataExt.GetValue(jdata, "contentCode", "");
        PackageCode = JsonDataExt.GetValue(jdata, "packCode", "");
        ProgramType = JsonDataExt.GetValue(jdata, "contentType", "");
        // Only the exact value "vr" counts as VR; a missing or different value gives false.
        isVrVideo = JsonDataExt.GetValue(jdata,"videoType","") == "vr" ? true : false;
        // Must run after ProgramType has been read, because the switch depends on it.
        InitShopWindow();
    }

    /// <summary>
    /// Maps the contentType strings to window types: "recorded" to Film, "live" to LiveRadio,
    /// "pelmemex_tv" to Teleplay and "recommend" to Recommendpage. Any other value, including an
    /// empty one, leaves stype unchanged.
    /// </summary>
    private void InitShopWindow()
    {
        switch (ProgramType)
        {
            case RecordedProgram:
                this.stype = ShopWindowType.Film;
                break;
            case LiveProgram:
                this.stype = ShopWindowType.LiveRadio;
                break;
            case PelmeMexProgram:
                this.stype = ShopWindowType.Teleplay;
                break;
            case RecommendProgram:
                this.stype = ShopWindowType.Recommendpage;
                break;
            default:
                break;
        }
    }
}
