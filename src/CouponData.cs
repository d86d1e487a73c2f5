/*
 * Reads one coupon from JSON: its names, codes, type, source, status, price, the item it relates
 * to and its creation time. It also derives a live flag and a redeem code from the raw fields.
 */
using UnityEngine;
using LitJson;

public class CouponData : WData
{
    public string CouponName;

    public string CouponCode;

    public int CouponType;

    public string CouponSource;

    public string CouponSourceCode;

    public int CouponStatus;

    public string RedeemCode;

    public int LiveStatus;

    public long CreateTime;

    public bool IsLive = false;

    public float Price;

    public string relatedType;

    public string relatedCode;

    public override void ParseJson(JsonData jdata)
    {
        this.CouponName = JsonDataExt.GetValue(jdata, "displayName", "");
        this.CouponCode = JsonDataExt.GetValue(jdata, "couponCode", "");
        // A missing couponType defaults to 1, not 0.
        this.CouponType = JsonDataExt.GetValue(jdata, "couponType", 1);
        this.CouponSource = JsonDataExt.GetValue(jdata, "couponSource", "");
        this.CouponSourceCode = JsonDataExt.GetValue(jdata, "couponSourceCode", "");
        this.CouponStatus = JsonDataExt.GetValue(jdata, "couponStatus", 0);
        // True whenever the key is present, whatever its value; LiveStatus then holds that value,
        // or 0 if the key is absent.
        IsLive = jdata.ContainsKey("liveStatus") ? true : false;
        this.LiveStatus = JsonDataExt.GetValue(jdata, "liveStatus", 0);
        // Integer division drops the remainder, so 12345 becomes 12.
        this.CreateTime = JsonDataExt.GetValue(jdata, "createTime", 0L) / 1000;
        // The source code doubles as the redeem code only when the source is exactly "redeemCode";
        // otherwise RedeemCode is empty.
        RedeemCode = this.CouponSource == "redeemCode" ? CouponSourceCode : "";
        Price = JsonDataExt.GetValue(jdata, "price", 0f);
        relatedType = JsonDataExt.GetValue(jdata, "relatedType", "");
        relatedCode = JsonDataExt.GetValue(jdata, "relatedCode", "");
    }
}
