/*
 * Loads the top-level channel tree once and caches it along with each channel's second-level shop
 * windows. GetTotleChannel requests the tree only while nothing is cached and marks the first
 * channel as home. It also indexes each channel's children by code in childrens.
 * GetLabelData(code, cb) reads that index, so it can answer only after the tree has loaded.
 */
using LitJson;
using System;
using System.Collections.Generic;
using Mivetix.Seldador;

public class OneLevelChannelModel {
    private WData oneLevelChannels;
    /// <summary>
    /// Maps a channel code to the shop windows built from that channel's children; a code appears
    /// only if it had at least one child.
    /// </summary>
    private Dictionary<string, WData> childrens = new Dictionary<string, WData>();
    private static OneLevelChannelModel _instance;
    public OneLevelChannelModel() {
    }
    public static OneLevelChannelModel Instance {
        get {
            if (_instance == null) {
                _instance = new OneLevelChannelModel();
            }
            return _instance;
        }
    }

    void Start() {
    }

    public void GetLabelData() {
    }

    public void GetLabelData(string code, Action<WData> cb) {
        // An unknown code never calls cb.
        if (childrens.ContainsKey(code)) {
            cb(childrens[code]);
        }
    }

    public void GetTotleChannel(Action<WData> cb, Action<ErrorData> error = null) {
        // The cache is set inside the response, so calls made while a request is still pending
        // each start their own request.
        if (oneLevelChannels == null) {
            SmurfsHttpInterface.Instance.RequestTopData((JsonData jData) => {
                oneLevelChannels = new WData();
                // A response missing data or children still caches an empty WData, so later calls
                // do not retry.
                if (!jData.ContainsKey("data") || !jData["data"].ContainsKey("children")) {
                    cb(oneLevelChannels);
                    return;
                }
                JsonData rs = jData["data"]["children"];
                if (rs.IsArray) {
                    for (int i = 0; i < rs.Count; i++) {
                        OneLevelChannelData tD = new OneLevelChannelData();
                        tD.ParseJson(rs[i]);
                        // Channels that share a code append to the same list in childrens.
                        AddTabItem(tD.code, rs[i]);
                        if (i == 0) {
                            tD.IsHome = true;
                        }
                        oneLevelChannels.AddWData(tD);
                    }
                }
                cb(oneLevelChannels);
            }, (JsonData errorJson) => {
                // Errors reach the caller as null and leave the cache empty, so the next call
                // retries.
                if (error != null) error(null);
            });
        } else {
            cb(oneLevelChannels);
        }
    }

    private void AddTabItem(string key, JsonData child) {

        JsonData child2nd = child["children"];
        if (child2nd != null && child2nd.Count > 0) {
            for (int i = 0; i < child2nd.Count; i++) {
                ShopWindowData shopWindow = new ShopWindowData();
                string name = child2nd[i].GetValue("name", "");
                // One leading 'S' is stripped; for example, "SMovies" becomes "Movies". An empty
                // name stays empty.
                if (!string.IsNullOrEmpty(name) && name[0] == 'S') {
                    name = name.Remove(0, 1);
                }
                shopWindow.shop_window_name = name;
                shopWindow.linkArrangeValue = child2nd[i].GetValue("code", "");
                // Only type 2 becomes Arrange. Every other value becomes Recommendpage, including
                // a missing type, which reads as 0.
                shopWindow.stype = child2nd[i].GetValue("type", 0) != 2 ? ShopWindowType.Recommendpage : ShopWindowType.Arrange;
                if (!childrens.ContainsKey(key)) {
                    childrens.Add(key, new WData());
                }
                childrens[key].AddWData(shopWindow);
            }
        }
    }
    void Update() {
    }
}
