/*
 * Exercises the home page's first-level layouts and their paging, the second-level panels opened
 * from tiles, the film detail page, the right-hand account panel and how a tile shows its tags,
 * all against the test server with time advanced by PlayerLoop. The helpers build the views the
 * code loads by path and register them in PlayerLoop.Prefabs, or patch already loaded prefabs,
 * before the home page needs them. Listeners that a built view lacks are added by hand before any
 * click. HomeTests' private builders are reached by reflection. Every home-page test ends with
 * Leave in finally.
 */
using System;
using System.Linq;
using System.Reflection;
using RallaLia.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestStart;

/// The home page's panels: first-level layouts and paging, second-level panels and tile actions.
public class PanelTests : EngineTest
{
    public PanelTests()
    {
        // Each test starts with no bundles on the film detail context and no current video, the
        // same state Leave restores.
        ContextDefine.page_FilmDetail.ClearBundles();
        MovieMgr.Instance.CurrentUserData.CurrentVideoDetail = null;
    }

    /// HomeTests' own helpers (the home page's builders, Leave), which are private to it.
    static object Home(string name, params object[] args)
    {
        // Finds a private static method of HomeTests by name and invokes it; the caller casts the
        // boxed result. If the name isn't found, GetMethod returns null and Invoke throws a
        // NullReferenceException here.
        return typeof(HomeTests).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
    }

    static GameObject[] Items<T>(Component under) where T : BaseDataItem
    {
        // The same reflective lookup for HomeTests' generic Items, closed over T; the result is
        // cast to GameObject[], so that method must return that type.
        return (GameObject[])typeof(HomeTests).GetMethod("Items", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(typeof(T)).Invoke(null, new object[] { under });
    }

    /// The series detail prefab: picture, title, brief, the episode-group and episode buttons.
    internal static GameObject TVDetail()
    {
        var go = new GameObject("TVDetailPanel");
        TVDetailPanel t = go.AddComponent<TVDetailPanel>();
        t.tvImage = Picture(go.transform, "Image");
        t.tvTitle = Label(go.transform, "Title");
        t.tvBrief = Label(go.transform, "Brief");
        t.episodeIndex = TestStart.Child(go.transform, "Groups");
        t.bigIndexBtn = TestStart.Child(go.transform, "Group").gameObject;
        // The group button carries an EventTrigger rather than a Button, plus a Text child for its
        // label.
        t.bigIndexBtn.AddComponent<EventTrigger>();
        Part<Text>(t.bigIndexBtn.transform, "Text");
        // Both template buttons start inactive; the buttons a later test reads are found under
        // Episodes, not these.
        t.bigIndexBtn.SetActive(false);
        t.episodes = TestStart.Child(go.transform, "Episodes");
        t.singleBtn = Btn(go.transform, "Episode").gameObject;
        Part<Text>(t.singleBtn.transform, "Text");
        t.singleBtn.SetActive(false);
        return go;
    }

    static void Slide(Component target, MoveDirection dir)
    {
        // ExecuteEvents.Execute calls only handlers on the target's own GameObject, with no
        // bubbling up, so the target must be the object holding the ISlideHandler (the tests pass
        // the panels manager). The callback casts the base event data back to AxisEventData.
        ExecuteEvents.Execute<CustomEvent.ISlideHandler>(target.gameObject, new AxisEventData(EventSystem.current) { moveDir = dir }, (h, d) => h.OnSlide((AxisEventData)d));
    }

    /// Leaves the home page as HomeTests does; the detail page's bundles kept for a return are dropped too.
    static void Leave()
    {
        Home("Leave");
        ContextDefine.page_FilmDetail.ClearBundles();
        MovieMgr.Instance.CurrentUserData.CurrentVideoDetail = null;
    }

    static T Panel<T>(MainView home) where T : Component
    {
        // GetComponentInChildren skips inactive objects by default, so a hidden or closed panel
        // reads as null; the tests use that null to see a panel gone.
        return home.panelsManager.GetComponentInChildren<T>();
    }

    /// The home page with its channel bar loaded and the "Home" channel's tags shown.
    static GameObject[] Tags(MainView home)
    {
        // Waits up to 5 seconds of loop time for the channel data to arrive before any item can be
        // clicked.
        Assert.True(PlayerLoop.RunUntil(() => home.navigationBar.Data != null, 5f));
        // The returned tags come in bar order; the tests use index 0 for the featured layout, 1
        // for the film list and 2 for the single-picture layout.
        Click(Items<NavigationItem>(home.navigationBar)[0]);
        return Items<TopTagItem>(home.topTagBar);
    }

    static int Shown(ListDataBasePanel panel)
    {
        // Sums the tiles in use over every list renderer under the panel. For example, the film
        // list's first page gives 6 and its second page gives 1.
        return panel.GetComponentsInChildren<ListDataRenderer>().Sum(r => r.ItemCount);
    }

    /// A tile as the panels' prefabs hold it: a MovieItem whose overlay prefab is an ItemMark with its buttons.
    static GameObject Tile()
    {
        // Built through PlayerLoop.BuildAsset; the result is what the renderers get as classItem
        // and what tests instantiate directly.
        return PlayerLoop.BuildAsset(() =>
        {
            var tile = new GameObject("Tile");
            MovieItem m = tile.AddComponent<MovieItem>();
            m.movieImage = Picture(tile.transform, "Image");
            m.movieName = Part<MaskScrollText>(tile.transform, "Name");
            Part<Text>(m.movieName.transform, "Text");
            m.detailCount = Part<Text>(tile.transform, "Count");
            m.leftTagsRoot = TestStart.Child(tile.transform, "LeftTags");
            m.rightTagsRoot = TestStart.Child(tile.transform, "RightTags");
            // The overlay is never parented to the tile. It is only the prefab the MovieItem
            // holds, and Hover finds an ItemMark under the tile only after pointer enter.
            var mark = new GameObject("ItemMark");
            mark.AddComponent<Image>();
            ItemMark im = mark.AddComponent<ItemMark>();
            im.btnRoot = TestStart.Child(mark.transform, "Buttons").gameObject;
            im.playBtn = Btn(im.btnRoot.transform, "Play").gameObject;
            im.detailBtn = Btn(im.btnRoot.transform, "Detail").gameObject;
            im.downloadBtn = Btn(im.btnRoot.transform, "Download").gameObject;
            im.enterBtn = Btn(im.btnRoot.transform, "Enter").gameObject;
            m.itemMarkPrefab = mark;
            return tile;
        });
    }

    static WebImage Picture(Transform parent, string name)
    {
        // The picture has a fixed 200 by 120 rect. The RawImage goes on before the WebImage, on
        // the same child object, which is found again by name.
        TestStart.Child(parent, name).gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(200, 120);
        parent.Find(name).gameObject.AddComponent<RawImage>();
        return parent.Find(name).gameObject.AddComponent<WebImage>();
    }

    static Text Label(Transform parent, string name, float width = 300, float height = 40)
    {
        // Defaults to a 300 by 40 rect; the compilation brief asks for 370 by 120.
        TestStart.Child(parent, name).gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        return parent.Find(name).gameObject.AddComponent<Text>();
    }

    static ListDataRenderer List(Transform parent)
    {
        // A list whose tile template is a fresh Tile asset, laid out by a GridLayoutGroup.
        ListDataRenderer r = Part<ListDataRenderer>(parent, "List");
        r.classItem = Tile();
        r.gameObject.AddComponent<GridLayoutGroup>();
        return r;
    }

    /// The panels' prefabs with real tiles (the home page's own builders give blank ones), and the second-level panels.
    static void WithTiles(MainView home)
    {
        // The Canvas is added only when missing, so calling WithTiles twice on one view adds no
        // second Canvas.
        if (home.GetComponent<Canvas>() == null) home.gameObject.AddComponent<Canvas>();
        // The loaded first-level prefabs are changed in place. Passing true also finds renderers
        // on inactive children, and panels instantiated after this get real tiles.
        foreach (string path in new[] { "MovieListPanel", "RecommendPanel", "TVListPanel", "OnePicPanel" })
            Resources.Load<GameObject>("Normal/LevelOnePanels/" + path).GetComponentInChildren<ListDataRenderer>(true).classItem = Tile();
        // The second-level panels are registered as builders under the paths they are loaded from;
        // TVDetail is shared with the series test.
        PlayerLoop.Prefabs["Normal/LevelTwoPanels/CompilationPanel"] = () =>
        {
            var go = new GameObject("CompilationPanel");
            CompilationPanel c = go.AddComponent<CompilationPanel>();
            c.compilationName = Label(go.transform, "Name");
            c.brief = Label(go.transform, "Brief", 370, 120);
            c.countText = Label(go.transform, "Count");
            c.playInOrderBtn = Btn(go.transform, "PlayInOrder").gameObject;
            c.buyBtn = Btn(go.transform, "Buy").gameObject;
            Part<Text>(c.buyBtn.transform, "Text");
            // The compilation panel's list also gets real tiles, so its films are MovieItems that
            // a test can read.
            List(go.transform);
            return go;
        };
        PlayerLoop.Prefabs["Normal/LevelTwoPanels/TVDetailPanel"] = TVDetail;
    }

    /// The film detail prefab: the page's view with its FilmDetailPanel, both layouts' parts, the publisher, follow and cache controls.
    static void FilmDetailPrefab()
    {
        // The object is deactivated right after it is made. Awake and OnEnable of the view and
        // panel then wait for SetActive(true) at the end, when every field below has been set.
        PlayerLoop.Prefabs["UI/HomeView/FilmDetailPanel"] = () =>
        {
            var go = new GameObject("FilmDetailPanel");
            go.AddComponent<RectTransform>();
            go.AddComponent<Canvas>();
            FilmDetailUIView view = go.AddComponent<FilmDetailUIView>();
            go.SetActive(false);
            FilmDetailPanel p = view.panel = go.AddComponent<FilmDetailPanel>();
            p.filmImage = Picture(go.transform, "Image");
            p.filmTitle = Label(go.transform, "Title");
            p.filmScore = Label(go.transform, "Score");
            p.playCount = Part<PlayCountNum>(go.transform, "PlayCount");
            p.playCount.Textshow = Label(p.playCount.transform, "Text");
            p.district = Label(go.transform, "District");
            p.years = Label(go.transform, "Years");
            p.directorname = Label(go.transform, "Director");
            p.actors = Label(go.transform, "Actors");
            p.subscribeButton = Btn(go.transform, "Subscribe").gameObject;
            Part<Text>(p.subscribeButton.transform, "Text");
            p.upMoveBriefBtn = Btn(go.transform, "BriefUp").gameObject;
            p.downMoveBriefBtn = Btn(go.transform, "BriefDown").gameObject;
            p.briefScrollRect = Part<VRScrollRect>(go.transform, "BriefScroll");
            // The brief's viewport is a fixed 120 by 40 rect inside the scroll rect.
            TestStart.Child(p.briefScrollRect.transform, "Viewport").gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(120, 40);
            p.briefScrollRect.viewport = (RectTransform)p.briefScrollRect.transform.Find("Viewport");
            p.filmBrief = Label(p.briefScrollRect.viewport, "Brief", 120, 40);
            // Anchors and pivot sit at the top centre, and the brief serves as the scroll content;
            // the test expects the scroll to start at normalized position 1, the top.
            p.filmBrief.rectTransform.anchorMin = p.filmBrief.rectTransform.anchorMax = p.filmBrief.rectTransform.pivot = new Vector2(0.5f, 1f);
            p.filmBrief.rectTransform.localPosition = new Vector3(0, 20, 0);
            p.briefScrollRect.content = p.filmBrief.rectTransform;
            p.playBtn = Btn(go.transform, "Play").gameObject;
            p.downloadUI = Part<downloadState>(go.transform, "Cache");
            p.downloadUI.img = p.downloadUI.gameObject.AddComponent<Image>();
            p.downloadUI.downloadlogo = Part<Image>(p.downloadUI.transform, "Logo");
            p.downloadUI.normalState = TestStart.Child(p.downloadUI.transform, "Normal").gameObject;
            p.downloadUI.normalText = Label(p.downloadUI.normalState.transform, "Text");
            p.downloadUI.download = Label(p.downloadUI.transform, "State");
            p.duration = Part<timeDuration>(go.transform, "Duration");
            p.duration.Textshow = Label(p.duration.transform, "Text");
            p.publisherName = Label(go.transform, "Publisher");
            p.fansNum = Part<PlayCountNum>(go.transform, "Fans");
            p.fansNum.Textshow = Label(p.fansNum.transform, "Text");
            p.publisherLogo = Part<RawImage>(go.transform, "Logo");
            p.filmDateSpecial = TestStart.Child(go.transform, "FilmFacts").gameObject;
            p.videoDateSpecial = TestStart.Child(go.transform, "ClipFacts").gameObject;
            // The cache control gets its Button last, because Wire looks it up on this object to
            // hook the cache action.
            p.downloadUI.gameObject.AddComponent<Button>();
            go.SetActive(true);
            return go;
        };
    }

    /// The detail panel's buttons call it, as the prefab's listeners do.
    static FilmDetailPanel Wire(FilmDetailPanel p)
    {
        // Each pair is a target object and the panel method its Button should call. The cast on
        // the first entry gives the tuple its UnityAction type, and the method groups in the later
        // entries convert to it.
        foreach (var b in new[] { (p.playBtn, (UnityEngine.Events.UnityAction)p.OnClickPlayBtn), (p.subscribeButton, p.OnClickSubscribe), (p.downloadUI.gameObject, p.download),
            (p.upMoveBriefBtn, p.OnClickMovieUpBriefBtn), (p.downMoveBriefBtn, p.OnClickMovieDownBriefBtn) })
        {
            // Old listeners are cleared first, so wiring the same panel twice leaves one call per
            // button.
            b.Item1.GetComponent<Button>().onClick.RemoveAllListeners();
            b.Item1.GetComponent<Button>().onClick.AddListener(b.Item2);
        }
        return p;
    }

    static void SignIn()
    {
        // Signs in on the test server and copies the session into the plugin data's user record.
        // The server's string id is parsed to a long, so long.Parse throws if it isn't numeric.
        Stubs.Server.AccountService.Session s = TestStart.Server.Accounts.SignIn("Tester", "abc12345");
        RallaLia.Data.PluginDataManager.GetInstance().userInfo = new RallaLia.Data.UserInfo
        {
            mwid = long.Parse(s.user.heliosid), nickname = s.user.username, mobile = s.user.mobile, access_token = s.accesstoken, avater = s.user.avatar
        };
    }

    static SelectedableBtn Entry(Transform parent, string name, UnityEngine.Events.UnityAction click)
    {
        GameObject go = TestStart.Child(parent, name).gameObject;
        // Kept inactive while the SelectedableBtn is added and its onClick replaced, so its Awake
        // and OnEnable run only at SetActive(true), with text and listener already set.
        go.SetActive(false);
        go.AddComponent<Image>();
        SelectedableBtn b = go.AddComponent<SelectedableBtn>();
        b.btnText = Part<Text>(go.transform, "Text");
        // A new event is set before adding, so the given action is the entry's only listener.
        b.onClick = new UnityEngine.Events.UnityEvent();
        b.onClick.AddListener(click);
        go.SetActive(true);
        return b;
    }

    /// The right panel's parts that the home page's own builder leaves out: the name label, the avatar, the coin label and the page entries.
    static HomePageRightView RightPanel()
    {
        // Uses the first HomePageRightView found in the scene, the one the home page built, and
        // adds the parts the test reads.
        HomePageRightView r = UnityEngine.Object.FindObjectOfType<HomePageRightView>();
        Part<Text>(r.Username.transform, "Name");
        r.UserIcon = Part<RawImage>(r.transform, "Icon");
        r.CalmenixCoinText = Part<Text>(r.transform, "Coin");
        r.Local_media_btn = Entry(r.androidBtnRoot.transform, "LocalMedia", r.OnLocalMedia);
        r.Browse_history_btn = Entry(r.androidBtnRoot.transform, "History", r.OnBrowseHistory);
        r.Operation_guide_btn = Entry(r.androidBtnRoot.transform, "Guide", r.OnOperationGuide);
        r.Redeem_code_btn = Entry(r.androidBtnRoot.transform, "Redeem", r.OnRedeemCode);
        r.Subscribe_btn = Entry(r.androidBtnRoot.transform, "Subscribe", r.OnSubscribe);
        r.Whaleycoin_btn = Entry(r.androidBtnRoot.transform, "Coins", r.OnMivetixCoinButton);
        // Runs AccountTests' private PromptWindow builder by reflection, with no arguments.
        typeof(AccountTests).GetMethod("PromptWindow", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        // Each page an entry opens is registered as a bare object with a UIView, named after the
        // path's last segment. Since C# 5 the foreach variable is scoped to each pass, so each
        // lambda keeps its own path.
        foreach (string path in new[] { "UI/Page_new/SubscribePanel", "UI/Page_new/OperationGuidePage", "UI/Page_new/RedeemCodePanel", "Prefab_new/Local_manager/LocalManager" })
            PlayerLoop.Prefabs[path] = () => { var go = new GameObject(path.Split('/').Last()); go.AddComponent<UIView>(); return go; };
        return r;
    }

    static GameObject[] Tiles(ListDataBasePanel panel)
    {
        // Takes the first renderer that holds tiles (First throws if none does) and returns its
        // tiles by index.
        ListDataRenderer r = panel.GetComponentsInChildren<ListDataRenderer>().First(x => x.ItemCount > 0);
        return Enumerable.Range(0, r.ItemCount).Select(r.GetItemByIndex).ToArray();
    }

    /// Hovers the tile and wires its overlay's buttons to the ItemMark, as the overlay prefab's listeners do.
    static ItemMark Hover(GameObject tile)
    {
        // The pointer enter is what makes the tile put up its overlay, so the ItemMark is looked
        // up only after it.
        ExecuteEvents.Execute(tile, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        // Same pairing and clearing as Wire, applied to the overlay's four buttons.
        ItemMark m = tile.GetComponentInChildren<ItemMark>();
        foreach (var b in new[] { (m.playBtn, (UnityEngine.Events.UnityAction)m.OnClickPlayBtn), (m.detailBtn, m.OnClickDetailBtn), (m.enterBtn, m.OnClickEnterBtn), (m.downloadBtn, m.OnClickDownloadBtn) })
        {
            b.Item1.GetComponent<Button>().onClick.RemoveAllListeners();
            b.Item1.GetComponent<Button>().onClick.AddListener(b.Item2);
        }
        return m;
    }

    [Fact]
    public void EachLayoutOpensItsPanelAndSlidesTurnTheFilmPages()
    {
        TestStart.Splash();
        MainView home = (MainView)Home("Home");
        try
        {
            // Opens the single-picture layout first, then the featured one, so the switch between
            // panels is checked.
            GameObject[] tags = Tags(home);
            Click(tags[2]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<OnePicPanel>(home) != null, 5f));
            // The single-picture layout shows exactly one tile.
            Assert.Equal(1, Shown(Panel<OnePicPanel>(home)));
            Click(tags[0]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<RecommendPanel>(home) != null, 5f));
            // Switching tags leaves no active single-picture panel, so only the new layout's panel
            // remains.
            Assert.Null(Panel<OnePicPanel>(home));
            Assert.Equal(6, Shown(Panel<RecommendPanel>(home)));
            // The featured layout shows 6 tiles and no page slider.
            Assert.False(home.pageSlider.gameObject.activeSelf);

            Click(tags[1]);
            // The film list holds 7 entries at 6 per page, so it has 2 pages and the slider reads
            // 1/2.
            Assert.True(PlayerLoop.RunUntil(() => Panel<MovieListPanel>(home) != null && home.pageSlider.currentPageNumText.text == "1/2", 5f));
            MovieListPanel films = Panel<MovieListPanel>(home);
            Assert.Equal(6, Shown(films));
            // A right slide turns forward: page 2 shows the one remaining entry.
            Slide(home.panelsManager, MoveDirection.Right);
            PlayerLoop.RunFrames(30, 0.05f);
            Assert.Equal("2/2", home.pageSlider.currentPageNumText.text);
            Assert.Equal(2, films.CurrentPageNum);
            Assert.Equal(1, Shown(films));
            // Neither an up slide nor a right slide past the last page moves the list off page 2.
            Slide(home.panelsManager, MoveDirection.Up);
            Slide(home.panelsManager, MoveDirection.Right);
            PlayerLoop.RunFrames(30, 0.05f);
            Assert.Equal(2, films.CurrentPageNum);
            // A left slide turns back to page 1 and its 6 tiles.
            Slide(home.panelsManager, MoveDirection.Left);
            PlayerLoop.RunFrames(30, 0.05f);
            Assert.Equal("1/2", home.pageSlider.currentPageNumText.text);
            Assert.Equal(6, Shown(films));
            Assert.Empty(TestStart.Exceptions);
        }
        finally { Leave(); }
    }

    [Fact]
    public void TilesOpenTheirSecondLevelPanelsOrPlayAndBackClosesThePanel()
    {
        TestStart.Splash();
        MainView home = (MainView)Home("Home");
        try
        {
            WithTiles(home);
            GameObject[] tags = Tags(home);
            // Like the layout test, the film list is opened before the featured layout.
            Click(tags[1]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<MovieListPanel>(home) != null, 5f));
            Click(tags[0]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<RecommendPanel>(home) != null, 5f));
            RecommendPanel featured = Panel<RecommendPanel>(home);
            // Tiles come from the featured panel's first non-empty list, in list order.
            GameObject[] tiles = Tiles(featured);
            // The six featured entries in order: below, index 1 is used as a series, 2 as a live
            // show, 3 and 4 as packages, and 5 as a match.
            Assert.Equal(new[] { "Ocean Deep", "Harbour Days", "Evening Concert", "Nature Collection", "Wild Places", "Match Day" }, tiles.Select(t => t.GetComponent<MovieItem>().movieName.RealText));

            // A package's overlay offers enter and no play.
            ItemMark pack = Hover(tiles[3]);
            Assert.True(pack.btnRoot.activeSelf);
            Assert.True(pack.enterBtn.activeSelf);
            Assert.False(pack.playBtn.activeSelf);
            Click(pack.enterBtn);
            // Entering a package opens a CompilationPanel under the panels manager, filled from
            // the package: its name, its video count and a buy button with its price.
            Assert.True(PlayerLoop.RunUntil(() => Panel<CompilationPanel>(home) != null, 5f));
            CompilationPanel c = Panel<CompilationPanel>(home);
            Assert.Equal("Nature Collection", c.compilationName.text);
            Assert.Equal("共3个视频", c.countText.text);
            Assert.True(c.buyBtn.activeSelf);
            Assert.Equal("购买合集观看券￥12", c.buyBtn.GetComponentInChildren<Text>().text);
            // The package's films carry it as their container, from which playback fetches the next and previous films.
            Assert.All(c.GetComponentsInChildren<MovieItem>(), t => Assert.Equal(ShopWindowType.ContentPackage, ((ShopWindowData)t.data).ContainerStype));
            // While a second-level panel is open, the first-level panel is faded to alpha 0.01 and
            // the return button is shown. Back removes the second-level panel, restores alpha 1
            // and brings back the exit button.
            Assert.Equal(0.01f, featured.GetComponent<CanvasGroup>().alpha);
            Assert.True(home.returnBtn.activeSelf);
            ContextManager.Instance.OnBack();
            PlayerLoop.RunFrames(3);
            Assert.Null(Panel<CompilationPanel>(home));
            Assert.Equal(1f, featured.GetComponent<CanvasGroup>().alpha);
            Assert.True(home.exitBtn.activeSelf);

            // The second package shows play-in-order and lists its 3 films.
            Click(Hover(tiles[4]).enterBtn);
            Assert.True(PlayerLoop.RunUntil(() => Panel<CompilationPanel>(home) != null, 5f));
            c = Panel<CompilationPanel>(home);
            Assert.Equal("Wild Places", c.compilationName.text);
            Assert.True(c.playInOrderBtn.activeSelf);
            Assert.Equal(3, c.GetComponentInChildren<ListDataRenderer>().ItemCount);
            ContextManager.Instance.OnBack();
            PlayerLoop.RunFrames(3);

            // The series panel is opened directly through the panels manager with the tile's data,
            // without the overlay.
            home.panelsManager.OpenLevel2Panel((ShopWindowData)tiles[1].GetComponent<MovieItem>().data);
            Assert.True(PlayerLoop.RunUntil(() => Panel<TVDetailPanel>(home) != null, 5f));
            TVDetailPanel tv = Panel<TVDetailPanel>(home);
            Assert.Equal("Harbour Days", tv.tvTitle.text);
            // The series panel makes one button per episode, labelled 1 to 3.
            Assert.Equal(new[] { "1", "2", "3" }, tv.episodes.GetComponentsInChildren<Button>().Select(b => b.GetComponentInChildren<Text>().text));
            ContextManager.Instance.OnBack();
            PlayerLoop.RunFrames(3);
            Assert.Null(Panel<TVDetailPanel>(home));

            // A live show's overlay offers play but no detail.
            ItemMark live = Hover(tiles[2]);
            Assert.True(live.playBtn.activeSelf);
            Assert.False(live.detailBtn.activeSelf);
            Click(live.playBtn);
            // The current video is set over later frames, so the wait matches on its id, not only
            // on non-null.
            Assert.True(PlayerLoop.RunUntil(() => MovieMgr.Instance.CurrentUserData.CurrentVideoDetail?.Id == "l001", 5f));
            VideoDetail playing = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail;
            Assert.Equal("l001", playing.Id);
            Assert.Equal("http://vod.media-cdn.example/vod/evening_concert.m3u8", playing.Url);
            // The live show's link value within its container is its own id.
            Assert.Equal("l001", playing.linkValueInContainer);
            Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n----\n", TestStart.Exceptions.Take(3)));
        }
        finally { Leave(); }
    }

    [Fact]
    public void ASeriesEpisodeShowsTheSeriesPictureAndOneWithoutMediaDoesNothingWhenClicked()
    {
        TestStart.Splash();
        var series = new TVPlayData();
        // A two-episode series: the first episode has one media, the second an empty media list.
        series.ParseJson(LitJson.JsonMapper.ToObject("{'displayName':'Harbour Days','totalEpisode':2,'pics':'http://img.mediahost.example/tv_big.png','series':["
            + "{'videoType':'moretv_2d','medias':[{'code':'tv_1','playUrl':'http://media.example/tv_1.mp4'}]},{'videoType':'moretv_2d','medias':[]}]}"));
        // An episode's detail takes its picture from the series.
        Assert.Equal("http://img.mediahost.example/tv_big.png", ((DramaItem)series.GetDrama[0]).GetDetail().ImgUrl);
        TVDetailPanel panel = TVDetail().GetComponent<TVDetailPanel>();
        panel.InitData(series);
        panel.Open();
        // Clicks the second episode, the one with no media.
        Click(panel.episodes.GetComponentsInChildren<Button>()[1]);
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n----\n", TestStart.Exceptions.Take(3)));
        // The click neither threw nor set a current video (the constructor cleared it beforehand).
        Assert.Null(MovieMgr.Instance.CurrentUserData.CurrentVideoDetail);
    }

    [Fact]
    public void FilmDetailPlaysFollowsAndCachesTheFilm()
    {
        TestStart.Splash();
        MainView home = (MainView)Home("Home");
        try
        {
            // Signs in before the page opens; the finally block clears the user again.
            SignIn();
            WithTiles(home);
            FilmDetailPrefab();
            Click(Tags(home)[1]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<MovieListPanel>(home) != null, 5f));
            ItemMark clip = Hover(Tiles(Panel<MovieListPanel>(home))[1]);
            Assert.True(clip.detailBtn.activeSelf);
            Click(clip.detailBtn);
            // The detail button makes the film detail context active at once; the view itself
            // appears over later frames.
            Assert.Same(ContextDefine.page_FilmDetail, ContextManager.Instance.ActiveContext);
            FilmDetailPanel detail = null;
            // The assignment inside the condition keeps the panel found, and the wait also
            // requires its play button to be active.
            Assert.True(PlayerLoop.RunUntil(() => (detail = UnityEngine.Object.FindObjectOfType<FilmDetailPanel>()) != null && detail.playBtn.activeSelf, 5f));
            // The built view carries no listeners, so the buttons are wired before any click.
            Wire(detail);
            Assert.Equal("Above the Clouds", detail.filmTitle.text);
            // This entry shows the clip facts block, not the film one.
            Assert.True(detail.videoDateSpecial.activeSelf);
            Assert.Equal("Skyline VR", detail.publisherName.text);
            // The catalogue's 45 fans plus the follows other viewers left on the shared server.
            FilmDetailData shown = null;
            ShopWindowModel.Instance.GetFilmDetail("f002", d => shown = (FilmDetailData)d);
            Assert.True(PlayerLoop.RunUntil(() => shown != null, 5f));
            // Keeps the current count and the count + 1 as text: following must show the count +
            // 1, and unfollowing must show the count again.
            string fans = shown.FansCount.ToString(), fansAndOne = (shown.FansCount + 1).ToString();
            Assert.True(shown.FansCount >= 45);
            Assert.Equal(fans, detail.fansNum.Textshow.text);
            Text follow = detail.subscribeButton.GetComponentInChildren<Text>();
            Assert.Equal("+订阅", follow.text);

            // Following flips the button to the other label and adds one fan.
            Click(detail.subscribeButton);
            Assert.True(PlayerLoop.RunUntil(() => follow.text == "取消订阅", 5f));
            Assert.Equal(fansAndOne, detail.fansNum.Textshow.text);
            FilmDetailData again = null;
            // A fresh fetch of the same film reports isFollow, so the follow reached the server,
            // not just the label.
            ShopWindowModel.Instance.GetFilmDetail("f002", d => again = (FilmDetailData)d);
            Assert.True(PlayerLoop.RunUntil(() => again != null, 5f));
            Assert.True(again.isFollow);
            Click(detail.subscribeButton);
            Assert.True(PlayerLoop.RunUntil(() => follow.text == "+订阅", 5f));
            Assert.Equal(fans, detail.fansNum.Textshow.text);

            // Caching gets a 10 second wait, twice the others. The finished download is then found
            // by the film's title and holds the film's own URL.
            Click(detail.downloadUI.gameObject);
            Assert.True(PlayerLoop.RunUntil(() => detail.downloadUI.download.text == "已缓存", 10f));
            DownloadData cached = DownLoadManager.Instance.GetDownLoadDataByName("Above the Clouds");
            Assert.Equal("http://vod.media-cdn.example/vod/above_the_clouds.mp4", cached.DownLoadUrl);

            // With the film cached, play uses the downloaded copy: the current video's source is
            // DownLoad.
            Click(detail.playBtn);
            Assert.Equal(VideoFrom.DownLoad, MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.VideoFrom);
            Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n----\n", TestStart.Exceptions.Take(3)));
        }
        finally
        {
            Leave();
            // Clears the signed-in user after Leave, so later tests start signed out.
            RallaLia.Data.PluginDataManager.GetInstance().userInfo = null;
        }
    }

    [Fact]
    public void AFilmsDetailShowsItsFactsAndTheArrowsScrollItsBrief()
    {
        TestStart.Splash();
        MainView home = (MainView)Home("Home");
        try
        {
            WithTiles(home);
            FilmDetailPrefab();
            Click(Tags(home)[1]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<MovieListPanel>(home) != null, 5f));
            // Tile 2 of the film list is a feature film, so its detail shows the film facts block.
            Click(Hover(Tiles(Panel<MovieListPanel>(home))[2]).detailBtn);
            FilmDetailPanel detail = null;
            Assert.True(PlayerLoop.RunUntil(() => (detail = UnityEngine.Object.FindObjectOfType<FilmDetailPanel>()) != null && detail.playBtn.activeSelf, 5f));
            Wire(detail);
            Assert.True(detail.filmDateSpecial.activeSelf);
            Assert.Equal("The Last Lighthouse", detail.filmTitle.text);
            Assert.Equal("地区：Ireland", detail.district.text);
            Assert.Equal("导演：Niamh Cole", detail.directorname.text);
            Assert.Equal("7.9分", detail.filmScore.text);
            Assert.Equal("A keeper and a storm that lasts three days.", detail.filmBrief.text);

            Assert.True(detail.downMoveBriefBtn.activeSelf);
            // The brief starts at the top, position 1. The down arrow lowers the position, and the
            // up arrow raises it back above that lowered value.
            Assert.Equal(1f, detail.briefScrollRect.verticalNormalizedPosition, 3);
            Click(detail.downMoveBriefBtn);
            PlayerLoop.RunFrames(20, 0.05f);
            // The lowered position is kept so the up arrow's effect can be compared with it.
            float down = detail.briefScrollRect.verticalNormalizedPosition;
            Assert.True(down < 1f, "scrolled to " + down);
            Click(detail.upMoveBriefBtn);
            PlayerLoop.RunFrames(20, 0.05f);
            Assert.True(detail.briefScrollRect.verticalNormalizedPosition > down);

            // CinemaWindowTests.Cinema runs here, before play is clicked.
            CinemaWindowTests.Cinema();
            // Plays waits up to 5 seconds for the theatre scene to be active, with the Android
            // player present, in PLAYING state and on the given file.
            bool Plays(string url) => PlayerLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "new_theater" && CinemaPlayer.Instance.AndroidPlugin != null
                && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING && CinemaPlayer.Instance.AndroidPlugin.m_strFileName == url, 5f);
            Click(detail.playBtn);
            Assert.Equal("f003", MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id);
            Assert.True(Plays("http://vod.media-cdn.example/vod/last_lighthouse.mp4"));

            // Back on the shelf (the player's scene restores its pages), a flat film plays from its detail too.
            PlayerLoop.Scenes["VRPlayer"] = scene =>
            {
                // The VRPlayer scene that PopScene returns to: a VRPlayer with roots for views and
                // for dialogs.
                VRPlayer s = new GameObject("VRPlayer").AddComponent<VRPlayer>();
                s.rootView = TestStart.Child(s.transform, "Views");
                s.rootDialog = TestStart.Child(s.transform, "Dialogs");
            };
            // RunUntil calls PopScene every frame until it returns true or 5 seconds pass.
            Assert.True(PlayerLoop.RunUntil(() => ContextManager.Instance.PopScene(), 5f));
            Assert.True(PlayerLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<FilmDetailPanel>() != null, 5f));
            // Back from the restored detail page leads to the home page.
            ContextManager.Instance.OnBack();
            // The home view is fetched again from its context instead of reusing the old
            // reference.
            home = (MainView)ContextManager.Instance.GetViewByContext(ContextDefine.page_Home);
            // Waits until the film list is active and one of its renderers holds tiles before
            // hovering.
            Assert.True(PlayerLoop.RunUntil(() => Panel<MovieListPanel>(home)?.GetComponentsInChildren<ListDataRenderer>().Any(r => r.ItemCount > 0) == true, 5f));
            Click(Hover(Tiles(Panel<MovieListPanel>(home))[0]).detailBtn);
            Assert.True(PlayerLoop.RunUntil(() => (detail = UnityEngine.Object.FindObjectOfType<FilmDetailPanel>()) != null && detail.filmTitle.text == "Ocean Deep", 5f));
            Click(Wire(detail).playBtn);
            Assert.True(Plays("http://vod.media-cdn.example/vod/ocean_deep.mp4"));
            // The flat film plays in 2D format with the IMAX space mode.
            Assert.Equal((FormatMode.FM_2D, SpaceMode.SM_IMAX), (MovieMgr.Instance.CurrentPlaySetting.CurrentFormatMode, MovieMgr.Instance.CurrentPlaySetting.CurrentSpaceMode));
            Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n----\n", TestStart.Exceptions.Take(3)));
        }
        finally { Leave(); }
    }

    [Fact]
    public void RightPanelAsksTheLauncherToLogInThenShowsTheUserAndOpensItsPages()
    {
        TestStart.Splash();
        MainView home = (MainView)Home("Home");
        var sent = new System.Collections.Generic.List<string>();
        // Records the event name of each logged plugin message. The name is the fourth
        // space-separated word: "SendMessageToPlugin()", "eventName", "=", then the name.
        Application.LogCallback onLog = (text, stack, type) =>
        {
            if (text.StartsWith("SendMessageToPlugin() eventName = ")) lock (sent) sent.Add(text.Split(' ')[3]);
        };
        // Hooked before any click, so nothing sent after that point is missed.
        Application.logMessageReceived += onLog;
        int refreshed = 0;
        Action<object> onRefresh = x => refreshed++;
        // Counts how often the refresh notification for the first- and second-level panels is
        // posted.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.REFRESH_LEVELONEANDTWOPANELS, onRefresh);
        try
        {
            Assert.True(PlayerLoop.RunUntil(() => home.navigationBar.Data != null, 5f));
            HomePageRightView right = RightPanel();
            // Signed out, the panel shows the login button and hides the user name.
            Assert.True(right.Login_Btn.gameObject.activeSelf);
            Assert.False(right.Username.activeSelf);

            // The token request is sent between 2.5 and 3.5 seconds after the click: it is absent
            // after 25 frames of 0.1 s and present after 10 more.
            Click(right.Login_Btn.gameObject);
            PlayerLoop.RunFrames(25, 0.1f);
            Assert.DoesNotContain("requireToken", sent);
            PlayerLoop.RunFrames(10, 0.1f);
            Assert.Contains("requireToken", sent);
            // The tip shown meanwhile holds the home page until it is closed.
            Assert.False(right.Registe_Btn.IsInteractable());
            // Hiding the warning view makes the register button interactable again.
            UnityEngine.Object.FindObjectOfType<PayMeidaWarningView>().Hide();
            Assert.True(right.Registe_Btn.IsInteractable());
            Click(right.Registe_Btn.gameObject);
            PlayerLoop.RunFrames(35, 0.1f);
            Assert.Contains("requireRegister", sent);

            // The launcher signs the user in and hands the user's data over.
            Stubs.Server.AccountService.Session s = TestStart.Server.Accounts.SignIn("Tester", "abc12345");
            // The user JSON the launcher hands over, built from the session; the test sends it as
            // the third caret-separated field of the plugin message.
            string user = "{\"mwid\":" + s.user.heliosid + ",\"nickname\":\"" + s.user.username + "\",\"access_token\":\"" + s.accesstoken
                + "\",\"avatar\":\"" + s.user.avatar + "\",\"device_id\":\"vr-device-0001\",\"mobile\":\"" + s.user.mobile + "\"}";
            // The message reaches the PluginInterface object's MessageFromPlugin handler.
            UnityEngine.Android.UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "PluginSynData^UserInfo^" + user);
            Assert.True(PlayerLoop.RunUntil(() => right.Username.activeSelf, 5f));
            Assert.Equal("Tester", right.Username.GetComponentInChildren<Text>().text);
            Assert.False(right.Login_Btn.gameObject.activeSelf);
            Assert.False(right.Username.GetComponent<Image>().raycastTarget);
            // Signing in posted the panel refresh notification exactly once, and the user's name
            // label does not take raycasts.
            Assert.Equal(1, refreshed);
            Assert.True(PlayerLoop.RunUntil(() => right.UserIcon.texture != null, 5f));

            // Each entry makes its page the active context.
            Click(right.Subscribe_btn.gameObject);
            Assert.Same(ContextDefine.page_Subscribe, ContextManager.Instance.ActiveContext);
            Click(right.Browse_history_btn.gameObject);
            Assert.Same(ContextDefine.page_BrowseHistory, ContextManager.Instance.ActiveContext);
            Click(right.Operation_guide_btn.gameObject);
            Assert.Same(ContextDefine.page_OperationGuide, ContextManager.Instance.ActiveContext);
            // Back from the guide lands on the home page, not on the history page opened before
            // it.
            ContextManager.Instance.OnBack();
            Assert.Same(ContextDefine.page_Home, ContextManager.Instance.ActiveContext);

            // The launcher signs the user out: the panel offers to log in again.
            UnityEngine.Android.UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "PluginSynData^UserInfo^");
            // An empty user field signs the user out: login and register come back and the name is
            // hidden.
            Assert.True(PlayerLoop.RunUntil(() => right.Login_Btn.gameObject.activeSelf, 5f));
            Assert.True(right.Registe_Btn.gameObject.activeSelf);
            Assert.False(right.Username.activeSelf);
            Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n----\n", TestStart.Exceptions.Take(3)));
        }
        finally
        {
            // The log hook and the observer are removed before leaving, so nothing from this test
            // reaches later ones.
            Application.logMessageReceived -= onLog;
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.REFRESH_LEVELONEANDTWOPANELS, onRefresh);
            Leave();
            RallaLia.Data.PluginDataManager.GetInstance().userInfo = null;
        }
    }

    [Fact]
    public void AFootballTileHandsTheMatchToSoccerVR()
    {
        TestStart.Splash();
        MainView home = (MainView)Home("Home");
        try
        {
            WithTiles(home);
            GameObject[] tags = Tags(home);
            Click(tags[2]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<OnePicPanel>(home) != null, 5f));
            Click(tags[0]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<RecommendPanel>(home) != null, 5f));
            // Index 5 of the featured shelf is the match, which offers play and no enter.
            ItemMark match = Hover(Tiles(Panel<RecommendPanel>(home))[5]);
            Assert.True(match.playBtn.activeSelf);
            Assert.False(match.enterBtn.activeSelf);
            Click(match.playBtn);
            // Play leaves the launch data as the soccer splash context's initData bundle, a
            // four-string array whose last string is JSON holding the match's behaviour id, and
            // makes that context active.
            Assert.Equal(new[] { "StartScene", "startSoccerVR", "MatchInfo", "{\"behaviour\":\"m001\",\"matchId\":0,\"defaultSlot\":0}" },
                (string[])ContextDefine.scene_soccerVR_Splash.GetBundle("initData"));
            Assert.Same(ContextDefine.scene_soccerVR_Splash, ContextManager.Instance.ActiveContext);
            Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n----\n", TestStart.Exceptions.Take(3)));
        }
        finally
        {
            Leave();
            // Leave doesn't clear this context, so its bundle is cleared here for later tests.
            ContextDefine.scene_soccerVR_Splash.ClearBundles();
        }
    }

    [Fact]
    public void AFilmTilePlaysItsVideoWithItsShelfAsContainer()
    {
        TestStart.Splash();
        MainView home = (MainView)Home("Home");
        try
        {
            WithTiles(home);
            Click(Tags(home)[1]);
            Assert.True(PlayerLoop.RunUntil(() => Panel<MovieListPanel>(home) != null, 5f));
            ItemMark clip = Hover(Tiles(Panel<MovieListPanel>(home))[1]);
            Assert.True(clip.playBtn.activeSelf);
            Assert.False(clip.enterBtn.activeSelf);
            Click(clip.playBtn);
            Assert.True(PlayerLoop.RunUntil(() => MovieMgr.Instance.CurrentUserData.CurrentVideoDetail != null, 5f));
            VideoDetail playing = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail;
            Assert.Equal("f002", playing.Id);
            Assert.Equal("http://vod.media-cdn.example/vod/above_the_clouds.mp4", playing.Url);
            Assert.Equal("360_2D", playing.GetVideoFormat());
            Assert.Equal("page_films", playing.ContainerCode);
            Assert.Equal(ShopWindowType.Recommendpage, playing.ContainerStype);
            Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n----\n", TestStart.Exceptions.Take(3)));
        }
        finally { Leave(); }
    }

    [Fact]
    public void AListOfPlacedTilesHidesTheSpareOnesAndARefilledTileShowsOnlyItsEntrysTags()
    {
        TestStart.Splash();
        // A bare renderer with no classItem; the two tiles are placed under it by hand.
        ListDataRenderer list = new GameObject("List", typeof(RectTransform)).AddComponent<ListDataRenderer>();
        // The pay tag and live tag prefabs are built as assets, like the tile.
        GameObject payTag = PlayerLoop.BuildAsset(() =>
        {
            VideoPayTag t = new GameObject("PayTag", typeof(RectTransform)).AddComponent<VideoPayTag>();
            t.tagBgImage = Part<Image>(t.transform, "Bg");
            t.tagText = Part<Text>(t.transform, "Text");
            return t.gameObject;
        });
        GameObject liveTag = PlayerLoop.BuildAsset(() =>
        {
            Image bg = Part<Image>(new GameObject("LiveTag", typeof(RectTransform)).transform, "Bg");
            Part<Text>(bg.transform.parent, "Text");
            return bg.transform.parent.gameObject;
        });
        MovieItem[] tiles = new MovieItem[2];
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i] = UnityEngine.Object.Instantiate(Tile(), list.transform, false).GetComponent<MovieItem>();
            // The tag prefabs are set on each tile, since each MovieItem holds its own.
            tiles[i].needPayTagPrefab = payTag;
            tiles[i].isOnLiveTagPrefab = liveTag;
        }
        // One live, paid show entry for two tiles.
        ShowData show = new ShowData { stype = ShopWindowType.ShowPlace, IsOnLiving = 1 };
        show.CType.Add(CornerType.ProgramPay);
        WData page = new WData();
        page.AddWData(show);
        list.SetListData(page);
        PlayerLoop.RunFrames(1);
        // The spare second tile is hidden, and filling the first one threw nothing.
        Assert.False(tiles[1].gameObject.activeSelf);
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n----\n", TestStart.Exceptions.Take(3)));
        // The live show turns on the first child under the right tags root.
        Assert.True(tiles[0].rightTagsRoot.GetChild(0).gameObject.activeSelf);

        // Refills the same list with a film that has only a bought corner tag.
        ShopWindowData film = new ShopWindowData();
        film.CType.Add(CornerType.AlreadyBuy);
        page = new WData();
        page.AddWData(film);
        list.SetListData(page);
        PlayerLoop.RunFrames(1);
        // The left tags now list a single pay tag, bought, and the previous show's right tag is
        // off again.
        Assert.Equal(new[] { "已购买" }, tiles[0].leftTagsRoot.GetComponentsInChildren<VideoPayTag>(true).Select(t => t.tagText.text));
        Assert.False(tiles[0].rightTagsRoot.GetChild(0).gameObject.activeSelf);
    }
}
