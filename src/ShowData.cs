/*
 * Maps a show-room listing entry onto shop-window fields. The type is fixed to ShowPlace, the room
 * id becomes the link value, and the image and name become the picture and title, alongside the
 * Charm, Follownum and Livenum counters.
 */
using UnityEngine;

public class ShowData : ShopWindowData
{
    //roomid,image, charm、follownum、livenum、name
    public int Charm;
    public int Follownum;
    public int Livenum;
    public int IsOnLiving;
 

    public ShowData() : base()
    { }

    public override void ParseJson(LitJson.JsonData jdata)
    {

        stype = ShopWindowType.ShowPlace;
        linkArrangeValue = jdata.GetValue("roomid", "");
        pic_url = jdata.GetValue("image", "");
        shop_window_name = jdata.GetValue("name", "");
        Charm = jdata.GetValue("charm", 0);
        Follownum = jdata.GetValue("follownum", 0);
        Livenum = jdata.GetValue("livenum", 0);
        // IsOnLiving holds the raw "status" integer, not a boolean.
        IsOnLiving = jdata.GetValue("status", 0);
    }
   
}
