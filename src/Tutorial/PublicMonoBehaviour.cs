/*
 * Declares small shared types, some marked with XLua attributes for Lua access: a calculator
 * interface, a test enum and struct, popup and text-state enums, a delegate bound for Lua calls,
 * and a path-keyed data container interface.
 */
using UnityEngine;
using XLua;
using Ionic.Zlib;
using SoccerVR;

namespace Tutorial
{
    //这是一个C#调用Lua的例子，这里只做了一个int参用add为名的函数，
    [LuaCallCSharp(GenFlag.No)]
    public interface Calc
    {
        int add(int a, int b);
    }
    //枚举打标签成Lua可以调用的类型
    [LuaCallCSharp(GenFlag.No)]
    public enum TestEnum
    {
        E1,
        E2
    }
    //不用特指成某样东西的type
    public struct Param1
    {
        public int x;
        public string y;
    }
}

public enum showType
{
    //购买
    Pay_NormalBuyType, //购买

    Pay_SeeOverBuyType, //试看完购买提示

    Pay_PageBuyType, //页面购买

    Pay_PageLiveSeeOverBuyType, //页面直播试看完

    Pay_LiveSeeOverBuyType, //直播试看完

    Pay_BuySuccessType, //订购成功的提示界面

    Pay_BuyTipType, //购买提示

    Pay_ThreeNoPayTip, //会员权限不足消息提示

    Pay_ThreeLiveSeeOverTip, //直播试看完会员消息提示

    Pay_ThreeSeeOverTip, //试看完会员消息提示

    Pay_CommondTip, //付费一般

    //新加普通界面
    Nor_ConfirmAndCancleWindow, //一般选择（确认与取消）

    Nor_ThreeTipDisappearWindow, //机顶盒提示

    Nor_ConfirmWindow, //只有确认

    /// <summary>
    /// ShowType3 and BROWSEHISTORYREMOVE both equal Nor_ConfirmAndCancleWindow, value 11, so a
    /// switch cannot list them as separate cases, and ToString may print any of the three names.
    /// </summary>
    ShowType3 = Nor_ConfirmAndCancleWindow, //移除选中视频（确认与取消）

    BROWSEHISTORYREMOVE = Nor_ConfirmAndCancleWindow, //移除选中的观看历史
}

/// <summary>
/// Marked for XLua so that a Lua function can be called through this signature, with b and c passed
/// back by out and ref.
/// </summary>
[CSharpCallLua]
public delegate int TestOutDelegate(HotfixCalc calc, int a, out double b, ref string c);

public enum TextState
{
    StateNull = 0,
    IlegalPhoneNumber = 12,
    IlegalSafeCode = 13,
}

namespace SoccerVR
{
    public interface IDataContainer
    {
        void SetWithPath(string path, string value);

        object GetWithPath(string path);

        int GetCountWithPath(string path);

        bool ExistWithPath(string path);

        MsgDispather<string> GetMsgDispather();
    }
}
