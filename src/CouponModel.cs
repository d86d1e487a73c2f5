/*
 * Wraps coupon and preview requests behind a lazily created singleton. It turns each JSON response
 * from SmurfsHttpInterface into a typed object or an error string and hands it to the caller's
 * callbacks. Every public method returns at once and reports later through its callback.
 * Redemption maps each known pair of code and subCode to a fixed message. GetVideoDetail delegates
 * to ShopWindowModel instead of calling the HTTP layer itself, and the list call fills a
 * PageListData from the response's data node and its content array.
 */
using LitJson;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Mivetix.Seldador;

public class CouponModel {
    /// <summary>
    /// Created on first read of Instance; the constructor is public, so other code can still make
    /// separate instances.
    /// </summary>
    private static CouponModel _instance;

    public CouponModel() {

    }

    public static CouponModel Instance {
        get {
            if (_instance == null) {
                _instance = new CouponModel();
            }
            return _instance;
        }
    }

    void Start() {

    }

    /// <summary>
    /// 优惠券兑换
    /// </summary>
    public void UserDoRedeem(string redeemCode, Action<string> error, Action<CouponData> success) {
        // Both code and subCode must match for a branch to fire. For example, code "400" with
        // subCode "033" gives the not-found message, while code "400" with an unlisted subCode
        // falls through to the final branch.
        SmurfsHttpInterface.Instance.RequestUserDoRedeem(redeemCode, (JsonData jsondata) => {
            Debug.Log("userDoRedeem:" + JsonMapper.ToJson(jsondata));

            // Fields are read as strings with "" as the default, so a missing field never matches
            // a listed pair and ends in the final branch.
            var code = jsondata.GetValue("code", "");
            var subCode = jsondata.GetValue("subCode", "");
            var msg = jsondata.GetValue("msg", "");

            if (code == "200" && subCode == "000") {
                var data = new CouponData();
                data.ParseJson(jsondata["data"]);
                success(data);
            } else if (code == "400" && subCode == "001") {
                error("用户id为空");
            } else if (code == "400" && subCode == "014") {
                error("签名参数为空");
            } else if (code == "400" && subCode == "032") {
                error("\t兑换码为空");
            } else if (code == "400" && subCode == "033") {
                error("兑换码不存在");
            } else if (code == "400" && subCode == "034") {
                error("兑换码已被本人兑换");
            } else if (code == "400" && subCode == "035") {
                error("兑换码已被他人兑换");
            } else if (code == "400" && subCode == "036") {
                error("用户已拥有此券");
            } else if (code == "400" && subCode == "037") {
                error("活动失效或者已过期");
            } else if (code == "401" && subCode == "000") {
                error("鉴权失败");
            } else if (code == "500" && subCode == "000") {
                error("系统异常");
            } else {
                string astr = Regex.Unescape(msg);
                error(astr);
            }
        }, null);
    }

    /// <summary>
    /// 判断直播是否可试看
    /// </summary>
    public void IsThisLiveCanTryAndSee(string code, Action<string, bool> cb) {
        string token = PluginInterface.getDeviceToken();
        SmurfsHttpInterface.Instance.GetLiveCanTryAndSee(code, token, (JsonData jsondata) => {
            JsonData data = jsondata["data"];
            Debug.Log(LitJson.JsonMapper.ToJson(jsondata));
            // result defaults to false, so a response without it reports false to cb; msg is
            // passed in both cases.
            var result = data.GetValue("result", false);
            var msg = data.GetValue("msg", "");
            if (data != null && result != false) {
                cb(msg, true);
            } else {
                cb(msg, false);
            }
        }, null);
    }

    /// <summary>
    /// 查询视频详情
    /// </summary>
    public void GetVideoDetail(string code, string type, Action<VideoDetail> cb) {
        // Only "recorded" and "live" are handled; any other type returns without ever calling cb.
        // Each branch casts the WData from ShopWindowModel to its concrete type before asking it
        // for a VideoDetail.
        switch (type) {
            case "recorded":
                ShopWindowModel.Instance.GetFilmDetail(code, (WData wd) => {
                    var detail = wd as FilmDetailData;
                    cb(detail.GetDetail());
                });
                break;
            case "live":
                ShopWindowModel.Instance.GetLiveDetail(code, (WData wd) => {
                    var detail = wd as LivePlayData;
                    cb(detail.GetDetail());
                });
                break;
        }
    }


    /// <summary>
    /// 根据券查询详情
    /// </summary>
    public void GetCouponDetailByCouponCode(string coupon, Action<CouponDetailData> cb) {
        SmurfsHttpInterface.Instance.GetCouponDetail(coupon, (JsonData jd) => {
            string code = jd.GetValue("code", "");
            // A 200 code without a data node counts as failure, so callers must handle a null
            // CouponDetailData.
            if (code == "200" && jd.ContainsKey("data")) {
                var da = new CouponDetailData();
                var dataJD = jd["data"];
                da.ParseJson(dataJD);
                cb(da);
            } else {
                cb(null);
            }
        }, null);
    }

    public void GetMyCouponList(int page, int pageSize, Action<PageListData> cb) {
        SmurfsHttpInterface.Instance.GetVideoVoucher(page, pageSize, (JsonData jd) => {
            Debug.Log(JsonMapper.ToJson(jd));
            // Each node is checked before use. A response with no data, a non-object data or no
            // content array therefore still reaches cb with a PageListData, possibly empty,
            // instead of skipping the callback.
            JsonData dataNode = jd.ContainsKey("data") ? jd["data"] : null;
            JsonData data = (dataNode != null && dataNode.IsObject && dataNode.ContainsKey("content")) ? dataNode["content"] : null;
            var listData = new PageListData();
            if (dataNode != null) {
                // Paging fields come from the data node first; the content entries are then
                // appended in response order.
                listData.ParseJson(dataNode);
            }
            if (data != null && data.IsArray) {
                for (var i = 0; i < data.Count; i++) {
                    var da = new CouponData();
                    da.ParseJson(data[i]);
                    listData.AddWData(da);
                }
            }
            cb(listData);
        }, null);
    }


    void Update() {

    }
}
