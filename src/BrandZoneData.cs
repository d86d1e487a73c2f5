/*
 * Builds shop-window data for grouped content pages from JSON. BrandZoneData turns each
 * "arrangeTreeElements" entry into a NodeTreeShopWindow. ContentPage turns each "items.content"
 * entry into a ContentPackageWindow. In both, every child is stamped with ParentCode and the
 * container window type before it parses itself, then stored in Medias and in the inherited
 * ListData. NodeTreeShopWindow maps a programme-type string onto a ShopWindowType.
 */
using UnityEngine;

public class BrandZoneData : ShopWindowData
{
    public string DisplayName;
    public string BigImageUrl;
    public string Introduction;
    public WData Medias;//节目列表
	/// <summary>
	/// Copied into every child's ContainerCode inside ParseJson, so it has to be assigned before
	/// ParseJson is called.
	/// </summary>
	public string ParentCode;
    public BrandZoneData()
    { }


    public override void ParseJson(LitJson.JsonData jdata)
    {
        DisplayName = jdata.GetValue("name", "");
        BigImageUrl = jdata.GetValue("bigImageUrl", "");
        Introduction= jdata.GetValue("introduction", ""); 
        Price= jdata.GetValue("price", 0f);

        stype=ShopWindowType.BrandZone;
        LitJson.JsonData items = jdata["arrangeTreeElements"];
        // Medias is recreated on each parse, but ListData is only appended to here. Parsing the
        // same object twice therefore leaves the first batch in ListData.
        Medias = new WData();
        if (items!=null && items.Count>0)
        {
            for (int i=0;i<items.Count;i++)
            {
                LitJson.JsonData itemJD = items[i];
                NodeTreeShopWindow item = new NodeTreeShopWindow();
				item.ContainerCode=ParentCode;
                item.ContainerStype=ShopWindowType.BrandZone;
                item.ParseJson(itemJD);
                
                // Each child is referenced from both lists, so a change made through one list is
                // visible through the other.
                Medias.AddWData(item);
                ListData.Add(item);
            }
        }
        AddCTypeByChargeable(jdata);
    }
}


public class ContentPage : BrandZoneData
{
    public string Description;
    public string PackCode;
    public int Type;
    public ContentPage() : base()
    { }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        LitJson.JsonData packdata = jdata["pack"];
        // Without a "couponDto", an empty JsonData stands in, so the discountPrice check below
        // finds nothing and the pack price is used.
        LitJson.JsonData Coupondata = packdata.ContainsKey("couponDto") ? packdata["couponDto"] : new LitJson.JsonData();
        DisplayName = packdata.GetValue("displayName", "");
        BigImageUrl = packdata.GetValue("pic", "");
        Description = packdata.GetValue("description", "");
        // Example: pack price 30 with couponDto.discountPrice 20 gives Price 20. With no
        // discountPrice key, Price is 30.
        Price = Coupondata.ContainsKey("discountPrice") ? Coupondata.GetValue("discountPrice", 0f) : packdata.GetValue("price", 0f);
        Type = packdata.GetValue("type", 0);
        // Any nonzero "isChargeable" counts as chargeable.
        IsChargeable = (packdata.GetValue("isChargeable", 0) == 0) ? false : true;
        Goodspayed = packdata.GetValue("goodsPayed", false);
        if (!Goodspayed)
        {
            // A chargeable pack whose resolved price is 0 counts as already paid. For example,
            // isChargeable 1 with discountPrice 0 sets Goodspayed to true even when goodsPayed is
            // false.
            if (IsChargeable && Price == 0)
            {
                Goodspayed = true;
            }
        }
        PackCode = packdata.GetValue("code", "");

        LitJson.JsonData items = jdata["items"]["content"];
        // Type 0 gives ContentPackage and any other value gives SingleBuyContentPackage. This is
        // set before the loop because every child copies stype as its ContainerStype.
        stype = Type == 0 ? ShopWindowType.ContentPackage : ShopWindowType.SingleBuyContentPackage;
        Medias = new WData();
        if (items != null && items.Count > 0)
        {
            for (int i = 0; i < items.Count; i++)
            {
                LitJson.JsonData itemJD = items[i];
                ContentPackageWindow item = new ContentPackageWindow();
				item.IsChargeable = IsChargeable;
				// Children receive the raw "goodsPayed" flag, not the adjusted Goodspayed. A free
				// chargeable pack can therefore be paid while its items are not.
				item.Goodspayed = packdata.GetValue("goodsPayed", false);
				item.Type = Type;
				item.ContainerCode=ParentCode;
                item.ContainerStype=stype;
				// IsChargeable, Goodspayed, Type and the container fields are assigned before the
				// child's own ParseJson runs.
				item.ParseJson(itemJD);
                Medias.AddWData(item);
                ListData.Add(item);
            }
        }
        AddCTypeByChargeable(jdata);
    }
}



/// <summary>
/// One node of an arranged tree. It maps item fields onto the shop window, marks VR videos, and
/// picks the window type from programType.
/// </summary>
public class NodeTreeShopWindow : ShopWindowData
{
    private const string RecordedProgram = "recorded";
    private const string LiveProgram = "live";
    private const string RecommendProgram = "recommend";
    private const string MoreTvProgram = "moretv_tv";
    private const string DynamicProgram = "dynamic";
    private string vType;
    public string programType;
    public NodeTreeShopWindow() : base()
    { }


    public override void ParseJson(LitJson.JsonData jdata)
    {
        shop_window_name = jdata.GetValue("itemName", "");
        Price = jdata.GetValue("price", 0f);
        pic_url = jdata.GetValue("picUrl", "");
        playUrl = jdata.GetValue("videoUrl", "");
        vType = jdata.GetValue("videoType", "");
        programType = jdata.GetValue("programType", "");
        linkArrangeValue = jdata.GetValue("linkId", "");
        isDownLoad = jdata.GetValue("isDownload", false);
        downLoadUrl = jdata.GetValue("downloadUrl", "");
        FlagStatus = jdata.GetValue("flagStatus", 0);
        // FlagUrl is kept only when flagStatus is exactly 1, while labels always holds the raw
        // flagUrl, even an empty one.
        FlagUrl = FlagStatus == 1 ? jdata.GetValue("flagUrl", "") : "";
        labels = new string[] { jdata.GetValue("flagUrl", "") };
        DetailCount = jdata.GetValue("detailCount", 0);
        code = jdata.GetValue("code", "");
        // Only the "vr" video type is flagged as VR. Download-and-play authority is granted only
        // if downloading is also allowed; otherwise operating keeps its prior value.
        if (vType == "vr")
        {
            if (isDownLoad)
            {
                operating = OperatingAuthority.DownLoadAndPlay;
            }
            isVrVideo = true;
        }
        // Runs after programType is read, because InitShopWindow switches on it.
        InitShopWindow();
        AddCTypeByChargeable(jdata);
    }

    /// <summary>
    /// 根据节目类型设置橱窗类型
    /// </summary>
    private void InitShopWindow()
    {
        // There is no default branch, so an unknown or empty programType leaves stype as it was
        // before this call.
        switch (programType)
        {
            case RecordedProgram:
                //电影节目列表
                stype = ShopWindowType.Film;
                break;
            case LiveProgram:
                //直播节目
                stype = ShopWindowType.LiveRadio;
                break;
            case MoreTvProgram:
                //电视剧节目
                stype = ShopWindowType.Teleplay;
                break;
            case RecommendProgram:
                //专题节目列表
                stype = ShopWindowType.Recommendpage;
                break;
            case DynamicProgram:
                //短视频
                stype = ShopWindowType.DynamicProgram;
                break;
        }

    }
}
