/*
 * Carries one bullet comment's text, owner flag, color string and display duration.
 */
using System;

internal class DanmuMessage
{
    //消息内容
    public String mes;
    //是否为自己的弹幕
    public bool IsMyself;
    //该条弹幕色值
    public string colorStr;
    //消息持续时间
    public long duration;
    public long respon_time;
}
