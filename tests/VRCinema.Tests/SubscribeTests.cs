/*
 * Drives the subscription page and the recommended-publisher page against the test server. Pages
 * registers prefab builders for both pages under their resource paths, wiring every field the
 * views read. Each test signs in, shows page_Subscribe through ContextManager and waits on the UI
 * as replies arrive. Paging goes through the PageSliderInitData sent with INIT_PAGESLIDER_EVENT,
 * whose openPageEvent turns the page. Follow subscribes to a publisher directly through
 * SubscribeHttpManager, and Leave signs out and switches to scene_movie in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RallaLia.Data;
using RallaLia.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestStart;

public class SubscribeTests : EngineTest
{
    /// <summary>
    /// The image found by name becomes the toggle's target graphic, and its Checkmark child becomes
    /// the graphic shown while the toggle is on.
    /// </summary>
    static Toggle Tick(Transform parent, string name)
    {
        Image back = Part<Image>(parent, name);
        Toggle t = back.gameObject.AddComponent<Toggle>();
        t.targetGraphic = back;
        t.graphic = Part<Image>(back.transform, "Checkmark");
        return t;
    }

    /// The prefabs of page_Recommend, page_Subscribe (with the publisher bar and the order toggles) and their items.
    static void Pages()
    {
        // The item templates live under an inactive root, so the templates themselves stay dormant
        // and only the copies placed on the pages come alive.
        var assets = new GameObject("Assets");
        assets.SetActive(false);
        RecommendItemManager publisher = Part<RecommendItemManager>(assets.transform, "RecommendItem");
        publisher.BookBtn = Btn(publisher.transform, "Book");
        publisher.CancelBookBtn = Btn(publisher.transform, "CancelBook");
        publisher.PublisherName = HistoryTests.Marquee(publisher.transform, "Name");
        publisher.fansCount = Part<Text>(publisher.transform, "Fans");
        publisher.icon = Part<RawImage>(publisher.transform, "Icon");
        TitleToggleItem bar = Part<TitleToggleItem>(assets.transform, "TitleToggleItem");
        bar.toggleName = Part<Text>(bar.transform, "Name");
        bar.toggle_Btn = bar.gameObject.AddComponent<Toggle>();
        bar.toggle_Btn.graphic = Part<Image>(bar.transform, "Checkmark");
        SubscribeItemManager tile = Part<SubscribeItemManager>(assets.transform, "SubscribeItem");
        tile.Name = HistoryTests.Marquee(tile.transform, "Name");
        tile.mask_image = Part<Image>(tile.transform, "Mask");
        tile.Playcount = Part<Text>(tile.mask_image.transform, "Count");
        tile.image = Part<RawImage>(tile.transform, "Image").gameObject.AddComponent<WebImage>();
        tile.playBtn = Btn(tile.transform, "Play");
        tile.detailBtn = Btn(tile.transform, "Detail");
        tile.payTagBg = Part<Image>(tile.transform, "PayTag");
        tile.payTagtText = Part<Text>(tile.payTagBg.transform, "Text");
        tile.select_obj = Part<RectTransform>(tile.transform, "Selected").gameObject;

        // Each builder runs when its prefab path is loaded and returns a fresh object. The page's
        // item prefab points at the template built above.
        PlayerLoop.Prefabs["UI/Page_new/RecommendPublisherPage"] = () =>
        {
            var go = new GameObject("RecommendPublisherPage", typeof(RectTransform));
            go.AddComponent<CanvasGroup>();
            RecommendPage page = go.AddComponent<RecommendPage>();
            page.RecommendItemPrefab = publisher.gameObject;
            page.RecommendContent = Part<GridLayoutGroup>(go.transform, "Content");
            return go;
        };
        PlayerLoop.Prefabs["UI/Page_new/SubscribePanel"] = () =>
        {
            var go = new GameObject("SubscribePanel", typeof(RectTransform));
            go.AddComponent<CanvasGroup>();
            SubscribePageView page = go.AddComponent<SubscribePageView>();
            page.Publish_name = Part<Text>(go.transform, "Name");
            page.Publish_fansCount = Part<Text>(go.transform, "Fans");
            page.Publish_describe = Part<Text>(go.transform, "Describe");
            page.Publish_icon = Part<RawImage>(go.transform, "Icon");
            page.CancleBook_btn = Btn(go.transform, "CancelBook");
            page.cancleBook_text = Part<Text>(page.CancleBook_btn.transform, "Text");
            page.Haspublisher_obj = Part<RectTransform>(go.transform, "Publishers").gameObject;
            page.None_obj = Part<RectTransform>(go.transform, "None").gameObject;
            // None starts hidden, so the first test can take its activation as the sign that the
            // empty subscription list has been handled.
            page.None_obj.SetActive(false);
            page.SubscprbeItem_content = Part<GridLayoutGroup>(page.Haspublisher_obj.transform, "Content");
            page.Item_prefab = tile.gameObject;
            OrderToggleBtnManage order = Part<OrderToggleBtnManage>(page.Haspublisher_obj.transform, "Order");
            // Both order toggles join one ToggleGroup, so switching Play on switches Time off.
            order.group = order.gameObject.AddComponent<ToggleGroup>();
            order.TimeOrderBtn = Tick(order.transform, "Time");
            order.PlayOrderBtn = Tick(order.transform, "Play");
            order.TimeOrderBtn.group = order.PlayOrderBtn.group = order.group;
            page.TimeLineBtn = order.TimeOrderBtn.gameObject;
            page.PlayLineBtn = order.PlayOrderBtn.gameObject;
            TitleToggleBarManager titles = Part<TitleToggleBarManager>(page.Haspublisher_obj.transform, "TitleBar");
            titles.upBtn = Btn(titles.transform, "Up").gameObject;
            titles.downBtn = Btn(titles.transform, "Down").gameObject;
            titles.TitleToggle_content = Part<GridLayoutGroup>(titles.transform, "Content");
            // The publisher toggles share this group, which is why turning on the second publisher
            // turns off the first one in the second test.
            titles.TitleToggle_content.gameObject.AddComponent<ToggleGroup>();
            titles.ToggleItem_prefab = bar.gameObject;
            return go;
        };
    }

    /// <summary>
    /// The nullable result tells "no reply yet" apart from a false reply. The wait fails after 5 s,
    /// and the reply must be true.
    /// </summary>
    static void Follow(string code, int status)
    {
        bool? answer = null;
        SubscribeHttpManager.Instance.IsSubscribe(code, status, ok => answer = ok);
        Assert.True(PlayerLoop.RunUntil(() => answer != null, 5f));
        Assert.True(answer);
    }

    /// <summary>
    /// GetComponentsInChildren without true skips inactive objects, so hidden pooled items are not
    /// counted. The order is the hierarchy order.
    /// </summary>
    static string[] Shown<T>(Component under, Func<T, string> text) where T : Component
    {
        return under.GetComponentsInChildren<T>().Select(text).ToArray();
    }

    /// <summary>
    /// The frames run both before and after the scene switch, so callbacks still pending from the
    /// signed-in state can finish.
    /// </summary>
    static void Leave()
    {
        PluginDataManager.GetInstance().userInfo = null;
        PlayerLoop.RunFrames(30, 0.05f);
        ContextManager.Instance.Show(ContextDefine.scene_movie);
        PlayerLoop.RunFrames(30, 0.05f);
    }

    [Fact]
    public void PublishersFollowedOnTheRecommendPageFillTheSubscriptionsSixProgramsAPage()
    {
        TestStart.Splash();
        HistoryTests.Home();
        HistoryTests.SignIn();
        Pages();
        PageSliderInitData slider = null;
        Action<object> onSlider = n => slider = (PageSliderInitData)n;
        // Only the latest slider data is kept. The observer is removed in finally so that it does
        // not outlive this test.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.INIT_PAGESLIDER_EVENT, onSlider);
        try
        {
            ContextManager.Instance.Show(ContextDefine.page_Subscribe);
            var subscribe = (SubscribePageView)ContextManager.Instance.GetViewByContext(ContextDefine.page_Subscribe);
            // Nothing is followed at first, so the None object shows and the publisher area stays
            // hidden.
            Assert.True(PlayerLoop.RunUntil(() => subscribe.None_obj.activeSelf, 5f));
            Assert.False(subscribe.Haspublisher_obj.activeSelf);

            subscribe.OnRecommendBtn();
            var recommend = (RecommendPage)ContextManager.Instance.GetViewByContext(ContextDefine.page_Recommend);
            // Two pages at six items per page: seven publishers, with Storm Coast alone on page
            // two.
            Assert.True(PlayerLoop.RunUntil(() => slider != null && slider.maxPageNum == 2, 5f));
            PlayerLoop.RunFrames(2);
            RecommendItemManager[] items = recommend.RecommendContent.GetComponentsInChildren<RecommendItemManager>();
            Assert.Equal(new[] { "Blue Reef Studio", "Skyline VR", "Wild Lens", "Night Owl Films", "River Pictures", "Greenhouse Media" },
                items.Select(i => i.PublisherName.RealText));
            Assert.All(items, i => Assert.True(i.BookBtn.gameObject.activeSelf && !i.CancelBookBtn.gameObject.activeSelf));
            // The fan count is read by stripping the text suffix. Booking raises it by one, and
            // cancelling on the subscription page at the end brings it back to this value.
            int fans = int.Parse(items[0].fansCount.text.Replace("粉丝", ""));
            items[0].OnBookBtn();
            items[2].OnBookBtn();
            Assert.True(PlayerLoop.RunUntil(() => items[0].CancelBookBtn.gameObject.activeSelf && items[2].CancelBookBtn.gameObject.activeSelf, 5f));
            Assert.Equal((fans + 1) + "粉丝", items[0].fansCount.text);
            // Cancelling the third publisher leaves only Blue Reef Studio followed, and that is
            // what the title bar shows after going back.
            items[2].OnCancleBtn();
            Assert.True(PlayerLoop.RunUntil(() => items[2].BookBtn.gameObject.activeSelf, 5f));
            slider.openPageEvent(2);
            PlayerLoop.RunFrames(2);
            Assert.Equal(new[] { "Storm Coast" }, Shown<RecommendItemManager>(recommend.RecommendContent, i => i.PublisherName.RealText));

            // The slider is cleared so that the wait below sees the data sent by the subscription
            // page's refresh, not the old data from the recommend page.
            slider = null;
            ContextManager.Instance.OnBack();
            Assert.True(PlayerLoop.RunUntil(() => subscribe.Haspublisher_obj.activeSelf && slider != null && slider.maxPageNum == 2, 5f));
            PlayerLoop.RunFrames(2);
            Assert.Equal(new[] { "Blue Reef Studio" }, Shown<TitleToggleItem>(subscribe, t => t.toggleName.text));
            Assert.Equal("Blue Reef Studio", subscribe.Publish_name.text);
            Assert.Equal("取消订阅", subscribe.cancleBook_text.text);
            // Blue Reef Studio has seven programs: six on the first page and Evening Concert alone
            // on the second.
            Assert.Equal(new[] { "Winter Garden", "Paper Boats", "City at Night", "The Last Lighthouse", "Ocean Deep", "Harbour Days" },
                Shown<SubscribeItemManager>(subscribe.SubscprbeItem_content, t => t.Name.RealText));
            // The fourth tile is a paid program, so its pay tag is visible with the paid label.
            SubscribeItemManager paid = subscribe.SubscprbeItem_content.GetComponentsInChildren<SubscribeItemManager>()[3];
            Assert.True(paid.payTagBg.gameObject.activeSelf);
            Assert.Equal("付费节目", paid.payTagtText.text);
            slider.openPageEvent(2);
            Assert.Equal(new[] { "Evening Concert" }, Shown<SubscribeItemManager>(subscribe.SubscprbeItem_content, t => t.Name.RealText));

            // Requests are counted from this point, so only what the order switch triggers is
            // checked. That must be exactly one findByCpCode request, sorted by playCount, and the
            // received play counts must come back in descending order.
            int before = TestStart.Server.Received.Length;
            OrderToggleBtnManage order = subscribe.GetComponentInChildren<OrderToggleBtnManage>();
            slider = null;
            order.PlayOrderBtn.isOn = true;
            Assert.True(PlayerLoop.RunUntil(() => slider != null, 5f));
            PlayerLoop.RunFrames(10, 0.05f);
            Assert.Single(TestStart.Server.Received.Skip(before), r => r.Path.EndsWith("/program/findByCpCode"));
            Assert.Contains("sortCol=playCount", TestStart.Server.Received.Skip(before).Single(r => r.Path.EndsWith("/program/findByCpCode")).Query);
            int[] counts = subscribe.ReceiveDataList.Select(d => d.playCount).ToArray();
            Assert.Equal(counts.OrderByDescending(c => c), counts);

            subscribe.OnCancleBookBtn();
            // Cancelling from the subscription page switches the button back to the subscribe
            // label and restores the fan count read before booking.
            Assert.True(PlayerLoop.RunUntil(() => subscribe.cancleBook_text.text == "订 阅", 5f));
            Assert.Equal(fans + "粉丝", subscribe.Publish_fansCount.text);
            Assert.Empty(TestStart.Exceptions);
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.INIT_PAGESLIDER_EVENT, onSlider);
            Leave();
        }
    }

    [Fact]
    public void PickingAnotherPublisherShowsOnlyItsProgramsAndATileOpensOrPlaysItsProgram()
    {
        TestStart.Splash();
        HistoryTests.Home();
        HistoryTests.SignIn();
        Pages();
        // A bare UIView is enough for page_FilmDetail to open when the detail button is pressed.
        PlayerLoop.Prefabs["UI/HomeView/FilmDetailPanel"] = () => { var go = new GameObject("FilmDetailPanel"); go.AddComponent<UIView>(); return go; };
        try
        {
            // Both publishers are followed before the page opens. The first one, Blue Reef Studio,
            // is selected, which gives seven programs.
            Follow("cp001", 1);
            Follow("cp002", 1);
            ContextManager.Instance.Show(ContextDefine.page_Subscribe);
            var subscribe = (SubscribePageView)ContextManager.Instance.GetViewByContext(ContextDefine.page_Subscribe);
            Assert.True(PlayerLoop.RunUntil(() => subscribe.ReceiveDataList.Count == 7, 5f));
            PlayerLoop.RunFrames(2);
            TitleToggleItem[] bar = subscribe.GetComponentsInChildren<TitleToggleItem>();
            Assert.Equal(new[] { "Blue Reef Studio", "Skyline VR" }, bar.Select(t => t.toggleName.text));

            int before = TestStart.Server.Received.Length;
            // Picking Skyline VR must clear the first toggle, send one findByCpCode request and
            // leave its two programs.
            bar[1].toggle_Btn.isOn = true;
            Assert.False(bar[0].toggle_Btn.isOn);
            Assert.True(PlayerLoop.RunUntil(() => subscribe.ReceiveDataList.Count == 2, 5f));
            PlayerLoop.RunFrames(10, 0.05f);
            Assert.Single(TestStart.Server.Received.Skip(before), r => r.Path.EndsWith("/program/findByCpCode"));
            Assert.Equal("Skyline VR", subscribe.Publish_name.text);
            SubscribeItemManager[] tiles = subscribe.SubscprbeItem_content.GetComponentsInChildren<SubscribeItemManager>();
            Assert.Equal(new[] { "Above the Clouds", "Desert Run" }, tiles.Select(t => t.Name.RealText));

            // CurrentVideoDetail is cleared so that the wait can only succeed on the detail set by
            // this click (f002). That play must not be flagged as history.
            MovieMgr.Instance.CurrentUserData.CurrentVideoDetail = null;
            tiles[0].OnClickBtn();
            Assert.True(PlayerLoop.RunUntil(() => MovieMgr.Instance.CurrentUserData.CurrentVideoDetail != null
                && MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id == "f002", 5f));
            Assert.False(MovieMgr.Instance.CurrentPlaySetting.HistoryFlag);

            // The detail button puts the tile's SubscribeItemData into the page_FilmDetail bundle
            // under subscribe_Data, with code f005. PopBundle removes it again, so it does not
            // stay on the shared context for later tests.
            tiles[1].OnDetailBtn();
            Assert.Same(ContextDefine.page_FilmDetail, ContextManager.Instance.ActiveContext);
            Assert.Equal("f005", ((SubscribeItemData)ContextDefine.page_FilmDetail.GetBundle("subscribe_Data")).code);
            ContextDefine.page_FilmDetail.PopBundle("subscribe_Data");
            Assert.Empty(TestStart.Exceptions);
        }
        finally { Leave(); }
    }
}
