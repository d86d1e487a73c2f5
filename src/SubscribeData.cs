/*
 * Holds plain data for subscriptions: SubscribeData is filled field by field by
 * SubscribeHttpManager, while SubscribeItemData fills itself from a program's JSON in ParseJson
 * and is shown by SubscribeItemManager.
 */
using LitJson;
using UnityEngine;
using RallaLia.UI;

public class SubscribeData : WData
{
    public int id;
    public string code;//编号
    public string name;//名字
    public int available;//是否可用
    public string headPic;//头像
    public string backgroundPic;//背景图
    public string info;//简介
    public int fansCount;//粉丝数
    public int fansCountFake;//用于展示的假的粉丝数
    /// <summary>
    /// SubscribeHttpManager stores the response value divided by 1000 using integer division.
    /// </summary>
    public long createTime;//创建时间
    public long updateTime;//更新时间
    /// <summary>
    /// Used as a flag: SubscribeHttpManager sets it to 1 for the subscribed list and copies
    /// cpFollow for the recommended list.
    /// </summary>
    public int isFavorite;//已收藏
}

//订阅节目的数据
public class SubscribeItemData : ShopWindowData
{
    public string cpCode;
    public int playCount;
    public string smallPic;//节目小图
    public string bigPic;//节目大图

    public override void ParseJson(JsonData jdata)
    {
        cpCode = jdata.GetValue("cpCode", "");
        smallPic = jdata.GetValue("smallPic","");
        bigPic = jdata.GetValue("bigPic","");
        code = jdata.GetValue("code","");
        // isChargeable 0 sets false and 1 sets true; any other value leaves IsChargeable as it
        // was.
        int p = jdata.GetValue("isChargeable", 0);
        if (p == 0)
        {
            this.IsChargeable = false;
        }
        else if (p == 1)
        {
            this.IsChargeable = true;
        }
        shop_window_name = jdata.GetValue("displayName", "");
        // The same "code" value is also the link value that the play button uses to look up film
        // or live details.
        linkArrangeValue = jdata.GetValue("code", "");
        linkArrangeType = "linkarrangetype_program";
        JsonData stat = jdata["stat"];
        // playCount is read from the nested "stat" object and defaults to 0 when that key is
        // absent there.
        playCount = stat.GetValue("playCount", 0);
    }
}
