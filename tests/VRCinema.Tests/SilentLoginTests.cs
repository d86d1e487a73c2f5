/*
 * Signs in on the test server, saves the access and refresh tokens under the LoginToken preference
 * and clears the user. It then checks that the splash restores the user from those tokens and
 * posts GET_USERINFO_RESULT with state 1. The finally block removes the observer and clears the
 * user again so the login does not carry into other tests.
 */
using System;
using RallaLia.Data;
using Stubs.Server;
using UnityEngine;
using Xunit;

public class SilentLoginTests : EngineTest
{
    [Fact]
    public void StoredTokensBringBackTheUser()
    {
        AccountService.Session session = TestStart.Server.Accounts.SignIn("Tester", "abc12345");
        PlayerPref pref = new PlayerPref("LoginToken");
        pref.SetString("accesstoken", session.accesstoken);
        pref.SetString("refreshtoken", session.refreshtoken);
        pref.Save();
        PluginDataManager.GetInstance().userInfo = null;
        LoginResultMsg posted = null;
        Action<object> observer = x => posted = x as LoginResultMsg;
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.GET_USERINFO_RESULT, observer);
        try
        {
            TestStart.Splash();

            Assert.True(PlayerLoop.RunUntil(() => PluginDataManager.GetInstance().isLogin()));
            UserInfo user = PluginDataManager.GetInstance().userInfo;
            Assert.Equal(10001L, user.mwid);
            Assert.Equal("Tester", user.nickname);
            Assert.Equal(1, posted.state);
            Assert.Equal("getUserInfo", posted.msg);
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.GET_USERINFO_RESULT, observer);
            PluginDataManager.GetInstance().userInfo = null;
        }
    }
}
