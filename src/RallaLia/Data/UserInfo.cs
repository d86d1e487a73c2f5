/*
 * A plain record of a user's mwid, nickname, access_token, avater, device_id and mobile.
 */
using System;

namespace RallaLia.Data
{
    public class UserInfo
    {
        public long mwid;
        public String nickname;
        public String access_token;
        public String avater;
        public String device_id;
        public String mobile;
    }
}
