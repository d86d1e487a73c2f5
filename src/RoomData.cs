/*
 * Parses a room-entry response: a status code, a room auth string, an optional message-service
 * endpoint and room id, and an optional pinned admin notice. The notice is not kept on RoomData.
 * It is written into the shared RoomModel.Instance, and each parse clears it first.
 * GetErrorMessage turns the status code into display text.
 */
using UnityEngine;

public class RoomData:WData
{
    public int Status;
    public string RoomAuth;
    public MessageService MsgService;
    public RoomDetail RoomD;
    public RoomData()
    { }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        Status = jdata.GetValue("status", 0);
        RoomAuth = jdata.GetValue("roomauth", "");
        // MsgService and RoomD stay null when their keys are absent.
        if (jdata.ContainsKey("msgservice"))
        {
            LitJson.JsonData servicejd = jdata["msgservice"];
            MsgService = new MessageService();
            MsgService.ParseJson(servicejd);
        }
        if (jdata.ContainsKey("roomdata"))
        {
            LitJson.JsonData roomjd = jdata["roomdata"];
            RoomD = new RoomDetail();
            RoomD.ParseJson(roomjd);
        }
        // Cleared before the check, so a response without "noticedata" removes a notice left over
        // from an earlier parse.
        Mivetix.Seldador.RoomModel.Instance.mAdminTopDanmu = null;

        if (jdata.ContainsKey("noticedata"))
        {
            Mivetix.Seldador.RoomModel.Instance.mAdminTopDanmu= new AdminTopBarrage();
            // The notice object is flat, so it goes through AdminTopBarrage, whose type is fixed
            // to AdminSticky.
            Mivetix.Seldador.RoomModel.Instance.mAdminTopDanmu.ParseJson(jdata["noticedata"]);
        }
    }
    /// <summary>
    /// Maps known negative codes to text. For example, -2008 gives the missing-room message. Zero
    /// and any unlisted code return an empty string.
    /// </summary>
    public string GetErrorMessage()
    {
        string errormassage = "";
        switch (Status)
        {
            case -1000:
                errormassage = "Access Denied!! 禁止访问";
                break;
            case -1001:
                errormassage = "MOD Empty!模块为空";
                break;
            case -1002:
                errormassage = "MOD NoExists!模块不存在";
                break;
            case -1003:
                errormassage = "Sign Failed!签名验证失败";
                break;
            case -1004:
                errormassage = "Sign Expired!签名过期";
                break;
            case -1005:
                errormassage = "Log off! 日志功能已关闭";
                break;
            case -2001:
                errormassage = "缺少参数";
                break;
            case -2004:
                errormassage =  "参数错误";
                break;
            case -2008:
                errormassage =  "房间不存在";
                break;
            case -2009:
                errormassage =  "房间因为违规已被关闭";
                break;
            case -2040:
                errormassage =  "登陆账户不存在";
                break;
        }
        return errormassage;
    }
}

/// <summary>
/// Carries only the room id from the "roomdata" object.
/// </summary>
public class RoomDetail:WData
{
    public string RoomId;
    public RoomDetail()
    { }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        RoomId = jdata.GetValue("roomid", "");
    }
}

/// <summary>
/// Message-service endpoint. Host and Port stay "" and 0 when their keys are missing.
/// </summary>
public class MessageService:WData
{
    public string Serid;
    public int LiveMax;
    public string Host;
    public int Port;
    public MessageService()
    { }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        Serid = jdata.GetValue("serid", "");
        LiveMax= jdata.GetValue("livemax", 0);
        Host = jdata.GetValue("host", "");
        Port = jdata.GetValue("port", 0);
    }
}
