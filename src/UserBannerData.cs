/*
 * Holds a user banner notice: user id, nickname, type, room id, display duration and message, read
 * from one flat JSON object. Type stays a string.
 */
using UnityEngine;

public class UserBannerData:WData
{
   public string Uid;
   public string NickName;
   public string Type;
    public string RoomId;

    public int Duration;
    public string Message;
    public UserBannerData()
    { }
    public override void ParseJson(LitJson.JsonData jdata)
    {
        Uid = jdata.GetValue("uid", "");
        // This key is "nickName", spelled differently from the "nickname" used by the barrage and
        // member parsers.
        NickName = jdata.GetValue("nickName", "");
        Type = jdata.GetValue("type", "");
        RoomId = jdata.GetValue("roomId", "");

        Duration = jdata.GetValue("duration", 0);
        Message= jdata.GetValue("message", "");
    }
}
