/*
 * Drives the home page end to end. Home registers builders for the prefabs and scenes the page
 * loads, shows the VRPlayer scene and waits for the home context. Each test then clicks channel
 * items and checks the panels, tag bar, page slider and saved state. Items rewires the item
 * toggles so clicks reach the item handlers, and Panel<T>(MainView) looks panels up under the
 * panel manager. Leave runs in each finally: it moves to the theatre and drops the saved home
 * bundle, so the next test starts from scratch.
 */
using System.Linq;
using System.Reflection;
using RallaLia;
using RallaLia.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestStart;

public class HomeTests : EngineTest
{
    /// <summary>
    /// Creates a ListDataRenderer child called name under parent, with item as the template for
    /// each row and single-toggle selection. The channel bar, the tag grid and the level-one panel
    /// lists are all built with it.
    /// </summary>
    static ListDataRenderer Renderer(Transform parent, string name, GameObject item)
    {
        ListDataRenderer r = Part<ListDataRenderer>(parent, name);
        r.classItem = item;
        r.sType = ListDataRenderer.SelectionType.SingleToggle;
        return r;
    }

    /// <summary>
    /// Gives an item template a Toggle whose target graphic and check graphic are new Background
    /// and Checkmark images under it; Items later replaces the toggle's runtime listeners.
    /// </summary>
    static Toggle ItemToggle(GameObject item)
    {
        Toggle t = item.AddComponent<Toggle>();
        t.targetGraphic = Part<Image>(item.transform, "Background");
        t.graphic = Part<Image>(item.transform, "Checkmark");
        return t;
    }

    /// <summary>
    /// Registers a builder for one level-one panel. The root is named after the last path segment,
    /// so "Normal/LevelOnePanels/MovieListPanel" gives "MovieListPanel", and it carries a
    /// CanvasGroup and the panel component T. Its "List" renderer child takes rows from a bare
    /// "Tile" object and also gets the double-roll controller.
    /// </summary>
    static void Panel<T>(string path) where T : ListDataBasePanel
    {
        PlayerLoop.Prefabs[path] = () =>
        {
            var go = new GameObject(path.Split('/').Last());
            go.AddComponent<CanvasGroup>();
            go.AddComponent<T>();
            GameObject list = Renderer(go.transform, "List", new GameObject("Tile")).gameObject;
            list.AddComponent<RectTransform>();
            list.AddComponent<UIDoubleRollController>();
            return go;
        };
    }

    /// The scene's and prefabs' part of the home page: MainView, the channel bar, the right panel, the panels.
    static MainView Home()
    {
        // The MainView builder wires each field the view reads, and both the panel manager and the
        // tag bar get mainView set back to this view.
        PlayerLoop.Prefabs["UI/HomeView/MainView"] = () =>
        {
            var go = new GameObject("MainView");
            MainView v = go.AddComponent<MainView>();
            v.bottomBtns = TestStart.Child(go.transform, "Bottom").gameObject;
            v.returnBtn = TestStart.Child(go.transform, "Return").gameObject;
            v.exitBtn = TestStart.Child(go.transform, "Exit").gameObject;
            v.m_SearchBtn = Btn(go.transform, "Search");
            v.viewTitle = Part<ViewTitle>(go.transform, "Title");
            v.viewTitle.gameObject.AddComponent<RectTransform>();
            v.viewTitle.logoImage = Part<Image>(v.viewTitle.transform, "Logo");
            v.viewTitle.titleText = Part<Text>(v.viewTitle.transform, "Text");
            v.pageSlider = Part<PageSlider>(go.transform, "PageSlider");
            v.pageSlider.currentPageNumText = Part<Text>(v.pageSlider.transform, "Num");
            v.pageSlider.leftBtn = Btn(v.pageSlider.transform, "Left");
            v.pageSlider.rightBtn = Btn(v.pageSlider.transform, "Right");
            // The panel manager sits one level deeper, under PanelsRoot; Panel<T>(MainView)
            // searches below it, so that is where opened panels are looked for.
            v.panelsManager = Part<PanelManager>(TestStart.Child(go.transform, "PanelsRoot"), "Panels");
            v.panelsManager.mainView = v;
            v.topTagBar = Part<TopTagBar>(go.transform, "TopTagBar");
            v.topTagBar.mainView = v;
            // Tag template: a toggle plus a TopTagItem whose channelName is a MaskScrollText on a
            // Name child. The next line gives that child a Text, and the branch test reads the tag
            // names through RealText.
            var tag = new GameObject("TopTagItem");
            ItemToggle(tag);
            tag.AddComponent<TopTagItem>().channelName = Part<MaskScrollText>(tag.transform, "Name");
            Part<Text>(tag.transform.Find("Name"), "Text");
            ListDataRenderer tags = Renderer(v.topTagBar.transform, "Grid", tag);
            v.topTagBar.gridLayoutGroup = tags.gameObject.AddComponent<GridLayoutGroup>();
            v.topTagBar.gridLayoutGroup.constraintCount = 3;
            return go;
        };
        // Navigation bar: up and down buttons plus a scroll rect whose Content renderer uses a
        // NavigationItem template with a plain Text name; Items(home.navigationBar) finds that
        // renderer.
        PlayerLoop.Prefabs["Normal/MainView/NavigationBarCanvas"] = () =>
        {
            var go = new GameObject("NavigationBarCanvas");
            NavigationBar bar = Part<NavigationBar>(go.transform, "Bar");
            bar.upBtn = TestStart.Child(bar.transform, "Up").gameObject;
            bar.downBtn = TestStart.Child(bar.transform, "Down").gameObject;
            var item = new GameObject("NavigationItem");
            ItemToggle(item);
            item.AddComponent<NavigationItem>().channelName = Part<Text>(item.transform, "Name");
            Renderer(Part<VRScrollRect>(bar.transform, "Scroll").transform, "Content", item);
            return go;
        };
        // Right-hand user panel with its username image, platform button roots, login and register
        // buttons and update badge; the first test checks the login button and the panel's
        // CanvasGroup.
        PlayerLoop.Prefabs["Normal/View_new/HomePageRightView"] = () =>
        {
            var go = new GameObject("HomePageRightView");
            HomePageRightView r = Part<HomePageRightView>(go.transform, "Panel");
            r.Username = TestStart.Child(r.transform, "Username").gameObject;
            r.Username.AddComponent<Image>();
            r.androidBtnRoot = TestStart.Child(r.transform, "Android").gameObject;
            r.iosBtnRoot = TestStart.Child(r.transform, "IOS").gameObject;
            r.Login_Btn = Btn(r.transform, "Login");
            r.Registe_Btn = Btn(r.transform, "Registe");
            r.NewUpdata_img = Part<Image>(r.transform, "New");
            return go;
        };
        Panel<MovieListPanel>("Normal/LevelOnePanels/MovieListPanel");
        Panel<RecommendPanel>("Normal/LevelOnePanels/RecommendPanel");
        Panel<TVListPanel>("Normal/LevelOnePanels/TVListPanel");
        Panel<OnePicPanel>("Normal/LevelOnePanels/OnePicPanel");
        // The waiting panel only needs its image field filled.
        PlayerLoop.Prefabs["Prefabs/Dialogs/WaittingPanel"] = () =>
        {
            var go = new GameObject("WaittingPanel");
            go.AddComponent<Http.HttpWaitting>().image = Part<Image>(go.transform, "Image");
            return go;
        };
        // Search and browse-history pages need nothing beyond a UIView; the first test only checks
        // that the search context becomes active.
        PlayerLoop.Prefabs["UI/Search/SearchPageView"] = () => { var go = new GameObject("SearchPageView"); go.AddComponent<UIView>(); return go; };
        PlayerLoop.Prefabs["UI/Page_new/BrowseHistoryPanel"] = () => { var go = new GameObject("BrowseHistoryPanel"); go.AddComponent<UIView>(); return go; };
        // The VRPlayer scene is a UINormalScene with Views and Dialogs roots for its pages and
        // dialogs.
        PlayerLoop.Scenes["VRPlayer"] = scene =>
        {
            UINormalScene s = new GameObject("VRPlayer").AddComponent<UINormalScene>();
            s.rootView = TestStart.Child(s.transform, "Views");
            s.rootDialog = TestStart.Child(s.transform, "Dialogs");
        };
        // The theatre scene only has to produce an object named new_theater, which the first test
        // polls for with GameObject.Find.
        PlayerLoop.Scenes["new_theater"] = scene => new GameObject("new_theater");
        // Showing the scene context leads on to the home page context within a 5 second limit. The
        // home view is then fetched by its context and cast to MainView.
        ContextManager.Instance.Show(ContextDefine.scene_VRPlayer);
        Assert.True(PlayerLoop.RunUntil(() => ContextManager.Instance.ActiveContext == ContextDefine.page_Home, 5f));
        return (MainView)ContextManager.Instance.GetViewByContext(ContextDefine.page_Home);
    }

    /// The items' toggles call their OnValueChange, as the prefab's persistent listeners do.
    static GameObject[] Items<T>(Component under) where T : BaseDataItem
    {
        // Uses the first ListDataRenderer found under the component and maps each index from 0 to
        // ItemCount - 1 to its row object, so the array follows row order; a bar with three
        // channels gives three rows.
        ListDataRenderer r = under.GetComponentInChildren<ListDataRenderer>();
        GameObject[] items = Enumerable.Range(0, r.ItemCount).Select(r.GetItemByIndex).ToArray();
        foreach (GameObject i in items)
        {
            Toggle t = i.GetComponent<Toggle>();
            // RemoveAllListeners drops only runtime listeners, so each row is left with one
            // runtime handler. That handler is the item's OnValueChange, taken from its
            // NavigationItem if it has one and from its TopTagItem otherwise.
            t.onValueChanged.RemoveAllListeners();
            if (i.GetComponent<NavigationItem>() != null) t.onValueChanged.AddListener(i.GetComponent<NavigationItem>().OnValueChange);
            else t.onValueChanged.AddListener(i.GetComponent<TopTagItem>().OnValueChange);
        }
        return items;
    }

    /// Leaves for the theatre scene, so the home page's OnExit removes the observers it added.
    static void Leave()
    {
        // Frames are run before and after showing the theatre scene so the home page's exit runs
        // to completion.
        PlayerLoop.RunFrames(60, 0.05f);
        ContextManager.Instance.Show(ContextDefine.scene_movie);
        PlayerLoop.RunFrames(60, 0.05f);
        // The exit stores a recover bundle on the home context; popping it here stops the next
        // test's home page from restoring this test's channel and page.
        ContextDefine.page_Home.PopBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_MAINVIEW_RECOVERDATA);
    }

    /// <summary>
    /// Returns the first T under the panel manager, or null when none is open; the branch test uses
    /// this to show that the movie list was replaced.
    /// </summary>
    static T Panel<T>(MainView home) where T : Component
    {
        return home.panelsManager.GetComponentInChildren<T>();
    }

    [Fact]
    public void HomePageKeepsItsStateAcrossAnExitAndOpensSearch()
    {
        TestStart.Splash();
        MainView home = Home();
        try
        {
            // The navigation bar's data arrives over later frames, so the test waits for it before
            // touching the right panel or the channels.
            Assert.True(PlayerLoop.RunUntil(() => home.navigationBar.Data != null, 5f));
            HomePageRightView right = Object.FindObjectOfType<HomePageRightView>();
            Assert.True(right.Login_Btn.gameObject.activeSelf);
            // Posting the event with false hides the right panel through its CanvasGroup: alpha
            // drops to 0 and it stops taking input.
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, false);
            Assert.Equal(0f, right.GetComponent<CanvasGroup>().alpha);
            Assert.False(right.GetComponent<CanvasGroup>().interactable);

            // Row 1 is the second channel, which the checks below expect to be Films. The slider
            // then reads "1/2", page 1 of 2, and the right-page event moves the movie list to page
            // 2.
            Click(Items<NavigationItem>(home.navigationBar)[1]);
            Assert.True(PlayerLoop.RunUntil(() => home.pageSlider.currentPageNumText.text == "1/2", 5f));
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_RIGHT_EVENT, null);
            Assert.Equal(2, Panel<MovieListPanel>(home).CurrentPageNum);

            // Leaving for the theatre makes the home page save its state in the recover bundle
            // before the scene changes.
            ContextManager.Instance.Show(ContextDefine.scene_movie);
            Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("new_theater") != null, 5f));
            Assert.True(ContextDefine.page_Home.ExistBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_MAINVIEW_RECOVERDATA));
            PlayerLoop.RunFrames(60, 0.05f);
            // PopScene returns to VRPlayer. The wait ends only when a new home view exists and the
            // bundle is gone, so the checks below see restored state rather than defaults.
            Assert.True(ContextManager.Instance.PopScene());
            Assert.True(PlayerLoop.RunUntil(() => ContextManager.Instance.GetViewByContext(ContextDefine.page_Home) != null
                && !ContextDefine.page_Home.ExistBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_MAINVIEW_RECOVERDATA), 5f));
            MainView again = (MainView)ContextManager.Instance.GetViewByContext(ContextDefine.page_Home);
            // The restored view shows the same channel, title and page 2 that were set before the
            // exit.
            Assert.Equal("Films", (again.navigationBar.nowSelectedItemData as OneLevelChannelData).channelName);
            Assert.Equal("Films", again.viewTitle.titleText.text);
            Assert.Equal(2, Panel<MovieListPanel>(again).CurrentPageNum);

            // The search button switches contexts at once, with no frames run, and the whole run
            // must log no exceptions.
            Click(again.m_SearchBtn.gameObject);
            Assert.Same(ContextDefine.panel_search, ContextManager.Instance.ActiveContext);
            Assert.Empty(TestStart.Exceptions);
        }
        finally { Leave(); }
    }

    [Fact]
    public void ChannelsAreFetchedOnceAndALeafOpensItsPanelWhileABranchFillsTheTags()
    {
        TestStart.Splash();
        // Clearing the private static instance through reflection forces a new
        // OneLevelChannelModel, so this test sees its own channel fetch rather than data left by
        // an earlier test.
        typeof(OneLevelChannelModel).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // Requests received before this point are skipped when the fetches are counted at the end.
        int before = TestStart.Server.Received.Length;
        MainView home = Home();
        try
        {
            Assert.True(PlayerLoop.RunUntil(() => home.navigationBar.Data != null, 5f));
            GameObject[] channels = Items<NavigationItem>(home.navigationBar);
            Assert.Equal(new[] { "Home", "Films", "Live" }, channels.Select(c => c.GetComponent<NavigationItem>().channelName.text));

            // Films opens a movie list of six rows directly and leaves the tag bar empty. Home
            // instead fills the tag bar with four tags, and picking the fourth replaces the movie
            // list with a TV list.
            Click(channels[1]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<MovieListPanel>(home) != null, 5f));
            Assert.Equal(6, Panel<MovieListPanel>(home).GetComponentInChildren<ListDataRenderer>().ItemCount);
            Assert.Null(home.topTagBar.TData);

            Click(channels[0]);
            GameObject[] tags = Items<TopTagItem>(home.topTagBar);
            Assert.Equal(new[] { "Featured", "Films", "Live", "Drama" }, tags.Select(t => t.GetComponent<TopTagItem>().channelName.RealText));
            Click(tags[3]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<TVListPanel>(home) != null, 5f));
            Assert.Null(Panel<MovieListPanel>(home));

            // Asking the model again hands back the same data object the bar holds, and only one
            // findAll request reached the server, so the channels were fetched once.
            OneLevelChannelModel.Instance.GetTotleChannel(d => Assert.Same(home.navigationBar.Data, d));
            Assert.Single(TestStart.Server.Received.Skip(before), r => r.Path.Contains("/arrangeTree/findAll/"));
            Assert.Empty(TestStart.Exceptions);
        }
        finally { Leave(); }
    }
}
