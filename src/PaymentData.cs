/*
 * Two WData types that fill their fields from a parsed JSON reply, each giving GetValue a default
 * for every key. PaymentData reads four top-level keys, while IsPaymentData reads its payment
 * result from a nested data object.
 */
using System;
using LitJson;
using UnityEngine;

public class PaymentData : WData
{
    public string Code;
    public Boolean Result;
    public string ErrorMsg;
    public string ErrorCode;

    public override void ParseJson(JsonData jdata)
    {
        Code = jdata.GetValue("code", "");
        Result = jdata.GetValue("result", false);
		ErrorMsg = jdata.GetValue("errorMsg", "");
        ErrorCode = jdata.GetValue("errorCode", "");
    }
}

public class IsPaymentData : WData
{
    public string Msg;
    public string VideoCode;
    public string GoodsType;
    public bool IsPayment = false;
    public IsPaymentData() { }

    public override void ParseJson(JsonData jdata)
    {      
        Msg = jdata.GetValue("msg ", "");
        // Nested values are read only when a data object is present; otherwise IsPayment stays
        // false and GoodsType and VideoCode stay null.
        if (jdata.ContainsKey("data"))
        {
            var data = jdata["data"];           
            if (data != null)
            {
                IsPayment = data.GetValue("result", false);
                GoodsType = data.GetValue("goodsType", "");
                // VideoCode is filled from the goodsNo key.
                VideoCode = data.GetValue("goodsNo", "");
            }
        }
    }
}
