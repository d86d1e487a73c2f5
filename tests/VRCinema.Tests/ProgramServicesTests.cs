/*
 * Checks services the app shares with the launcher: the persistent connection that lights the home
 * page's new-content badge, redeem codes stored per film and synchronised back, web images loaded
 * through the texture cache, and radio-group tabs. Each test builds its components by hand, keeps
 * them inactive while fields are set, and then runs the engine loop until the expected state
 * appears. Sign-in state lives in PluginDataManager's userInfo, so the tests that sign in clear it
 * in finally blocks.
 */
using System.Reflection;
using RallaLia.Data;
using RallaLia.UI;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestStart;

public class ProgramServicesTests : EngineTest
{
    /// The home page's right panel as its prefab holds it, the badge hidden.
    static HomePageRightView RightPanel()
    {
        var go = new GameObject("HomePageRightView");
        go.SetActive(false);
        HomePageRightView r = go.AddComponent<HomePageRightView>();
        r.Username = Part<Image>(go.transform, "Username").gameObject;
        Part<Text>(r.Username.transform, "Name");
        r.UserIcon = Part<RawImage>(go.transform, "Icon");
        r.CalmenixCoinText = Part<Text>(go.transform, "Coin");
        r.androidBtnRoot = TestStart.Child(go.transform, "Android").gameObject;
        r.iosBtnRoot = TestStart.Child(go.transform, "IOS").gameObject;
        r.Login_Btn = Part<Button>(go.transform, "Login");
        r.Registe_Btn = Part<Button>(go.transform, "Registe");
        r.NewUpdata_img = Part<Image>(go.transform, "New");
        // The badge starts hidden so the test can see a push turn it on.
        r.NewUpdata_img.gameObject.SetActive(false);
        go.SetActive(true);
        return r;
    }

    [Fact]
    public void ALaunchersPushToTheSignedInUserShowsTheNewContentBadge()
    {
        TestStart.Splash();
        // Signing in opens the persistent connection, and the account reads 10001 after three
        // frames.
        CoinsTests.SignIn("Tester", "abc12345");
        try
        {
            HomePageRightView right = RightPanel();
            PlayerLoop.RunFrames(3);
            Assert.Equal("10001", PersistentConnectTool.Account);
            Assert.False(right.NewUpdata_img.gameObject.activeSelf);

            // A new_content push from the launcher must show the badge within 2 s.
            Assert.True(PersistentConnectTool.Push("new_content"));
            Assert.True(PlayerLoop.RunUntil(() => right.NewUpdata_img.gameObject.activeSelf, 2f));

            // Once the connection is closed, the launcher's data messages no longer reach the panel.
            Singleton<PersistentConnectManager>.Instance.StopConnection();
            Assert.Null(PersistentConnectTool.Account);
            right.NewUpdata_img.gameObject.SetActive(false);
            // The same data message sent through the plugin channel must now have no effect, so
            // the badge stays hidden.
            UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "PersistentConnectData^new_content");
            PlayerLoop.RunFrames(3);
            Assert.False(right.NewUpdata_img.gameObject.activeSelf);
            Assert.Empty(TestStart.Exceptions);
        }
        finally
        {
            // Clearing userInfo signs out, so the next test does not start signed in.
            PluginDataManager.GetInstance().userInfo = null;
        }
    }

    /// <summary>
    /// Calls a parameterless private static method of RedeemTests by name and returns its result. A
    /// wrong name makes GetMethod return null, and Invoke then throws.
    /// </summary>
    static object Redeem(string method)
    {
        return typeof(RedeemTests).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    [Fact]
    public void ARedeemedCodeIsGivenToTheLauncherAndFoundByItsFilm()
    {
        TestStart.Splash();
        HistoryTests.Home();
        CoinsTests.SignIn("Viewer", "pass6789");
        try
        {
            // Runs RedeemTests' Prefabs setup, then ShowInput, whose result is the code input
            // view.
            Redeem("Prefabs");
            ExchangeCodeInputView input = (ExchangeCodeInputView)Redeem("ShowInput");
            // Before redeeming, the film has no code and the lookup returns an empty string.
            Assert.Equal("", PersistentDataManager.Instance.GetExchageCodeBySid("f005"));

            // The code is typed in lower case and stored upper-cased under film f005, while f001
            // stays empty.
            input.exchangeCode.text = "w3r6jd";
            ExecuteEvents.Execute(input.exchangeBtn.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            Assert.True(PlayerLoop.RunUntil(() => ContextManager.Instance.ActiveContext == ContextDefine.panel_SuccessExchange, 5f));
            Assert.Equal("W3R6JD", PersistentDataManager.Instance.GetExchageCodeBySid("f005"));
            Assert.Equal("", PersistentDataManager.Instance.GetExchageCodeBySid("f001"));
            // The launcher's outgoing list must hold a JSON entry keyed 10002&&f005. The list is
            // scanned while holding the list's own monitor.
            lock (AndroidMessageCenter.RedeemCodes)
                Assert.Contains("{\"code\":\"10002&&f005\",\"redeemCode\":\"W3R6JD\"}", AndroidMessageCenter.RedeemCodes);

            // The launcher's copy, synchronised back, replaces the app's table.
            Singleton<PluginInterface>.Instance.MessageCenter.MessageFromPlugin("PluginSynData^RedeemInfo^"
                + WWW.EscapeURL("{\"redeemInfoList\":[{\"code\":\"10002&&f001\",\"redeemCode\":\"A1B2C3\"}]}"));
            // After the sync, f001 reads A1B2C3 and f005's earlier code is gone.
            Assert.Equal("A1B2C3", PersistentDataManager.Instance.GetExchageCodeBySid("f001"));
            Assert.Equal("", PersistentDataManager.Instance.GetExchageCodeBySid("f005"));

            PluginDataManager.GetInstance().userInfo = null;
            // When signed out, the lookup gives null rather than an empty string.
            Assert.Null(PersistentDataManager.Instance.GetExchageCodeBySid("f001"));
            Assert.Empty(TestStart.Exceptions);
        }
        finally
        {
            PluginDataManager.GetInstance().userInfo = null;
            // Clears the stored codes so later tests start with an empty table.
            PersistentDataManager.Instance.ClearExchangeCode();
        }
    }

    [Fact]
    public void AWebImageLoadsItsAddressAtItsCanvasSizeIntoItsRawImage()
    {
        TestStart.Splash();
        Canvas canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        // Scale 2 doubles the requested size, so the 100×50 RawImage asks the cache for 200×100.
        canvas.scaleFactor = 2f;
        Transform tile = TestStart.Child(canvas.transform, "Tile");
        GameObject tip = TestStart.Child(tile, "Imgtip_bk").gameObject;
        tip.SetActive(false);
        GameObject placeholder = TestStart.Child(tile, "Default").gameObject;
        RawImage raw = Part<RawImage>(tile, "Image");
        raw.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(100f, 50f);
        WebImage web = raw.gameObject.AddComponent<WebImage>();
        web.defaultImage = placeholder;

        // The zoom suffix is dropped from the cache key, so the texture is found under the bare
        // address at 200×100.
        web.ImageUrl = "http://img.mediahost.example/logo/tile.png/zoom/300";
        Assert.True(PlayerLoop.RunUntil(() => raw.texture != null, 5f));
        Assert.Equal(64, raw.texture.width);
        Assert.Same(raw.texture, Singleton<TextureManager>.Instance.FindInMemory("http://img.mediahost.example/logo/tile.png", 200, 100));
        // On load the placeholder hides and the tip background shows.
        Assert.False(placeholder.activeSelf);
        Assert.True(tip.activeSelf);

        // Clearing the address empties the RawImage and brings the placeholder back at once, with
        // no frame run.
        web.ImageUrl = null;
        Assert.Null(raw.texture);
        Assert.True(placeholder.activeSelf);
        Assert.Empty(TestStart.Exceptions);
    }

    /// A tab of a radio group, with the Inspector's group and preselection.
    static Selectable3D Tab(GameObject root, string name, SelectableGroup group, bool selected)
    {
        Selectable3D tab = Part<Selectable3D>(root.transform, name);
        // group and isSelected are private, so reflection sets them as the Inspector would. The
        // root is still inactive, so the values are in place before the tabs wake.
        typeof(Selectable3D).GetField("group", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tab, group);
        typeof(Selectable3D).GetField("isSelected", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tab, selected);
        return tab;
    }

    [Fact]
    public void ARadioGroupKeepsOneTabSelectedAndHoverMovesIt()
    {
        var root = new GameObject("Tabs");
        root.SetActive(false);
        SelectableGroup group = root.AddComponent<SelectableGroup>();
        Selectable3D brightness = Tab(root, "Brightness", group, true);
        // Both grouped tabs start preselected, but after one frame only the first, Brightness,
        // remains selected.
        Selectable3D sound = Tab(root, "Sound", group, true);
        Selectable3D alone = Tab(root, "Alone", null, false);
        root.SetActive(true);
        PlayerLoop.RunFrames(1);
        Assert.True(brightness.IsSelected);
        Assert.False(sound.IsSelected);

        // Hovering a grouped tab selects it and clears the other. A second hover leaves it
        // selected instead of flipping it.
        ExecuteEvents.Execute(sound.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Assert.True(sound.IsSelected);
        Assert.False(brightness.IsSelected);
        ExecuteEvents.Execute(sound.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Assert.True(sound.IsSelected);

        // Outside a group each hover flips the tab.
        ExecuteEvents.Execute(alone.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Assert.True(alone.IsSelected);
        ExecuteEvents.Execute(alone.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Assert.False(alone.IsSelected);
    }
}
