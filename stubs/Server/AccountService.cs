// Stand-in for the app's servers: the account service (password and SMS sign-in, token refresh, user info, avatars).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Stubs.Server
{
    /// <summary>
    /// Users come from Data/users.json; an SMS sign-in with an unknown mobile registers a new user.
    /// The SMS code is logged instead of sent. Answers use the account envelope {code, msg, data}, code "000" on success.
    /// Every avatar address answers the one picture in Data/avatar.png.
    /// </summary>
    public sealed class AccountService
    {
        static readonly string[] Hosts = { "account.vrservice.example", "account.vr-account.example", "account.example" };

        public sealed class User
        {
            public string heliosid;
            public string username;
            public string password;
            public string mobile;
            public string avatar;
        }

        public sealed class Session
        {
            public User user;
            public string accesstoken;
            public string refreshtoken;
            public long expiretime;
        }

        readonly object gate = new object();
        readonly List<User> users;
        readonly Dictionary<string, Session> byAccess = new Dictionary<string, Session>();
        readonly Dictionary<string, Session> byRefresh = new Dictionary<string, Session>();
        readonly Dictionary<string, string> smsCodes = new Dictionary<string, string>();
        readonly Random random = new Random();
        long nextId;

        public AccountService(StubServer server)
        {
            users = JsonSerializer.Deserialize<List<User>>(File.ReadAllText(Path.Combine(server.DataDir, "users.json")), StubResponse.Options);
            nextId = users.Max(u => long.Parse(u.heliosid)) + 1;
            server.Map("POST", Hosts, "/unify/login/direct.do", q =>
            {
                Session s = SignIn(q.Param("username"), q.Param("password"));
                return s == null ? Answer("109", "username or password error", null) : Answer("000", "success", UserData(s, "old"));
            });
            server.Map("POST", Hosts, "/unify/sms/gettoken.do", q => Answer("000", "success", new { sms_token = Guid.NewGuid().ToString("N") }));
            server.Map("POST", Hosts, "/unify/sms/login-code.do", q =>
            {
                string code;
                lock (gate)
                    smsCodes[q.Param("mobile") ?? ""] = code = random.Next(1000000).ToString("D6");
                Console.WriteLine("SMS code for {0}: {1}", q.Param("mobile"), code);
                return Answer("000", "success", null);
            });
            server.Map("POST", Hosts, "/unify/login/shortcut.do", SmsSignIn);
            server.Map("POST", Hosts, "/unify/login/refresh-token.do", Refresh);
            server.Map("POST", Hosts, "/unify/user/nickname-and-pwd.do", q =>
            {
                Session s;
                lock (gate)
                {
                    if (!byAccess.TryGetValue(q.Param("accesstoken") ?? "", out s))
                        return Answer("111", "accesstoken invalid", null);
                    if (users.Exists(u => u != s.user && u.username == q.Param("nickname")))
                        return Answer("115", "nickname exists", null);
                    s.user.username = q.Param("nickname");
                    s.user.password = q.Param("password");
                }
                return Answer("000", "success", null);
            });
            server.Map("POST", Hosts, "/unify/user/reset-pwd.do", q =>
            {
                lock (gate)
                {
                    string mobile = smsCodes.FirstOrDefault(c => c.Value == q.Param("code")).Key;
                    User u = mobile == null ? null : users.Find(x => x.mobile == mobile);
                    if (u == null)
                        return Answer("104", "sms code error", null);
                    u.password = q.Param("password");
                    smsCodes.Remove(mobile);
                }
                return Answer("000", "success", null);
            });
            server.Map(null, Hosts, "/unify/user/info.do", q =>
            {
                Session s;
                lock (gate)
                    if (!byAccess.TryGetValue(q.Param("accesstoken") ?? "", out s) || s.expiretime < DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                        return Answer("111", "accesstoken invalid", null);
                return Answer("000", "success", UserData(s, "old"));
            });
            byte[] avatar = File.ReadAllBytes(Path.Combine(server.DataDir, "avatar.png"));
            server.Map("GET", new[] { "img.mediahost.example" }, "/avatar/{file}", q => new StubResponse { ContentType = "image/png", Body = avatar });
        }

        /// <summary>The live session of an access token; null when unknown or expired.</summary>
        public Session Find(string accesstoken)
        {
            Session s;
            lock (gate) return byAccess.TryGetValue(accesstoken ?? "", out s) && s.expiretime >= DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? s : null;
        }

        /// <summary>Signs in by mobile or user name and password; null when they match no user.</summary>
        public Session SignIn(string name, string password)
        {
            lock (gate)
            {
                User u = users.Find(x => (x.mobile == name || x.username == name) && x.password == password);
                return u == null ? null : Issue(u);
            }
        }

        /// <summary>The last SMS code sent to the mobile; null when none was.</summary>
        public string SmsCode(string mobile)
        {
            string code;
            lock (gate)
                return smsCodes.TryGetValue(mobile, out code) ? code : null;
        }

        StubResponse SmsSignIn(StubRequest q)
        {
            string mobile = q.Param("mobile");
            lock (gate)
            {
                string sent;
                if (string.IsNullOrEmpty(mobile) || !smsCodes.TryGetValue(mobile, out sent) || sent != q.Param("code"))
                    return Answer("104", "sms code error", null);
                string regType = "old";
                User u = users.Find(x => x.mobile == mobile);
                if (u == null)
                {
                    u = new User { heliosid = (nextId++).ToString(), username = "vr_" + mobile, password = "", mobile = mobile, avatar = "" };
                    users.Add(u);
                    regType = "new";
                }
                return Answer("000", "success", UserData(Issue(u), regType));
            }
        }

        StubResponse Refresh(StubRequest q)
        {
            lock (gate)
            {
                Session old;
                if (!byRefresh.TryGetValue(q.Param("refreshtoken") ?? "", out old) || old.accesstoken != q.Param("accesstoken"))
                    return Answer("112", "refreshtoken invalid", null);
                byAccess.Remove(old.accesstoken);
                byRefresh.Remove(old.refreshtoken);
                Session s = Issue(old.user);
                return Answer("000", "success", new { s.accesstoken, s.refreshtoken, s.expiretime });
            }
        }

        Session Issue(User u)
        {
            Session s = new Session
            {
                user = u,
                accesstoken = Guid.NewGuid().ToString("N"),
                refreshtoken = Guid.NewGuid().ToString("N"),
                expiretime = DateTimeOffset.UtcNow.AddDays(7).ToUnixTimeSeconds()
            };
            byAccess[s.accesstoken] = s;
            byRefresh[s.refreshtoken] = s;
            return s;
        }

        static object UserData(Session s, string regType)
        {
            return new { s.accesstoken, s.refreshtoken, s.expiretime, s.user.heliosid, s.user.username, s.user.avatar, s.user.mobile, reg_type = regType };
        }

        static StubResponse Answer(string code, string msg, object data)
        {
            return StubResponse.Json(new { code, msg, data });
        }
    }
}
