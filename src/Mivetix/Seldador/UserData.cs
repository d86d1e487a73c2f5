/*
 * Reads a member profile from the "memberdata" object of a response. When that key is absent,
 * every field keeps whatever value it already had.
 */
using UnityEngine;
namespace Mivetix.Seldador
{
    public class UserData : WData
    {
        public string Uid;
        public string NickName;
        public int Level;
        public int Exp;
        public string MivetixUid;
    
        public UserData()
        { }
        public override void ParseJson(LitJson.JsonData jdata)
        {
            if (jdata.ContainsKey("memberdata"))
            {
                LitJson.JsonData datajd = jdata["memberdata"];
                Uid = datajd.GetValue("uid", "");
                NickName = datajd.GetValue("nickname", "");
                // Level passes 1 as its GetValue fallback, while Exp passes 0.
                Level = datajd.GetValue("level", 1);
                Exp = datajd.GetValue("exp", 0);
                // MivetixUid comes from its own key, separate from the "uid" that fills Uid.
                MivetixUid = datajd.GetValue("whaleyuid", "");
            }
        }
    }
}
