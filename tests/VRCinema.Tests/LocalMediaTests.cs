/*
 * Drives the headset-video screens through PlayerLoop. Files written into a Movies folder under
 * PersistentPath stand for the videos found on the headset. Each test builds a screen's objects in
 * code, activates them, and then waits until the asynchronous listing, cover and play steps have
 * landed. The constructor points LocalMediaTool.MediaFolder at that folder and Dispose sets it
 * back to null. LocalPage, ConfirmWindow and Scene build the Local page, the confirm window and
 * the VRPlayer scene; ConfirmWindow and Scene are internal so other test classes can reuse them.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestStart;

/// The headset's own videos: importing and removing them, the Cache/Local tabs, covers and playing a file.
public class LocalMediaTests : EngineTest
{
    /// <summary>
    /// Movies folder under PersistentPath that the code under test reads as the headset's video
    /// folder for the life of one test.
    /// </summary>
    readonly string m_Folder;

    public LocalMediaTests()
    {
        m_Folder = Path.Combine(PersistentPath, "Movies");
        Directory.CreateDirectory(m_Folder);
        // MediaFolder is static, so it stays set until Dispose puts it back to null.
        LocalMediaTool.MediaFolder = m_Folder;
    }

    public override void Dispose()
    {
        LocalMediaTool.MediaFolder = null;
        // Drops what is registered under the hash code of the string "LoadThumbNail" before the
        // base cleanup runs, so it does not carry over into the next test.
        NotificationCenter.GetInstance().RemoveObsever("LoadThumbNail".GetHashCode(), null);
        base.Dispose();
    }

    /// <summary>
    /// Writes each name as a file of 2088960 zero bytes, which is 1.992 MiB; the first test expects
    /// such a file's size label to read 1.9M, not 2.0M.
    /// </summary>
    void Videos(params string[] names)
    {
        foreach (string name in names) File.WriteAllBytes(Path.Combine(m_Folder, name), new byte[2088960]);
    }

    /// The page "Local" of Prefab_new/Local_manager/LocalManager: its state panels, buttons and the 9-a-page list of LocalMediaItem tiles.
    static LocalMediaPage LocalPage(Transform parent)
    {
        GameObject go = new GameObject("LocalMediaPage", typeof(RectTransform));
        go.transform.SetParent(parent, false);
        // The object is inactive while its fields are filled, so LocalMediaPage does not start
        // before every reference below is assigned; each test starts it with SetActive(true).
        go.SetActive(false);
        LocalMediaPage page = go.AddComponent<LocalMediaPage>();
        page.NoVideInput = TestStart.Child(go.transform, "NoVideo").gameObject;
        page.NoVideoImportBtn = Btn(page.NoVideInput.transform, "Import");
        page.VideoInfo = TestStart.Child(go.transform, "VideoInfo").gameObject;
        page.NormalStatus = TestStart.Child(page.VideoInfo.transform, "Normal").gameObject;
        page.NormalInputBtn = Btn(page.NormalStatus.transform, "Import");
        page.NormalEditorBtn = Btn(page.NormalStatus.transform, "Edit");
        page.ImportStatus = TestStart.Child(page.VideoInfo.transform, "Importing").gameObject;
        page.InputVideo = Btn(page.ImportStatus.transform, "Import");
        page.InputCancel = Btn(page.ImportStatus.transform, "Cancel");
        page.ImporAll = Btn(page.ImportStatus.transform, "All");
        page.ImportSelectInfo = Part<Text>(page.ImporAll.transform, "Text");
        page.EditorStatus = TestStart.Child(page.VideoInfo.transform, "Editor").gameObject;
        page.EditorDeleteBtn = Btn(page.EditorStatus.transform, "Delete");
        page.EditorCancelBtn = Btn(page.EditorStatus.transform, "Cancel");
        page.EditorAll = Btn(page.EditorStatus.transform, "All");
        page.EditorSelectInfo = Part<Text>(page.EditorAll.transform, "Text");
        page.Title = Part<Text>(go.transform, "Title");
        page.List = Part<SelectList>(page.VideoInfo.transform, "List");
        // Nine tiles a page; with three or fewer files, every video in these tests fits on one
        // page.
        page.List.PageItemCount = 9;
        page.List.Renderer = Part<ListDataRendererPelsavo>(page.List.transform, "Grid");
        // Multiple selection lets the import and edit states tick several tiles at once. A click
        // toggles a tile's tick, as the SelectedIndexs check in the second test shows.
        page.List.Renderer.selectedType = SelectedType.Multiple;
        // The tile template is built once through PlayerLoop.BuildAsset and used as the renderer's
        // item template for each listed video.
        page.List.Renderer.itemClass = PlayerLoop.BuildAsset(() =>
        {
            GameObject item = new GameObject("LocalMediaItem", typeof(RectTransform));
            LocalMediaItem tile = item.AddComponent<LocalMediaItem>();
            item.AddComponent<UTriggerClick>();
            item.AddComponent<UTriggerEnter>();
            item.AddComponent<UTriggerExit>();
            tile.Bg = Part<RawImage>(item.transform, "Cover");
            tile.DefaultImgage = TestStart.Child(item.transform, "DefaultCover").gameObject;
            tile.Name = Part<MaskScrollText>(item.transform, "Name");
            // A Text child under Name carries the title; Shown reads it back through RealText.
            Part<Text>(tile.Name.transform, "Text");
            tile.SizeText = Part<Text>(item.transform, "Size");
            tile.SelectStatu = Part<RectTransform>(item.transform, "Selecting");
            tile.SelectItem = TestStart.Child(tile.SelectStatu, "Tick").gameObject;
            tile.NomalStatu = Part<RectTransform>(item.transform, "Normal");
            tile.PlayBtn = Btn(tile.NomalStatu, "Play");
            // Play starts hidden; the tests reveal it by sending a pointer-enter event to the
            // tile.
            tile.PlayBtn.gameObject.SetActive(false);
            return item;
        });
        return page;
    }

    /// Normal/View_new/PayMediaWarningView: the window that asks to confirm.
    internal static void ConfirmWindow()
    {
        PlayerLoop.Prefabs["Normal/View_new/PayMediaWarningView"] = () =>
        {
            var go = new GameObject("PayMediaWarningView", typeof(RectTransform));
            go.SetActive(false);
            PayMeidaWarningView v = go.AddComponent<PayMeidaWarningView>();
            v.rootGo = Part<RectTransform>(go.transform, "Root").gameObject;
            v.rootGo.AddComponent<CanvasGroup>();
            v.mMaskAnimation = Part<MeshRenderer>(go.transform, "Mask");
            v.mMaskAnimation.sharedMaterial = new Material(Shader.Find("Unlit/Color"));
            // Each name must match a public field of PayMeidaWarningView, because GetField returns
            // null for an unknown name and SetValue then throws. Every window also gets a Panel
            // image child.
            foreach (string name in new[] { "PayMentTipWindow", "PayMentSuccessWindow", "TakeOffPhoneTip", "ThreeBuyTip", "CommonTipWindow", "ConfirmAndCancleWindow", "ThreeTipDisappearWindow" })
            {
                Transform window = Part<RectTransform>(go.transform, name);
                Part<Image>(window, "Panel");
                typeof(PayMeidaWarningView).GetField(name).SetValue(v, window.gameObject);
            }
            return go;
        };
    }

    /// <summary>
    /// Titles of the tiles the renderer currently holds, in list order, read from each tile's
    /// MaskScrollText.RealText.
    /// </summary>
    static string[] Shown(LocalMediaPage page)
    {
        return page.List.Renderer.ItemList.Select(i => i.GetComponent<LocalMediaItem>().Name.RealText).ToArray();
    }

    [Fact]
    public void VideosFoundOnTheHeadsetAreImportedThenRemovedFromTheLibrary()
    {
        Videos("beach.mp4", "city.mp4", "forest.mp4");
        // Grows beach.mp4 to 1L << 30 bytes. The first two size labels are then 1024M for its
        // 1073741824 bytes and 1.9M for city's 2088960 bytes.
        using (FileStream big = File.OpenWrite(Path.Combine(m_Folder, "beach.mp4"))) big.SetLength(1L << 30);
        TestStart.Splash();
        ConfirmWindow();
        LocalMediaPage page = LocalPage(null);
        page.gameObject.SetActive(true);
        // Nothing has been imported yet, so once the page settles the video list is hidden and the
        // empty state with its import button is shown.
        Assert.True(PlayerLoop.RunUntil(() => !page.VideoInfo.activeSelf));
        Assert.True(page.NoVideInput.activeSelf);

        // The import button switches to the import state and lists the folder's files, titled
        // without the .mp4 extension.
        Click(page.NoVideoImportBtn);
        Assert.True(page.ImportStatus.activeSelf);
        Assert.Equal("视频导入", page.Title.text);
        Assert.Equal(new[] { "beach", "city", "forest" }, Shown(page));
        LocalMediaItem[] found = page.List.Renderer.ItemList.Select(i => i.GetComponent<LocalMediaItem>()).ToArray();
        // Covers arrive asynchronously; each tile swaps its default cover for a texture once its
        // own is ready.
        Assert.True(PlayerLoop.RunUntil(() => found.All(t => t.Bg.texture != null && !t.DefaultImgage.activeSelf)));
        Assert.Equal(new[] { "1024M", "1.9M" }, page.List.Renderer.ItemList.Take(2).Select(i => i.GetComponent<LocalMediaItem>().SizeText.text));
        // With nothing ticked, the import button stays disabled.
        Assert.False(page.InputVideo.interactable);
        // Ticking beach and forest makes the select-all label count 2 of 3 files.
        Click(page.List.Renderer.ItemList[0].transform);
        Click(page.List.Renderer.ItemList[2].transform);
        Assert.Equal("全选 (2/3)", page.ImportSelectInfo.text);
        Assert.True(page.List.Renderer.ItemList[2].GetComponent<LocalMediaItem>().SelectItem.activeSelf);

        // Importing adds only the ticked files to the library and returns to the normal state, so
        // city is left out.
        Click(page.InputVideo);
        Assert.True(PlayerLoop.RunUntil(() => page.NormalStatus.activeSelf && Shown(page).Length == 2));
        Assert.Equal(new[] { "beach", "forest" }, Shown(page));
        Assert.False(page.ImportStatus.activeSelf);

        // In edit mode, beach is ticked alone (1 of 2), and delete asks through the confirm window
        // before removing anything.
        Click(page.NormalEditorBtn);
        Assert.True(page.EditorStatus.activeSelf);
        Click(page.List.Renderer.ItemList[0].transform);
        Assert.Equal("全选 (1/2)", page.EditorSelectInfo.text);
        Click(page.EditorDeleteBtn);
        PayMeidaWarningView window = Object.FindObjectOfType<PayMeidaWarningView>();
        Assert.True(window.ConfirmAndCancleWindow.activeSelf);
        // Confirming through the manager's callback removes beach from the library only; the file
        // itself stays on disk, as the check below shows.
        Assert.True(Singleton<PayMediaWarningManager>.Instance.ConfirmBtnCallback());
        Assert.True(PlayerLoop.RunUntil(() => page.NormalStatus.activeSelf && Shown(page).Length == 1));
        Assert.Equal(new[] { "forest" }, Shown(page));
        Assert.True(File.Exists(Path.Combine(m_Folder, "beach.mp4")));

        // Registers a new_theater scene of one empty object for the play step to load.
        PlayerLoop.Scenes["new_theater"] = scene => new GameObject("new_theater");
        GameObject tile = page.List.Renderer.ItemList[0];
        // A pointer entering the tile reveals its play button.
        ExecuteEvents.Execute(tile, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        LocalMediaItem forest = tile.GetComponent<LocalMediaItem>();
        Assert.True(forest.PlayBtn.gameObject.activeSelf);
        Click(forest.PlayBtn);
        PlaySetting ps = MovieMgr.Instance.CurrentPlaySetting;
        Assert.Equal("file://" + Path.Combine(m_Folder, "forest.mp4"), ps.URLList["ST"]);
        Assert.Equal(new object[] { SourceMode.SM_OFFLINE, FormatMode.FM_2D, SpaceMode.SM_DEFAULT }, new object[] { ps.CurrentSourceMode, ps.CurrentFormatMode, ps.CurrentSpaceMode });
        Assert.Same(RallaLia.UI.ContextDefine.scene_movie, ps.Context);
        Assert.Equal(ShopWindowType.LocalMedia, MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.ContainerStype);
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n", TestStart.Exceptions));
    }

    [Fact]
    public void AClickAfterATileIsDeletedReportsTheClickedVideo()
    {
        Videos("beach.mp4", "city.mp4", "forest.mp4");
        TestStart.Splash();
        LocalMediaPage page = LocalPage(null);
        page.gameObject.SetActive(true);
        Assert.True(PlayerLoop.RunUntil(() => !page.VideoInfo.activeSelf));
        Click(page.NoVideoImportBtn);
        ListDataRendererPelsavo grid = page.List.Renderer;
        // Ticks forest at index 2, then removes beach at index 0, so city and forest move to
        // indexes 0 and 1.
        Click(grid.ItemList[2].transform);
        grid.DeleteItem(0);
        WData reported = null;
        // The handler is attached only now, so it records just the clicks below.
        grid.UIEvent += (type, e) => reported = e.selectedData;
        // A click reports the data of the tile as it stands after the shift, not of the tile that
        // used to hold that index.
        Click(grid.ItemList[0].transform);
        Assert.Equal("city", ((LocalMediaWData)reported).Title);
        Click(grid.ItemList[1].transform);
        Assert.Equal("forest", ((LocalMediaWData)reported).Title);
        // Trace: forest's tick moved with it to index 1, the click on city ticked index 0, and the
        // click on forest unticked index 1, leaving only 0.
        Assert.Equal(new[] { 0 }, grid.SelectedIndexs);
    }

    /// The "VRPlayer" scene with a plain home page, as the player holds it.
    internal static RallaLia.UI.ContextManager Scene()
    {
        // Registers a MainView made of a bare UIView for the home page to load.
        PlayerLoop.Prefabs["UI/HomeView/MainView"] = () => { var go = new GameObject("MainView"); go.AddComponent<RallaLia.UI.UIView>(); return go; };
        PlayerLoop.Scenes["VRPlayer"] = scene =>
        {
            RallaLia.UI.UINormalScene s = new GameObject("VRPlayer").AddComponent<RallaLia.UI.UINormalScene>();
            // UINormalScene takes its view and dialog parents from these two children.
            s.rootView = TestStart.Child(s.transform, "Views");
            s.rootDialog = TestStart.Child(s.transform, "Dialogs");
        };
        RallaLia.UI.ContextManager cm = RallaLia.UI.ContextManager.Instance;
        cm.Show(RallaLia.UI.ContextDefine.scene_VRPlayer);
        // Showing the scene context goes on to page_Home; the wait allows up to 5 seconds before
        // the assert fails.
        Assert.True(PlayerLoop.RunUntil(() => cm.ActiveContext == RallaLia.UI.ContextDefine.page_Home, 5f));
        return cm;
    }

    [Fact]
    public void TheLocalManagerOpensOnTheTabLastChosen()
    {
        Videos("beach.mp4");
        TestStart.Splash();
        // The LocalManager factory gives the manager two tab toggles, each with a Text label. The
        // cache page is an inactive placeholder, and the Local page is a real one built by
        // LocalPage.
        PlayerLoop.Prefabs["Prefab_new/Local_manager/LocalManager"] = () =>
        {
            GameObject go = new GameObject("LocalManager", typeof(RectTransform));
            LocalMediaManager m = go.AddComponent<LocalMediaManager>();
            m.Cache = Part<Toggle>(go.transform, "CacheTab");
            m.CacheText = Part<Text>(m.Cache.transform, "Text");
            m.Local = Part<Toggle>(go.transform, "LocalTab");
            m.LocalText = Part<Text>(m.Local.transform, "Text");
            m.CacheMediaPage = TestStart.Child(go.transform, "CacheMediaPage").gameObject;
            m.CacheMediaPage.SetActive(false);
            m.LocalMediaPage = LocalPage(go.transform).gameObject;
            return go;
        };
        bool highlighted = false;
        // Records the last value posted on ACTIVE_LOCALMEDIA_TOOGLE: true while the manager is
        // open, false after it is popped.
        System.Action<object> highlight = on => highlighted = (bool)on;
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, highlight);
        try
        {
            RallaLia.UI.ContextManager cm = Scene();
            cm.Show(RallaLia.UI.ContextDefine.page_LocalManager);
            // Two frames let the view load and start before the checks.
            PlayerLoop.RunFrames(2);
            LocalMediaManager view = (LocalMediaManager)cm.GetViewByContext(RallaLia.UI.ContextDefine.page_LocalManager);
            Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n", TestStart.Exceptions));
            Assert.Same(RallaLia.UI.ContextDefine.page_LocalManager, cm.ActiveContext);
            // With LocalDataCache's cacheButtonSelect still true, the manager opens on the Cache
            // tab, whose label is at size 20.
            Assert.True(highlighted);
            Assert.True(view.CacheMediaPage.activeSelf);
            Assert.False(view.LocalMediaPage.activeSelf);
            Assert.True(view.Cache.isOn);
            Assert.Equal(20, view.CacheText.fontSize);

            // Choosing Local swaps the pages, sets the chosen label to size 20 and the other to
            // 18, and stores the choice as cacheButtonSelect false.
            Click(view.Local);
            Assert.False(view.CacheMediaPage.activeSelf);
            Assert.True(view.LocalMediaPage.activeSelf);
            Assert.False(view.Cache.isOn);
            Assert.Equal(new[] { 20, 18 }, new[] { view.LocalText.fontSize, view.CacheText.fontSize });
            Assert.False(LocalDataCache.GetInstance.cacheButtonSelect);
            LocalMediaPage page = view.LocalMediaPage.GetComponent<LocalMediaPage>();
            // Nothing has been imported, so the Local page ends in its empty state.
            Assert.True(PlayerLoop.RunUntil(() => page.NoVideInput.activeSelf && !page.VideoInfo.activeSelf));

            // After the pop and a fresh Show, the view is looked up again. It opens on Local
            // because the choice lives in LocalDataCache, outside the view.
            Assert.True(cm.PopView());
            PlayerLoop.RunFrames(2);
            Assert.False(highlighted);
            cm.Show(RallaLia.UI.ContextDefine.page_LocalManager);
            PlayerLoop.RunFrames(2);
            view = (LocalMediaManager)cm.GetViewByContext(RallaLia.UI.ContextDefine.page_LocalManager);
            Assert.True(view.Local.isOn);
            Assert.True(view.LocalMediaPage.activeSelf);
            Assert.False(view.CacheMediaPage.activeSelf);
            Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n", TestStart.Exceptions));
        }
        finally
        {
            // The observer is removed and cacheButtonSelect is set back to true even when an
            // assert fails, because both live beyond this test.
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, highlight);
            LocalDataCache.GetInstance.cacheButtonSelect = true;
        }
    }

    static GridLayoutGroup Grid(Transform parent, string name)
    {
        // A grid layout with a UIDoubleRollController, placed under parent; LocalMediaPageManager
        // is given two of them.
        GameObject grid = new GameObject(name, typeof(RectTransform));
        grid.transform.SetParent(parent, false);
        grid.AddComponent<UIDoubleRollController>();
        return grid.AddComponent<GridLayoutGroup>();
    }

    [Fact]
    public void TilesGetTheCoversTheHeadsetMakesAndPlayTheirFileInTheLayoutTheTitleNames()
    {
        // Two of the titles carry layout tags (alps_3DUD_F and lake_3DLR); street carries none.
        Videos("alps_3DUD_F.mp4", "lake_3DLR.mp4", "street.mp4");
        TestStart.Splash();
        Scene();
        PlayerLoop.Scenes["new_theater"] = scene => new GameObject("new_theater");
        GameObject view = new GameObject("LocalMedia", typeof(RectTransform));
        view.SetActive(false);
        LocalMediaPageManager page = view.AddComponent<LocalMediaPageManager>();
        page.ItemViewContent_1 = Grid(view.transform, "Grid1");
        page.ItemViewContent_2 = Grid(view.transform, "Grid2");
        page.NullItemTips = TestStart.Child(view.transform, "NullTips").gameObject;
        // LocalMediaPageManager builds its tiles from this template when the view is activated.
        page.localMediaItem_Prefab = PlayerLoop.BuildAsset(() =>
        {
            GameObject item = new GameObject("LocalMediaItem", typeof(RectTransform));
            LocalMediaItemManager tile = item.AddComponent<LocalMediaItemManager>();
            tile.MediaAppImge = Part<RawImage>(item.transform, "Icon");
            tile.default_texture = TestStart.Child(item.transform, "DefaultIcon").gameObject;
            tile.MediaAppName = Part<MaskScrollText>(item.transform, "Name");
            Part<Text>(tile.MediaAppName.transform, "Text");
            tile.playBtn = Btn(item.transform, "Play").gameObject;
            tile.playBtn.SetActive(false);
            return item;
        });
        view.SetActive(true);
        // Items holds the tiles of the first page, and three files fill the first three of them.
        LocalMediaItemManager[] tiles = page.Items.Take(3).Select(i => i.GetComponent<LocalMediaItemManager>()).ToArray();
        // Each play button is given OnItemClicked as its click handler here.
        foreach (LocalMediaItemManager t in tiles) t.playBtn.GetComponent<Button>().onClick.AddListener(t.OnItemClicked);

        // Covers are made from the files themselves; each tile shows its cover once it is made and
        // hides its default icon.
        Assert.True(PlayerLoop.RunUntil(() => tiles.All(t => t.gameObject.activeSelf && t.MediaAppImge.texture != null)));
        Assert.All(tiles, t => Assert.False(t.default_texture.activeSelf));
        // Cover textures are 160 wide, and the test expects a cover saved as LocalMedia3.png under
        // CoverFolder in PersistentPath.
        Assert.Equal(160, tiles[0].MediaAppImge.texture.width);
        Assert.True(File.Exists(Path.Combine(PersistentPath, "CoverFolder", "LocalMedia3.png")));

        ExecuteEvents.Execute(tiles[0].gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Assert.True(tiles[0].playBtn.activeSelf);
        PlaySetting ps = MovieMgr.Instance.CurrentPlaySetting;
        Click(tiles[0].playBtn.transform);
        Assert.Equal("file://" + Path.Combine(m_Folder, "alps_3DUD_F.mp4"), ps.URLList["ST"]);
        Assert.Equal(new object[] { SourceMode.SM_OFFLINE, FormatMode.FM_3DUD, SpaceMode.SM_Pano }, new object[] { ps.CurrentSourceMode, ps.CurrentFormatMode, ps.CurrentSpaceMode });
        Assert.Equal(ShopWindowType.LocalMedia, MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.ContainerStype);
        ExecuteEvents.Execute(tiles[1].gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Click(tiles[1].playBtn.transform);
        // The _3DLR title gives FM_3DLR with default space.
        Assert.Equal("file://" + Path.Combine(m_Folder, "lake_3DLR.mp4"), ps.URLList["ST"]);
        Assert.Equal(new object[] { FormatMode.FM_3DLR, SpaceMode.SM_DEFAULT }, new object[] { ps.CurrentFormatMode, ps.CurrentSpaceMode });
        // Playing also hands the tile's item to page_MovieSceneSelection as the LocalBrief bundle
        // and moves to new_theater; the bundles are cleared afterwards so they do not leak into
        // other tests.
        Assert.Same(tiles[1].item, RallaLia.UI.ContextDefine.page_MovieSceneSelection.GetBundle("LocalBrief"));
        Assert.True(PlayerLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "new_theater", 5f));
        RallaLia.UI.ContextDefine.page_MovieSceneSelection.ClearBundles();
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n", TestStart.Exceptions));
    }
}
