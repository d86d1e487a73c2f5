/*
 * Tests the viewing history pages against the test server, using a fresh viewer id for each test
 * so that each history starts empty. Home registers prefab and scene builders and brings up the
 * home page. SignIn picks the viewer, and Watched reports films one at a time, waiting for each
 * /userHistory/add request. Each test then registers the page prefab, either the paged list or the
 * editable list with its confirm dialog, and opens page_BrowseHistory. Leave runs in finally to
 * clear the viewer, the static select flag and the saved page bundle, so nothing leaks into the
 * next test. Film titles and the URL in the asserts are what the server returns for the reported
 * codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RallaLia;
using RallaLia.Data;
using RallaLia.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestStart;

public class HistoryTests : EngineTest
{
    /// <summary>
    /// Starting point for viewer ids; each SignIn takes the next value atomically.
    /// </summary>
    static int s_LastUser = 70000;

    /// <summary>
    /// A scrolling label: a MaskScrollText with the child Text it scrolls.
    /// </summary>
    internal static MaskScrollText Marquee(Transform parent, string name)
    {
        MaskScrollText m = Part<MaskScrollText>(parent, name);
        Part<Text>(m.transform, "Text");
        return m;
    }

    /// <summary>
    /// A RawImage with a WebImage added, so the tile can load a picture by URL.
    /// </summary>
    static WebImage Picture(Transform parent, string name)
    {
        RawImage raw = Part<RawImage>(parent, name);
        return raw.gameObject.AddComponent<WebImage>();
    }

    /// Prefab assets: kept under an inactive holder, so only their copies wake.
    static Transform Assets()
    {
        var holder = new GameObject("Assets");
        holder.SetActive(false);
        return holder.transform;
    }

    /// The scene "VRPlayer" with a plain home page, and the waiting overlay.
    internal static void Home()
    {
        // The prefabs and scenes are built in code; ContextManager looks them up by these paths
        // and names instead of loading assets.
        PlayerLoop.Prefabs["Prefabs/Dialogs/WaittingPanel"] = () =>
        {
            var go = new GameObject("WaittingPanel");
            go.AddComponent<Http.HttpWaitting>().image = Part<Image>(go.transform, "Spinner");
            return go;
        };
        PlayerLoop.Prefabs["UI/HomeView/MainView"] = () => { var go = new GameObject("MainView"); go.AddComponent<UIView>(); return go; };
        PlayerLoop.Scenes["VRPlayer"] = scene =>
        {
            UINormalScene s = new GameObject("VRPlayer").AddComponent<UINormalScene>();
            s.gameObject.AddComponent<Canvas>();
            s.rootView = TestStart.Child(s.transform, "Views");
            s.rootDialog = TestStart.Child(s.transform, "Dialogs");
        };
        // The theater scene only needs an object of this name, since tests wait for
        // GameObject.Find("new_theater") to see that the movie scene loaded.
        PlayerLoop.Scenes["new_theater"] = scene => new GameObject("new_theater");
        ContextManager.Instance.Show(ContextDefine.scene_VRPlayer);
        // Waits up to five seconds for the home page to become the active context before the test
        // goes on.
        Assert.True(PlayerLoop.RunUntil(() => ContextManager.Instance.ActiveContext == ContextDefine.page_Home, 5f));
    }

    /// A viewer of the test's own, so the server's history starts empty.
    internal static long SignIn()
    {
        long id = Interlocked.Increment(ref s_LastUser);
        PluginDataManager.GetInstance().userInfo = new UserInfo { mwid = id, nickname = "Viewer" + id, access_token = "token-" + id };
        return id;
    }

    /// What the cinema reports as films are watched: code, seconds watched, length in seconds.
    static void Watched(params (string code, int time, int total)[] films)
    {
        // Counts the add requests already received, so that each film below waits only for its own
        // report.
        int before = TestStart.Server.Received.Count(r => r.Path.EndsWith("/userHistory/add"));
        foreach (var f in films)
        {
            // Reports each film to the cache; the cache then sends it to the server as an add
            // request.
            BrowsHistoryModel.Instance.Cache(f.code, 1, "program", f.time, f.total);
            int sent = ++before;
            // The next film is cached only after this report has reached the server, which keeps
            // the reports in order; the newest-first asserts depend on that order.
            Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Received.Count(r => r.Path.EndsWith("/userHistory/add")) == sent, 5f));
            PlayerLoop.RunFrames(5, 0.02f);
        }
    }

    /// <summary>
    /// Sends pointer-enter straight to the object, with no raycast in between.
    /// </summary>
    static void Enter(GameObject go)
    {
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
    }

    static void Leave()
    {
        PluginDataManager.GetInstance().userInfo = null;
        // SelectStatu is static, so edit mode would otherwise carry over into the next test.
        JBrowseHistoryPanel.SelectStatu = false;
        PlayerLoop.RunFrames(30, 0.05f);
        ContextManager.Instance.Show(ContextDefine.scene_movie);
        PlayerLoop.RunFrames(30, 0.05f);
        // Drops the saved history page data, so the next test's history page starts on its first
        // page instead of restoring this one.
        ContextDefine.page_BrowseHistory.PopBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_HISTORY_RECOVERDATA);
    }

    /// <summary>
    /// A tile prefab for the paged list, kept under the inactive holder and cloned by
    /// ListDataRenderer.
    /// </summary>
    static GameObject HistoryTile(Transform assets)
    {
        var tile = new GameObject("HistoryMovieItem", typeof(RectTransform));
        tile.transform.SetParent(assets, false);
        HistoryMovieItem item = tile.AddComponent<HistoryMovieItem>();
        item.movieImage = Picture(tile.transform, "Image");
        item.movieName = Marquee(tile.transform, "Name");
        item.missed = TestStart.Child(tile.transform, "Missed").gameObject;
        item.playBtn = TestStart.Child(tile.transform, "Play").gameObject;
        item.playTimeText = Part<Text>(tile.transform, "PlayTime");
        return tile;
    }

    [Fact]
    public void HistoryPageListsTheViewersFilmsSixAPageNewestFirstAndComesBackOnItsPage()
    {
        TestStart.Splash();
        Home();
        SignIn();
        try
        {
            // Eight reports cover seven films: f001 is reported again last, with 800 s, so it
            // appears once and first.
            Watched(("f001", 754, 5400), ("f002", 600, 600), ("f003", 0, 6300), ("f004", 60, 4800),
                ("f005", 90, 900), ("f006", 5, 5100), ("f007", 61, 5700), ("f001", 800, 5400));
            Transform assets = Assets();
            GameObject tile = HistoryTile(assets);
            PlayerLoop.Prefabs["UI/Page_new/BrowseHistoryPanel"] = () =>
            {
                var go = new GameObject("BrowseHistoryPanel", typeof(RectTransform));
                go.AddComponent<CanvasGroup>();
                go.AddComponent<BrowseHistoryUIView>().emptyTip = TestStart.Child(go.transform, "Empty").gameObject;
                go.AddComponent<BrowseHistoryPanel>();
                ListDataRenderer list = Part<ListDataRenderer>(go.transform, "List");
                list.classItem = tile;
                list.gameObject.AddComponent<UIDoubleRollController>();
                return go;
            };
            PageSliderInitData slider = null;
            Action<object> onSlider = n => slider = (PageSliderInitData)n;
            // Captures the slider setup the page broadcasts; the observer is removed in finally.
            NotificationCenter.GetInstance().AddObsever(NotificationDefine.INIT_PAGESLIDER_EVENT, onSlider);
            try
            {
                ContextManager.Instance.Show(ContextDefine.page_BrowseHistory);
                var view = (BrowseHistoryUIView)ContextManager.Instance.GetViewByContext(ContextDefine.page_BrowseHistory);
                BrowseHistoryPanel panel = view.GetComponent<BrowseHistoryPanel>();
                Assert.True(PlayerLoop.RunUntil(() => panel.CurrentPageNum == 1, 5f));
                Assert.False(view.emptyTip.activeSelf);
                // Seven distinct codes, and with six tiles a page that makes ceil(7 / 6) = 2
                // pages.
                Assert.Equal(7, panel.Data.Count);
                Assert.Equal(2, slider.maxPageNum);
                // Only tiles that hold data count, since a page with fewer films still has its
                // spare tiles.
                Func<HistoryMovieItem[]> shown = () => panel.GetComponentsInChildren<HistoryMovieItem>().Where(i => i.data != null).ToArray();
                // Newest first: f001 (re-watched last), then f007 back to f003 on page one, with
                // f002 left for page two.
                Assert.Equal(new[] { "Ocean Deep", "Winter Garden", "Paper Boats", "Desert Run", "City at Night", "The Last Lighthouse" },
                    shown().Select(i => i.movieName.RealText));
                // 800 s watched reads 13:20 and 61 s reads 1:01; the label shows minutes:seconds
                // of the last position.
                Assert.Equal("观看至13:20", shown()[0].playTimeText.text);
                Assert.Equal("观看至1:01", shown()[1].playTimeText.text);

                slider.openPageEvent(2);
                PlayerLoop.RunFrames(20, 0.05f);
                Assert.Equal(2, panel.CurrentPageNum);
                Assert.Equal(new[] { "Above the Clouds" }, shown().Select(i => i.movieName.RealText));

                // Counts page requests so far, to show that coming back restores the page without
                // asking the server again.
                int requests = TestStart.Server.Received.Count(r => r.Path.EndsWith("/userHistory/pageSearch"));
                ContextManager.Instance.Show(ContextDefine.scene_movie);
                Assert.True(PlayerLoop.RunUntil(() => GameObject.Find("new_theater") != null, 5f));
                PlayerLoop.RunFrames(30, 0.05f);
                // Popping the movie scene returns to the history page, which must reopen on page
                // two, its last page.
                Assert.True(ContextManager.Instance.PopScene());
                BrowseHistoryUIView again = null;
                // Waits until the rebuilt view exists and has a page number, because a page number
                // of 0 means it has not loaded yet.
                Assert.True(PlayerLoop.RunUntil(() => (again = UnityEngine.Object.FindObjectOfType<BrowseHistoryUIView>()) != null && again.GetComponent<BrowseHistoryPanel>().CurrentPageNum != 0, 5f));
                Assert.Equal(2, again.GetComponent<BrowseHistoryPanel>().CurrentPageNum);
                Assert.Equal(requests, TestStart.Server.Received.Count(r => r.Path.EndsWith("/userHistory/pageSearch")));
                Assert.Empty(TestStart.Exceptions);
            }
            finally { NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.INIT_PAGESLIDER_EVENT, onSlider); }
        }
        finally { Leave(); }
    }

    [Fact]
    public void AViewerWithoutHistoryGetsTheEmptyHint()
    {
        TestStart.Splash();
        Home();
        SignIn();
        try
        {
            PlayerLoop.Prefabs["UI/Page_new/BrowseHistoryPanel"] = () =>
            {
                var go = new GameObject("BrowseHistoryPanel", typeof(RectTransform));
                go.AddComponent<BrowseHistoryUIView>().emptyTip = TestStart.Child(go.transform, "Empty").gameObject;
                // The hint starts hidden, so seeing it active proves the page turned it on.
                go.GetComponent<BrowseHistoryUIView>().emptyTip.SetActive(false);
                go.AddComponent<BrowseHistoryPanel>();
                Part<ListDataRenderer>(go.transform, "List").classItem = HistoryTile(Assets());
                return go;
            };
            ContextManager.Instance.Show(ContextDefine.page_BrowseHistory);
            var view = (BrowseHistoryUIView)ContextManager.Instance.GetViewByContext(ContextDefine.page_BrowseHistory);
            Assert.True(PlayerLoop.RunUntil(() => view.emptyTip.activeSelf, 5f));
            // With no history the page has no data list at all.
            Assert.Null(view.GetComponent<BrowseHistoryPanel>().Data);
            Assert.Empty(TestStart.Exceptions);
        }
        finally { Leave(); }
    }

    /// A history list item as its prefab holds it: select and normal states, the triggers that bubble its pointer events.
    static GameObject EditableItem(Transform assets)
    {
        var go = new GameObject("HistoryItem", typeof(RectTransform));
        go.transform.SetParent(assets, false);
        HistoryItem item = go.AddComponent<HistoryItem>();
        go.AddComponent<UTriggerClick>();
        go.AddComponent<UTriggerEnter>();
        go.AddComponent<UTriggerExit>();
        // Adding a RectTransform turns the child's plain Transform into a RectTransform, which the
        // cast needs.
        item.SelectStatu = (RectTransform)TestStart.Child(go.transform, "Selecting").gameObject.AddComponent<RectTransform>().transform;
        item.NomalStatu = (RectTransform)TestStart.Child(go.transform, "Normal").gameObject.AddComponent<RectTransform>().transform;
        item.SelectItem = TestStart.Child(item.SelectStatu, "Tick").gameObject;
        item.SelectItem.SetActive(false);
        item.Bg = Picture(go.transform, "Bg");
        item.Name = Marquee(go.transform, "Name");
        item.SelectedBg = TestStart.Child(go.transform, "Focus").gameObject;
        item.Invalid = TestStart.Child(go.transform, "Invalid").gameObject;
        item.Invalid.SetActive(false);
        item.PlayBtn = Btn(go.transform, "Play");
        item.PlayBtn.gameObject.SetActive(false);
        item.TotalPlayTime = Part<Text>(go.transform, "Total");
        item.TimeGO = TestStart.Child(go.transform, "Time").gameObject;
        item.ProcessImage = Part<Image>(item.TimeGO.transform, "Progress").rectTransform;
        // 200 is the full width of the progress bar; progress scales it, so a quarter watched
        // gives 50.
        item.ProcessImage.sizeDelta = new Vector2(200f, 4f);
        item.leftTagsRoot = TestStart.Child(go.transform, "Tags");
        return go;
    }

    /// page_BrowseHistory's prefab with the editable list (JBrowseHistoryPanel), and the confirm dialog's prefab.
    static void EditablePage()
    {
        Transform assets = Assets();
        GameObject itemClass = EditableItem(assets);
        PlayerLoop.Prefabs["UI/Page_new/BrowseHistoryPanel"] = () =>
        {
            var go = new GameObject("BrowseHistoryPanel", typeof(RectTransform));
            go.AddComponent<CanvasGroup>();
            JBrowseHistoryPanel page = go.AddComponent<JBrowseHistoryPanel>();
            page.EditorStatus = TestStart.Child(go.transform, "Editor").gameObject;
            page.EditorBtn = Btn(page.EditorStatus.transform, "EditorBtn");
            page.SelectStatus = TestStart.Child(go.transform, "Select").gameObject;
            page.SelectStatus.SetActive(false);
            page.SWD = page.SelectStatus.AddComponent<SelectWithDelete>();
            page.SWD.SelectText = Part<Text>(page.SelectStatus.transform, "SelectText");
            page.SWD.SelectAllButton = Btn(page.SelectStatus.transform, "SelectAll");
            page.SWD.ConfirmButton = Btn(page.SelectStatus.transform, "Delete");
            page.SWD.ChannelButton = Btn(page.SelectStatus.transform, "Cancel");
            page.NoCache = TestStart.Child(go.transform, "NoCache").gameObject;
            page.NoCache.SetActive(false);
            page.HistoryList = Part<SelectList>(go.transform, "List");
            // Nine items a page and multiple selection, so the edit mode can tick several items.
            page.HistoryList.PageItemCount = 9;
            ListDataRendererPelsavo grid = Part<ListDataRendererPelsavo>(page.HistoryList.transform, "Grid");
            grid.itemClass = itemClass;
            grid.selectedType = SelectedType.Multiple;
            page.HistoryList.Renderer = grid;
            page.Group = grid.gameObject.AddComponent<GridLayoutGroup>();
            return go;
        };
        PlayerLoop.Prefabs["Normal/View_new/PayMediaWarningView"] = () =>
        {
            var go = new GameObject("PayMediaWarningView", typeof(RectTransform));
            PayMeidaWarningView v = go.AddComponent<PayMeidaWarningView>();
            v.mMaskAnimation = TestStart.Child(go.transform, "Mask").gameObject.AddComponent<MeshRenderer>();
            v.mMaskAnimation.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
            v.rootGo = TestStart.Child(go.transform, "Root").gameObject;
            v.rootGo.AddComponent<RectTransform>();
            v.rootGo.AddComponent<CanvasGroup>();
            // Each dialog window the view switches between is a child of Root holding a Panel
            // image.
            Func<string, GameObject> window = name =>
            {
                GameObject w = TestStart.Child(v.rootGo.transform, name).gameObject;
                Part<Image>(w.transform, "Panel");
                return w;
            };
            v.PayMentTipWindow = window("PayMentTip");
            v.PayMentSuccessWindow = window("PayMentSuccess");
            v.TakeOffPhoneTip = window("TakeOffPhone");
            v.ThreeBuyTip = window("ThreeBuy");
            v.CommonTipWindow = window("CommonTip");
            v.ConfirmAndCancleWindow = window("ConfirmAndCancle");
            v.ThreeTipDisappearWindow = window("ThreeTipDisappear");
            return go;
        };
    }

    static List<GameObject> ListItems()
    {
        // The editable list's current item objects, in display order.
        return UnityEngine.Object.FindObjectOfType<JBrowseHistoryPanel>().HistoryList.Renderer.ItemList;
    }

    [Fact]
    public void EditModeSelectsItemsAndDeletesThemByIdOnlyAfterTheConfirm()
    {
        TestStart.Splash();
        Home();
        SignIn();
        try
        {
            Watched(("f001", 100, 5400), ("f002", 200, 600), ("f003", 300, 6300));
            EditablePage();
            ContextManager.Instance.Show(ContextDefine.page_BrowseHistory);
            var page = (JBrowseHistoryPanel)ContextManager.Instance.GetViewByContext(ContextDefine.page_BrowseHistory);
            // Waits until all three reported films are rendered, then gives the items two more
            // frames to fill in.
            Assert.True(PlayerLoop.RunUntil(() => ListItems().Count == 3, 5f));
            PlayerLoop.RunFrames(2);
            HistoryItem[] items = ListItems().Select(i => i.GetComponent<HistoryItem>()).ToArray();
            // Newest first, so f003, f002, f001.
            Assert.Equal(new[] { "The Last Lighthouse", "Above the Clouds", "Ocean Deep" }, items.Select(i => i.Name.RealText));
            // Outside edit mode the items' click triggers are off, so clicking an item does not
            // select it.
            Assert.All(items, i => Assert.False(i.GetComponent<UTriggerClick>().enabled));
            // The select-all label shows selected / total, here 0 of 3.
            Assert.Equal("全选（0/3）", page.SWD.SelectText.text);

            page.EditorBtn.onClick.Invoke();
            Assert.True(page.SelectStatus.activeSelf);
            Assert.All(items, i => Assert.True(i.SelectStatu.gameObject.activeSelf && i.GetComponent<UTriggerClick>().enabled));
            // Select all switches the label to the deselect text; pressing again clears the
            // selection and disables delete.
            page.SWD.SelectAllButton.onClick.Invoke();
            Assert.Equal("取消全选", page.SWD.SelectText.text);
            page.SWD.SelectAllButton.onClick.Invoke();
            Assert.Equal("全选（0/3）", page.SWD.SelectText.text);
            Assert.False(page.SWD.ConfirmButton.interactable);

            // Ticking the first and last items gives 2 of 3 and enables the delete button.
            Click(items[0].gameObject);
            Click(items[2].gameObject);
            Assert.True(items[0].selected && !items[1].selected && items[2].selected);
            Assert.True(items[2].SelectItem.activeSelf);
            Assert.Equal("全选（2/3）", page.SWD.SelectText.text);
            Assert.True(page.SWD.ConfirmButton.interactable);

            int deletes = TestStart.Server.Received.Count(r => r.Path.EndsWith("/userHistory/delByIds"));
            // Delete first opens the confirm dialog; ten frames with no delByIds request show
            // nothing is removed before confirming.
            page.SWD.ConfirmButton.onClick.Invoke();
            PayMeidaWarningView dialog = UnityEngine.Object.FindObjectOfType<PayMeidaWarningView>();
            Assert.True(dialog.ConfirmAndCancleWindow.activeSelf);
            Assert.Equal("确定要移除选中视频吗？", PayMediaWarningManager.Instance.GetCurrentPayDate().m_tipString);
            PlayerLoop.RunFrames(10, 0.05f);
            Assert.Equal(deletes, TestStart.Server.Received.Count(r => r.Path.EndsWith("/userHistory/delByIds")));

            // Confirming deletes f003 and f001 by id, leaves only f002 and ends edit mode.
            dialog.ClickConfirmBtn();
            Assert.True(PlayerLoop.RunUntil(() => ListItems().Count == 1, 5f));
            Assert.Equal("Above the Clouds", ListItems()[0].GetComponent<HistoryItem>().Name.RealText);
            Assert.False(page.SelectStatus.activeSelf);
            Assert.False(JBrowseHistoryPanel.SelectStatu);
            WData left = null;
            // Asks the server again, so the delete is checked on the stored history and not only
            // on the list.
            BrowsHistoryModel.Instance.GetBrowsHistory(0, 10, (d, pages) => left = d);
            Assert.True(PlayerLoop.RunUntil(() => left != null, 5f));
            Assert.Equal(new[] { "f002" }, left.ListData.Cast<BrowsHistoryData>().Select(h => h.code));
            Assert.Empty(TestStart.Exceptions);
        }
        finally { Leave(); }
    }

    [Fact]
    public void AHistoryItemPlaysItsFilmFromTheSavedProgress()
    {
        TestStart.Splash();
        Home();
        SignIn();
        try
        {
            // 150 s of a 600 s film: a quarter watched.
            Watched(("f002", 150, 600));
            EditablePage();
            ContextManager.Instance.Show(ContextDefine.page_BrowseHistory);
            Assert.True(PlayerLoop.RunUntil(() => ListItems().Count == 1, 5f));
            HistoryItem item = ListItems()[0].GetComponent<HistoryItem>();
            // The item shows the film's full length, 600 s, as hours, minutes and seconds.
            Assert.Equal("00:10:00", item.TotalPlayTime.text);
            // Progress 150 / 600 = 0.25 of the 200-wide bar is 50.
            Assert.Equal(50f, item.ProcessImage.sizeDelta.x);

            // Hover shows the play button and focus background; exit hides them, and entering
            // again makes the button clickable.
            Enter(item.gameObject);
            Assert.True(item.PlayBtn.gameObject.activeSelf);
            Assert.True(item.SelectedBg.activeSelf);
            ExecuteEvents.Execute(item.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
            Assert.False(item.PlayBtn.gameObject.activeSelf);
            Enter(item.gameObject);
            // Cleared so the wait below only passes once the play click has loaded f002's details.
            MovieMgr.Instance.CurrentUserData.CurrentVideoDetail = null;
            Click(item.PlayBtn.gameObject);
            Assert.True(PlayerLoop.RunUntil(() => MovieMgr.Instance.CurrentUserData.CurrentVideoDetail != null
                && MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Id == "f002", 5f));
            PlaySetting ps = MovieMgr.Instance.CurrentPlaySetting;
            Assert.True(ps.HistoryFlag);
            // Playback resumes from the history: the flag is set and the start is at 0.25, the
            // saved share of the film.
            Assert.Equal(0.25f, ps.CurrentProgress);
            Assert.Equal("http://vod.media-cdn.example/vod/above_the_clouds.mp4", MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.Url);
            Assert.Same(ContextDefine.scene_movie, ps.Context);
            Assert.Empty(TestStart.Exceptions);
        }
        finally { Leave(); }
    }
}
