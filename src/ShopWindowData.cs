/*
 * Storefront tile record built from server JSON. ParseJson reads the common fields, then
 * SetLinkArranger maps linkArrangeType to the tile type (stype), permitted operations and per-type
 * fields. AddCTypeByChargeable finally derives corner badges into CType. The order matters because
 * later steps read earlier results: InitProgramConfig reads isDownLoad, the content-package branch
 * can replace Price, and badges depend on stype and Price. Missing JSON keys fall back to the
 * defaults passed to GetValue.
 */
using LitJson;
using System.Collections.Generic;

public class ShopWindowData : WData
{
    // 购买类型: true:付费 false:免费
    public bool IsChargeable;

    // 是否已付费
    public bool Goodspayed;

    // 价格
    public float Price;

    // 大容器码
    public string ContainerCode;

    // 容器名
    public string ContainerName;

    // 以下对应服务器的URL
    // 垂直图的id
    public string pic_url;

    // 足球位置信息
    public FootBallData FootBall;

    // 名称
    public string shop_window_name;

    // LA字段
    public string code;

    // 配置角标标签
    public string[] labels;

    /// <summary>
    /// Badge list filled by AddCypeByGoodsPayed; this class only appends to it and never clears it.
    /// </summary>
    public List<CornerType> CType = new List<CornerType>();

    // 角标图标
    public string FlagUrl;

    // 角标情况
    public int FlagStatus;

    // 角标显示权限
    public ShopWindowType ContainerStype = ShopWindowType.Recommendpage;

    // LA中的类别
    public string linkArrangeType;

    // 全景视频标识
    public bool isVrVideo = false;

    // LA的值
    public string linkArrangeValue;

    // 播放url
    public string playUrl;

    public string downLoadUrl;

    public int DetailCount = 0;

    // 操作类型
    public ShopWindowType stype = ShopWindowType.Film;

    // 目标支持的操作类型
    public OperatingAuthority operating = OperatingAuthority.None;

    public bool isLeaf;

    public bool isDownLoad;
    // 摄像机位置，十二区间
    public int CameraPosion;

    /// <summary>
    /// Returns linkArrangeValue, not the separate code field.
    /// </summary>
    public string GetLinkCode()
    {
        return linkArrangeValue;
    }

    public override void ParseJson(JsonData jdata)
    {
        // 为了解决VIP专区上线的问题
        pic_url = jdata.GetValue("newPicUrl", "");
        // Price is read here first; a content-package record can replace it in SetLinkArranger.
        Price = jdata.GetValue("price", 0f);
        shop_window_name = jdata.GetValue("name", "");
        linkArrangeType = jdata.GetValue("linkArrangeType", "");
        linkArrangeValue = jdata.GetValue("linkArrangeValue", "");
        code = jdata.GetValue("code", "");
        // Read before SetLinkArranger, since InitProgramConfig uses it to grant DownLoadAndPlay to
        // VR videos.
        isDownLoad = jdata.GetValue("isDownload",false);
        downLoadUrl = jdata.GetValue("downloadUrl", "");
        FlagStatus = jdata.GetValue("flagStatus", 0);
        DetailCount = jdata.GetValue("detailCount", 0);
        string tempUrl = "";
        // The flag URL is kept only when flagStatus is exactly 1; any other status, including a
        // missing key (0), clears it.
        FlagUrl = FlagStatus != 1 ? "" : jdata.GetValue("flagUrl", tempUrl);
        SetLinkArranger(jdata);
        AddCTypeByChargeable(jdata);
    }

    protected void ParseLabel(JsonData jdata)
    {
        // Non-array or empty input leaves labels unchanged.
        if(!jdata.IsArray || jdata.Count == 0) return;
        this.labels = new string[jdata.Count];
        for (int i = 0; i < jdata.Count; i++)
        {
            this.labels[i] = jdata.GetValue("flagUrl", "");;
        }
    }

    /// <summary>
    /// linkArrange
    /// </summary>
    /// <param name="jdata"></param>
    private void SetLinkArranger(JsonData jdata)
    {
        // Codes without a case, such as the h5 ones, leave stype and operating as they were, which
        // on a new object is Film and None.
        switch (linkArrangeType)
        {
            case LinkArrangeType.LINKARRANGETYPE_ARRANGE:
                InitChannelConfig(jdata);
                break;
            case LinkArrangeType.LINKARRANGETYPE_MANUAL_ARRANGE:
                InitChannelConfig(jdata);
                break;
            case LinkArrangeType.LINKARRANGETYPE_PROGRAM:
                InitProgramConfig(jdata);
                break;
            case LinkArrangeType.LINKARRANGETYPE_RECOMMENDPAGE:
                this.stype = ShopWindowType.Recommendpage;
                break;
            case LinkArrangeType.LINKARRANGETYPE_MORETVPROGRAM:
                InitMoreTVProgramConfig(jdata);
                break;
            case LinkArrangeType.LINKARRANGETYPE_LIVE:
                InitLiveConfig(jdata);
                break;
            case LinkArrangeType.LINKARRANGETYPE_SHOW:
                InitShowChannel();
                break;
            case LinkArrangeType.LINKARRANGETYPE_SHOWList:
                stype = ShopWindowType.ShowList;
                break;
            // Both football codes build FootBallData from the same JSON object.
            case LinkArrangeType.LINKARRANGETYPE_FOOTBALLHOMEPAGE:
                stype = ShopWindowType.FootBall;
                FootBall = new FootBallData();
                FootBall.ParseJson(jdata);
                break;
            case LinkArrangeType.LINKARRANGETYPE_FOOTBALLRECOMMENDPAGE:
                stype = ShopWindowType.FootBall;
                FootBall = new FootBallData();
                FootBall.ParseJson(jdata);
                break;
            case LinkArrangeType.LINKARRANGETYPE_CONTENT_PACKAGE:
                stype = ShopWindowType.ContentPackage;
                // When contentPackageDto is present, its discountPrice takes precedence over the
                // top-level price. Its type 0 means a regular package, and any other value marks a
                // single-buy package; for example, type 2 with discountPrice 0 gives
                // SingleBuyContentPackage at price 0, which gets AlreadyBuy if chargeable.
                if (jdata.ContainsKey("contentPackageDto"))
                {
                    JsonData contentPackageDto = jdata["contentPackageDto"];
                    if (contentPackageDto.ContainsKey("discountPrice"))
                    {
                        Price = contentPackageDto.GetValue("discountPrice", 0f);
                    }
                    else
                    {
                        Price = jdata.GetValue("price", 0f);
                    }
                    stype = contentPackageDto.GetValue("type", 0) == 0 ? ShopWindowType.ContentPackage : ShopWindowType.SingleBuyContentPackage;
                }
                else
                {
                    Price = jdata.GetValue("price", 0f);
                }
                // This value becomes the fallback when AddCTypeByChargeable reads isChargeable
                // again.
                IsChargeable = jdata.GetValue("isChargeable", 0) != 0;
                break;
            case LinkArrangeType.LINKARRANGETYPE_DYNAMICPROGRAM:
                stype = ShopWindowType.DynamicProgram;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// goodsPayed 
    /// </summary>
    public void AddCypeByGoodsPayed()
    {
        // Picks at most one pay badge by type, lets AlreadyBuy replace it, then may add
        // DynamicProgram as a second entry.
        CornerType cornerType = CornerType.None;
        //添加角标（已下单未付款， 已购买）
        if (IsChargeable)
        {
            if (stype == ShopWindowType.ContentPackage)
            {
                cornerType = CornerType.CompilationPay;
            }
            else if (stype == ShopWindowType.Film || stype == ShopWindowType.LiveRadio)
            {
                cornerType = CornerType.ProgramPay;
            }
            else if (stype == ShopWindowType.BrandZone || stype == ShopWindowType.SingleBuyContentPackage)
            {
                cornerType = CornerType.ProgramPackagePay;
            }
        }

        //已购买标记
        if (Goodspayed || (IsChargeable && ((stype == ShopWindowType.SingleBuyContentPackage && Price == 0))))
        {
            // AlreadyBuy wins when the item is paid for, or when it is a chargeable single-buy
            // package priced 0. For example, IsChargeable true with Film and Goodspayed true
            // replaces ProgramPay with AlreadyBuy.
            cornerType = CornerType.AlreadyBuy;
        }

        // Each call appends again, so calling this method twice adds duplicate badges.
        if (cornerType != CornerType.None)
        {
            CType.Add(cornerType);
        }

        //添加角标-节目集动态更新
        if (stype == ShopWindowType.DynamicProgram)
        {
            CType.Add(CornerType.DynamicProgram);
        }
    }

    /// <summary>
    /// isChargeable
    /// </summary>
    /// <param name="jdata"></param>
    public void AddCTypeByChargeable(JsonData jdata)
    {
        // The current IsChargeable and Goodspayed act as defaults, so a missing key keeps any
        // value set earlier, such as the content-package flag.
        IsChargeable = jdata.GetValue("isChargeable", !IsChargeable ? 0 : 1) != 0;
        Goodspayed = jdata.GetValue("goodsPayed", Goodspayed);
        AddCypeByGoodsPayed();
    }

    /// <summary>
    /// show  --《显示 场景入口》
    /// </summary>
    private void InitShowChannel()
    {
        stype = ShopWindowType.ShowPlace;
    }

    /// <summary>
    /// arrange, manualArrange -- 《分类条》
    /// </summary>
    /// <param name="jdata"></param>
    private void InitChannelConfig(JsonData jdata)
    {
        stype = ShopWindowType.Arrange;
    }

    /// <summary>
    /// program --《影片》
    /// </summary>
    /// <param name="jdata"></param>
    private void InitProgramConfig(JsonData jdata)
    {
        stype = ShopWindowType.Film;
        operating = OperatingAuthority.Play;
        // Play is the base permission. Only a VR video, recognised by videoType exactly "vr", that
        // is also downloadable is upgraded to DownLoadAndPlay.
        playUrl = jdata.GetValue("videoUrl", "");

        //全景视频
        if (jdata.GetValue("videoType", "") == "vr")
        {
            if (isDownLoad)
            {
                operating = OperatingAuthority.DownLoadAndPlay;
            }
            isVrVideo = true;
        }
    }

    /// <summary>
    /// moretTVProgram -- 《剧集》
    /// </summary>
    /// <param name="jdata"></param>
    private void InitMoreTVProgramConfig(JsonData jdata)
    {
        stype = ShopWindowType.Teleplay;
        operating = OperatingAuthority.PlayAndDetail;
    }

    /// <summary>
    /// live --《直播》
    /// </summary>
    /// <param name="jdata"></param>
    private void InitLiveConfig(JsonData jdata)
    {
        // Live tiles get a play URL but leave operating unchanged, which is None on a new object.
        stype = ShopWindowType.LiveRadio;
        playUrl = jdata.GetValue("videoUrl", "");
    }
}
