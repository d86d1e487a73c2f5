/*
 * Maps one search result entry onto the window fields, using "code" for both code and link value.
 * Only program_type "dynamic" changes stype; any other value leaves it unchanged.
 * AddCypeByGoodsPayed runs after all fields are set.
 */
using LitJson;
using UnityEngine;

public class SearchWData : ShopWindowData
{

    public override void ParseJson(JsonData jdata)
    {
        pic_url = jdata.GetValue("small_pic", "");
        shop_window_name = jdata.GetValue("display_name", "");
        code = jdata.GetValue("code", "");
        linkArrangeValue = jdata.GetValue("code", "");
        string pt = jdata.GetValue("program_type", "");
        switch (pt) {
            case "dynamic":
                stype = ShopWindowType.DynamicProgram;
                break;
        }
        AddCypeByGoodsPayed();           
    }
}
