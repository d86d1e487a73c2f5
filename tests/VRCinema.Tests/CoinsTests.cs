/*
 * Tests for the coin balance view and the redeem-code page, run against the stub server. SignIn
 * logs in through the stub AccountService and copies the session's id, name, mobile, token and
 * avatar into PluginDataManager's userInfo; each test clears it again in finally. RedeemPage
 * registers the factory for the redeem page, with an item template built through
 * PlayerLoop.BuildAsset. The coupon test registers its notification observers before showing the
 * page and removes them in finally.
 */
using System.Linq;
using RallaLia.Data;
using RallaLia.UI;
using Stubs.Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestStart;

public class CoinsTests : EngineTest
{
    internal static void SignIn(string name, string password)
    {
        // heliosid is parsed with long.Parse, so a non-numeric id from the stub would throw
        // FormatException before userInfo is set.
        AccountService.Session s = TestStart.Server.Accounts.SignIn(name, password);
        PluginDataManager.GetInstance().userInfo = new UserInfo
        {
            mwid = long.Parse(s.user.heliosid), nickname = s.user.username, mobile = s.user.mobile,
            access_token = s.accesstoken, avater = s.user.avatar
        };
    }

    /// page_RedeemCode as its prefab holds it.
    internal static void RedeemPage()
    {
        // Registered under the page's resource path. The test then shows page_RedeemCode through
        // ContextManager and gets this RedeemPageManager back as the view.
        PlayerLoop.Prefabs["UI/Page_new/RedeemCodePanel"] = () =>
        {
            var go = new GameObject("RedeemCodePanel", typeof(RectTransform));
            go.SetActive(false);
            RedeemPageManager page = go.AddComponent<RedeemPageManager>();
            page.RedeemItem_content = Part<GridLayoutGroup>(go.transform, "Grid");
            page.NullItemTips = TestStart.Child(go.transform, "NullTips").gameObject;
            // The item template is supplied as a built asset, not a child in the hierarchy; the
            // test later finds the item instances under Grid.
            page.RedeemItem_Prefab = PlayerLoop.BuildAsset(() =>
            {
                var item = new GameObject("RedeemItem");
                RedeemItemManager m = item.AddComponent<RedeemItemManager>();
                m.itemName_text = Part<Text>(item.transform, "Name");
                m.itemPrice_text = Part<Text>(item.transform, "Price");
                m.buytime_text = Part<Text>(item.transform, "Time");
                m.ItemState_Text = Part<Text>(item.transform, "State");
                m.Redeemcode_text = Part<Text>(item.transform, "Code");
                m.NewItem_bg = Part<Image>(item.transform, "New");
                return item;
            });
            go.SetActive(true);
            return go;
        };
    }

    [Fact]
    public void CoinViewShowsTheBalanceAndSendsTheTopUpLink()
    {
        TestStart.Splash();
        HistoryTests.Home();
        SignIn("Tester", "abc12345");
        try
        {
            var right = new GameObject("RightPanel");
            // The right panel stays inactive until every field is assigned, so HomePageRightView's
            // startup code sees a complete object.
            right.SetActive(false);
            HomePageRightView home = right.AddComponent<HomePageRightView>();
            home.Username = TestStart.Child(right.transform, "Username").gameObject;
            home.Username.AddComponent<Image>();
            Part<Text>(home.Username.transform, "Name");
            home.androidBtnRoot = TestStart.Child(right.transform, "Android").gameObject;
            home.iosBtnRoot = TestStart.Child(right.transform, "IOS").gameObject;
            home.UserIcon = Part<RawImage>(right.transform, "Icon");
            home.Login_Btn = Part<Button>(right.transform, "Login");
            home.Registe_Btn = Part<Button>(right.transform, "Registe");
            home.CalmenixCoinText = Part<Text>(right.transform, "Coin");
            home.NewUpdata_img = Part<Image>(right.transform, "New");
            home.Whaleycoin_btn = Part<Image>(right.transform, "CoinBtn").gameObject.AddComponent<SelectedableBtn>();
            home.Whaleycoin_btn.btnText = Part<Text>(home.Whaleycoin_btn.transform, "Text");
            right.SetActive(true);
            // Waits for the balance to be filled in; 1234 is the balance the stub server holds for
            // this account.
            Assert.True(PlayerLoop.RunUntil(() => home.CalmenixCoinText.text != "", 5f));
            Assert.Equal("鲸币(余额1234)", home.CalmenixCoinText.text);

            // The coin view prefab has to be registered before the button click that opens it.
            PlayerLoop.Prefabs["UI/Userlogin/mivetixCoin"] = () =>
            {
                var go = new GameObject("mivetixCoin");
                go.AddComponent<RectTransform>();
                MivetixCoinView v = go.AddComponent<MivetixCoinView>();
                v.coinvalue = Part<Text>(go.transform, "Value");
                v.notceString = Part<Text>(go.transform, "Notice");
                v.sectext = Part<Text>(go.transform, "Sec");
                v.sendmsgbtn = Part<Image>(go.transform, "Send").gameObject.AddComponent<Button>();
                v.notion = TestStart.Child(go.transform, "Notion").gameObject;
                return go;
            };
            home.OnMivetixCoinButton();
            // Two frames let the context switch finish before the active context is checked.
            PlayerLoop.RunFrames(2);
            Assert.Same(ContextDefine.panel_MivetixCoin, ContextManager.Instance.ActiveContext);
            MivetixCoinView view = (MivetixCoinView)ContextManager.Instance.GetViewByContext(ContextDefine.panel_MivetixCoin);
            Assert.Equal("鲸币余额：1234", view.coinvalue.text);

            view.SendMsgButton();
            // The send button is disabled once the request goes out; the stub's record of the
            // sendUserPayMsg call then carries the signed-in user's mobile number.
            Assert.True(PlayerLoop.RunUntil(() => !view.sendmsgbtn.enabled, 5f));
            StubRequest sms = TestStart.Server.Received.Last(r => r.Path.EndsWith("/sendUserPayMsg"));
            Assert.Equal("13800000001", sms.Param("mobileNum"));
            Assert.Contains("13800000001", view.notceString.text);
            // The countdown starts at 30.
            Assert.Equal("30", view.sectext.text);
            Assert.True(view.notion.activeSelf);
            // Ten frames of one second each take it from 30 to 20, with the button still disabled.
            PlayerLoop.RunFrames(10, 1f);
            Assert.Equal("20", view.sectext.text);
            Assert.False(view.sendmsgbtn.enabled);
            // Twenty-one more seconds would pass zero, but the text stops at "00", the button is
            // enabled again and the notion hint is hidden.
            PlayerLoop.RunFrames(21, 1f);
            Assert.Equal("00", view.sectext.text);
            Assert.True(view.sendmsgbtn.enabled);
            Assert.False(view.notion.activeSelf);
            Assert.Empty(TestStart.Exceptions);
        }
        finally
        {
            // Cleared even if an assert fails, so later tests start signed out.
            PluginDataManager.GetInstance().userInfo = null;
        }
    }

    [Fact]
    public void MyCouponsPageFourAtATimeAndOpenTheirPackage()
    {
        TestStart.Splash();
        HistoryTests.Home();
        SignIn("Tester", "abc12345");
        PageSliderInitData slider = null;
        object opened = null;
        // The handlers capture the payloads of the two notifications; they are removed in finally
        // so they do not fire in later tests.
        System.Action<object> onSlider = x => slider = x as PageSliderInitData;
        System.Action<object> onOpen = x => opened = x;
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.INIT_PAGESLIDER_EVENT, onSlider);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.OPEN_COMPILCATION_PANEL, onOpen);
        try
        {
            RedeemPage();
            ContextManager.Instance.Show(ContextDefine.page_RedeemCode);
            RedeemPageManager view = (RedeemPageManager)ContextManager.Instance.GetViewByContext(ContextDefine.page_RedeemCode);
            Assert.True(PlayerLoop.RunUntil(() => slider != null, 5f));
            // The stub holds six coupons at four per page, so there are 2 pages: four items on the
            // first and two on the second.
            Assert.Equal(2, slider.maxPageNum);
            // true includes inactive items, so the four item objects are found even after the page
            // switch hides some of them.
            RedeemItemManager[] items = view.RedeemItem_content.GetComponentsInChildren<RedeemItemManager>(true);
            Assert.Equal(new[] { "Ocean Deep", "Night Concert", "Mountain Trails", "City Lights" }, items.Select(i => i.itemName_text.text));
            Assert.Equal("￥12", items[1].itemPrice_text.text);
            Assert.Equal("未开播", items[1].ItemState_Text.text);
            Assert.Equal("RC8F3K2M9Q", items[1].Redeemcode_text.text);
            Assert.True(items[1].NewItem_bg.gameObject.activeSelf);
            Assert.False(items[0].NewItem_bg.gameObject.activeSelf);

            // On page 2 the first two item objects are reused for the two remaining coupons, the
            // other two are deactivated, and the reused second item's code text becomes empty.
            slider.openPageEvent(2);
            Assert.True(PlayerLoop.RunUntil(() => !items[2].gameObject.activeSelf, 5f));
            Assert.Equal(new[] { "Travel Pack", "Desert Race" }, items.Where(i => i.gameObject.activeSelf).Select(i => i.itemName_text.text));
            Assert.Equal("", items[1].Redeemcode_text.text);

            // The clicked item now shows "Travel Pack". Clicking it posts OPEN_COMPILCATION_PANEL
            // with a content-package request for pack_001, and the active context returns to
            // page_Home.
            items[0].OnitemClick();
            Assert.True(PlayerLoop.RunUntil(() => opened != null, 5f));
            MainView.OpenPanelArgs args = (MainView.OpenPanelArgs)opened;
            Assert.Equal(ShopWindowType.ContentPackage, args.windowType);
            Assert.Equal("pack_001", args.linkCode);
            Assert.Same(ContextDefine.page_Home, ContextManager.Instance.ActiveContext);
            Assert.Empty(TestStart.Exceptions);
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.INIT_PAGESLIDER_EVENT, onSlider);
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.OPEN_COMPILCATION_PANEL, onOpen);
            PluginDataManager.GetInstance().userInfo = null;
        }
    }
}
