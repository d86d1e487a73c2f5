/*
 * Reads the related code and related type of a coupon from JSON, using an empty string for a
 * missing key.
 */
using UnityEngine;
using LitJson;

public class CouponDetailData : WData {
    public string RelatedCode;
    public string RelatedType;
    public override void ParseJson(JsonData jdata)
    {
        RelatedCode = JsonDataExt.GetValue(jdata, "relatedCode", "");
        RelatedType = JsonDataExt.GetValue(jdata, "relatedType", "");
    }
}
