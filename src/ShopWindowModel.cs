/*
 * Turns responses for shop windows, recommendations, details and content packages into WData
 * objects; each public method starts a request and answers through its callback. Only program
 * details are cached. GetFilmDetail adds to _serverCache without replacing, GetTVPlayDetail reads
 * the cache first and overwrites it, and both share the one dictionary keyed by code. Payment
 * state for content packages is filled in a second pass through SDKUtil: once for the whole
 * package when its type is 0, otherwise item by item with a countdown until all have answered.
 * Local media comes from SDKUtil rather than HTTP.
 */
using LitJson;
using System;
using System.Collections.Generic;
using Mivetix.Seldador;
using RallaLia.Data;

public class ShopWindowModel {
    private static ShopWindowModel _ins;
    /// <summary>
    /// Keyed only by code, so a FilmDetailData and a TVPlayData for the same code share one slot,
    /// and GetTVPlayDetail can return an object stored by GetFilmDetail.
    /// </summary>
    private Dictionary<string, WData> _serverCache = new Dictionary<string, WData>();

    public ShopWindowModel() {

    }

    public static ShopWindowModel Instance {
        get {
            if (_ins == null) {
                _ins = new ShopWindowModel();
            }
            return _ins;
        }
    }

    /// <summary>
    /// On a hit it returns true and passes the cached value to cb; a null cb still counts as a hit.
    /// </summary>
    private bool GetCache(string code, Action<WData> cb) {

        if (_serverCache.ContainsKey(code)) {

            if (cb != null) {
                cb(_serverCache[code]);
            }
            return true;
        }
        return false;

    }

    public void GetShopWindowList(string code, Action<WData, Typesetting> cb, int pagenum = 0, int pageSize = 6) {
        // Only the first recommend area is read. Its elements become ShopWindowData tagged with
        // the linkId the request passes back and with the data node's name.
        SmurfsHttpInterface.Instance.RequestSecondLevelShopWindow(code, (jdata, linkId) => {
            WData da = new WData();
            // A missing data node gives an empty WData with SPFPC; data with no areas gives an
            // empty WData with OnePic.
            if (!jdata.ContainsKey("data")) {
                cb(da, Typesetting.SPFPC);
            } else {
                var dataNode = jdata["data"];
                var areas = !dataNode.ContainsKey("recommendAreas") ? null : dataNode["recommendAreas"];
                if (areas != null && areas.Count > 0) {
                    var itemS = !areas[0].ContainsKey("recommendElements") ? null : areas[0]["recommendElements"];
                    // The response's layout counts from 1 and the enum from 0. For example, layout
                    // 3 casts to the Typesetting with value 2, and a missing layout reads as 1 and
                    // gives value 0.
                    var ts = (Typesetting)(areas[0].GetValue("layout", 1) - 1);
                    if (itemS != null) {
                        string containerName = dataNode.GetValue("name", "");
                        for (var i = 0; i < itemS.Count; i++) {
                            var item = new ShopWindowData();
                            item.ContainerCode = linkId;
                            item.ContainerName = containerName;
                            item.ContainerStype = ShopWindowType.Recommendpage;
                            item.ParseJson(itemS[i]);
                            da.AddWData(item);
                        }
                    }
                    cb(da, ts);
                } else {
                    cb(da, Typesetting.OnePic);
                }
            }
        }, null);
    }

    public void GetRecommendDataWithOutLayout(string code, Action<WData> cb) {
        // Keeps the items and drops the layout.
        GetRecommendData(code, (WData data, Typesetting setting) => {
            cb(data);
        });
    }

    public void GetRecommendData(string code, Action<WData, Typesetting> cb) {
        SmurfsHttpInterface.Instance.RequestRecommendTreeData(code, (jdata) => {
            WData da = new WData();
            if (!jdata.ContainsKey("data")) {
                cb(da, Typesetting.SPFPC);
            } else {
                // As in GetShopWindowList, no areas gives cb empty data with OnePic.
                var areas = jdata["data"]["recommendAreas"];
                if (areas != null && areas.Count > 0) {
                    var itemS = !areas[0].ContainsKey("recommendElements") ? null : areas[0]["recommendElements"];
                    // Same 1-based to 0-based layout conversion as in GetShopWindowList.
                    var ts = (Typesetting)(areas[0].GetValue("layout", 1) - 1);
                    if (itemS != null) {
                        for (var i = 0; i < itemS.Count; i++) {
                            var item = new ShopWindowData();
                            // Items here are tagged with the requested code itself and get no
                            // ContainerName.
                            item.ContainerCode = code;
                            item.ContainerStype = ShopWindowType.Recommendpage;
                            item.ParseJson(itemS[i]);
                            da.AddWData(item);
                        }
                    }
                    cb(da, ts);
                } else {
                    cb(da, Typesetting.OnePic);
                }
            }
        }, null);
    }

    public void GetArrangeDetail(string code, Action<WData> cb) {
        WData data = new WData();
        SmurfsHttpInterface.Instance.RequestFindTreeNodeCode(code, (JsonData jdata) => {
            var dataNode = jdata["data"];
            var itemS = !dataNode.ContainsKey("arrangeTreeElements") ? null : dataNode["arrangeTreeElements"];
            // A non-empty bigImageUrl makes the node a brand zone: cb gets a single BrandZoneData
            // and the element list is ignored. Otherwise each arrangeTreeElements entry becomes a
            // NodeTreeShopWindow, and cb gets an empty WData when there are none.
            if (dataNode.GetValue("bigImageUrl", "") != "") {
                var bDetail = new BrandZoneData();
                bDetail.ParentCode = code;
                bDetail.ParseJson(dataNode);
                cb(bDetail);
            } else {
                if (itemS != null && itemS.Count > 0) {
                    for (var i = 0; i < itemS.Count; i++) {
                        JsonData item = itemS[i];
                        var shopWindow = new NodeTreeShopWindow();
                        shopWindow.ContainerCode = code;
                        shopWindow.ContainerStype = ShopWindowType.Arrange;
                        shopWindow.ParseJson(item);
                        data.AddWData(shopWindow);
                    }
                }
                cb(data);
            }
        }, null);
    }

    public void GetFilmDetail(string code, Action<WData> cb) {
        SmurfsHttpInterface.Instance.RequestProgramDetail(code, (JsonData jdata) => {
            FilmDetailData data = new FilmDetailData();
            if (jdata.ContainsKey("data")) data.ParseJson(jdata["data"]);
            // The first response per code is cached; later responses still reach cb but leave the
            // cached object unchanged.
            if (!_serverCache.ContainsKey(code)) _serverCache.Add(code, data);
            cb(data);
        }, null);
    }

    public void GetContentPackageDetail(string code, Action<ContentPage> cb) {
        SmurfsHttpInterface.Instance.GetContentPackage(code, 1000, 0, (JsonData jdata) => {
            JsonData dataNode = jdata["data"];
            var cpData = new ContentPage();
            // A package without items.content gives an empty ContentPage with no ParentCode;
            // otherwise a fresh ContentPage is parsed and tagged with code.
            if (dataNode == null || !dataNode.ContainsKey("items") || !dataNode["items"].ContainsKey("content")) {
                cb(cpData);
            } else {
                var data = new ContentPage();
                data.ParentCode = code;
                data.ParseJson(dataNode);
                cb(data);
            }
        }, null);
    }

    public void GetContentPackageDetailWithPayed(string code, Action<ContentPage> cb) {
        GetContentPackageDetail(code, (cpData) => {
            // Type 0 checks payment once for the whole package and copies the result onto every
            // item. Other types check each item separately through ResetContentPackageItem, and cb
            // waits until all items have answered.
            if (cpData.Type == 0) {
                SDKUtil.Instance.GoodIsPaymentByMine(cpData.PackCode, "content_packge", (WData payData) => {
                    var earningsData = payData as IsPaymentData;
                    // Counts as paid only when the user is logged in and the SDK reports payment,
                    // so a logged-out user sees every item as unpaid.
                    cpData.Goodspayed = PluginDataManager.GetInstance().isLogin() && earningsData.IsPayment;
                    cpData.CType.Clear();
                    cpData.AddCypeByGoodsPayed();
                    for (int i = 0; i < cpData.ListData.Count; i++) {
                        (cpData.ListData[i] as ContentPackageWindow).Goodspayed = cpData.Goodspayed;
                    }
                    cb(cpData);
                });
            } else {
                ResetContentPackageItem(cpData.ListData, () => {
                    cb(cpData);
                });
            }
        });
    }

    public void ResetContentPackageItem(List<WData> list, Action completeCallBack) {
        // Counts down by one per finished item and calls completeCallBack when the count reaches
        // zero. For example, three items call it once, after the third answer, in whatever order
        // the answers arrive; an empty list calls it right away.
        var total = list.Count;
        if (total == 0) completeCallBack();
        for (int i = 0; i < list.Count; i++) {
            ResetContentItem(list[i] as ContentPackageWindow, () => {
                total--;
                if (total == 0) {
                    completeCallBack();
                }
            });
        }
    }

    private void ResetContentItem(ContentPackageWindow item, Action cb) {
        // List entries that are not ContentPackageWindow arrive here as null and count as done
        // without a payment check.
        if (item == null) {
            cb();
        } else
            SDKUtil.Instance.GoodIsPaymentByMine(item.code, item.ProgramType, (WData payData) => {
                var earningsData = payData as IsPaymentData;
                item.Goodspayed = PluginDataManager.GetInstance().isLogin() && earningsData.IsPayment;
                // Only type 1 items rebuild their CType from the payment result.
                if (item.Type == 1) item.AddCypeByGoodsPayed();
                cb();
            });
    }



    public void GetLiveDetail(string code, Action<WData> cb) {
        // Not cached; a response without data gives an unparsed LivePlayData.
        SmurfsHttpInterface.Instance.RequestLiveDetail(code, (JsonData jdata) => {
            LivePlayData data = new LivePlayData();
            if (jdata.ContainsKey("data")) data.ParseJson(jdata["data"]);
            cb(data);
        }, null);
    }

    public void GetDynamicProgramDetail(string code, Action<WData> cb) {
        // Falls back to a fixed id when no user info is loaded.
        long userId = PluginDataManager.GetInstance().userInfo == null ? 111 : PluginDataManager.GetInstance().userInfo.mwid;
        SmurfsHttpInterface.Instance.GetInteractSceneData(userId, code,
            (jdata) => {
                CinemaInteractData cinemaData = new CinemaInteractData();
                // JsonMapper maps the whole response onto a new CinemaInteractData, replacing the
                // object created on the line before; ParseJson is then called with null instead of
                // a node.
                cinemaData = JsonMapper.ToObject<CinemaInteractData>(jdata.ToJson());
                cinemaData.ParseJson(null);
                cb(cinemaData);
            });
    }

    public void GetShowList(string linkId, int limit, int offset = 0, int orderby = 0, Action<WData> cb = null) {
        // OnDataReceived is one shared handler on HttpSolteDorRoomList, so each call replaces the
        // previous one and overlapping calls all report to the latest cb.
        HttpSolteDorRoomList.GetInstance().OnDataReceived = (data) => {
            WData datas = new WData();
            JsonData jdata = JsonMapper.ToObject(data);
            JsonData jd = jdata["roomlistdata"];
            // A missing roomlistdata gives an empty WData.
            if (jd != null) {
                for (var i = 0; i < jd.Count; i++) {
                    ShowData tDa = new ShowData();
                    tDa.ParseJson(jd[i]);
                    datas.AddWData(tDa);
                }
            }
            if (cb != null) cb(datas);

        };
        HttpSolteDorRoomList.GetInstance().Send(0, limit, offset, orderby, false);
    }

    public void GetLocalWDataList(Action<WData> cb) {
        WData data = new WData();
        SDKUtil.Instance.GetInputVideoInfo((WData briefs) => {

            // Each local media entry becomes a ShopWindowData whose link value is the file's local
            // path; GetLocalDetail later matches that path as its Id.
            for (int i = 0; i < briefs.Count; i++) {
                var shopWindow = new ShopWindowData();
                LocalMediaWData wd = briefs[i] as LocalMediaWData;
                shopWindow.stype = ShopWindowType.LocalMedia;
                shopWindow.ContainerStype = ShopWindowType.LocalMedia;
                shopWindow.linkArrangeValue = wd.LocalPath;
                shopWindow.shop_window_name = wd.Title;
                data.AddWData(shopWindow);
            }
            cb(data);
        });
    }

    public void GetLocalDetail(string Id, Action<VideoBrief> callBack) {
        SDKUtil.Instance.GetInputVideoInfo((WData briefs) => {
            for (var i = 0; i < briefs.Count; i++) {
                LocalMediaWData wd = briefs[i] as LocalMediaWData;
                // Returns at the first path match; when nothing matches, callBack is never called.
                if (wd.LocalPath == Id) {
                    VideoBrief data = new VideoBrief();
                    data.Id = wd.Id;
                    data.VideoFrom = VideoFrom.Local;
                    data.LocalPath = wd.LocalPath;
                    data.Title = wd.Title;
                    callBack(data);
                    return;
                }
            }
        });
    }

    private void OnShowListReceive(string data) {
    }

    public void GetTVPlayDetail(string code, Action<WData> cb) {
        // A cache hit answers at once; a later response for the same code replaces the cached
        // entry.
        if (GetCache(code, cb)) return;
        SmurfsHttpInterface.Instance.RequestProgramDetail(code, (JsonData jdata) => {
            TVPlayData data = new TVPlayData();
            if (jdata.ContainsKey("data")) data.ParseJson(jdata["data"]);
            _serverCache[code] = data;
            cb(data);
        }, null);
    }






}
