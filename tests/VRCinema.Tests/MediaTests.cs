/*
 * Covers downloads and the two library screens. Downloads run against TestStart.Server, keeping
 * partial data in temporarypath and finished files in store under PersistentPath. The download
 * list is kept as JSON in the downLoadList PlayerPrefs entry, where the tests read a paused record
 * as "statu":1 and a finished one as "statu":3. CachePage builds the cache screen, which fills
 * from that list; LibraryPage builds the local library from a Movies folder. Both screens page
 * nine tiles at a time, start on SetActive(true) and are awaited through PlayerLoop.
 */
using System;
using System.IO;
using System.Linq;
using Stubs.Server;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static TestStart;

public class MediaTests : EngineTest
{
    [Fact]
    public void DownloadPausedHalfWayResumesWithARangeToTheSameBytes()
    {
        StubServer server = TestStart.Server;
        DownloadData data = DownLoadManager.Instance.DownLoad("http://vod.media-cdn.example/vod/film-7.mp4", "film-7.mp4", "", "2D", "360_2D", "film-7");
        // Waits until bytes have arrived, so the pause lands partway through the file.
        Assert.True(PlayerLoop.RunUntil(() => data.CurrentDown > 0 && data.DType == DownloadStatu.Loading));

        data.Pause();
        // Pausing saves the record straight away as statu 1.
        Assert.Contains("\"statu\":1", PlayerPrefs.GetString("downLoadList"));
        // Half a second passes before the partial file is measured, so its length is taken well
        // after the pause.
        PlayerLoop.RunFor(0.5f);
        long half = new FileInfo(Path.Combine(PersistentPath, "temporarypath", "film-7.mp4")).Length;
        // Strictly between 1 and TotalSize - 1: some bytes are kept, but not the whole file.
        Assert.InRange(half, 1, data.TotalSize - 1);

        // Resuming must finish with a stored file equal to the server's bytes for film-7.mp4.
        data.Start();
        string stored = Path.Combine(PersistentPath, "store", "film-7.mp4");
        Assert.True(PlayerLoop.RunUntil(() => data.DType == DownloadStatu.Complete && File.Exists(stored)));
        Assert.Equal(MediaService.Video("film-7.mp4"), File.ReadAllBytes(stored));
        // The Range header starts at exactly the partial file's length, as in bytes=<half>-, so no
        // byte is fetched twice or skipped.
        Assert.Contains(server.Received, q => q.Path == "/vod/film-7.mp4" && q.Headers.ContainsKey("Range") && q.Headers["Range"] == "bytes=" + half + "-");
        Assert.Contains("\"statu\":3", PlayerPrefs.GetString("downLoadList"));
    }

    [Fact]
    public void LocalLibraryPagesTheHeadsetFolderNineAPage()
    {
        try
        {
            // Eleven clips: clip01 to clip09 fill the first page, and clip10 and clip11 the
            // second.
            LocalMediaPageManager page = LibraryPage(11);
            page.gameObject.SetActive(true);

            Assert.True(PlayerLoop.RunUntil(() => page.Items[0].activeSelf));
            Assert.Equal(Enumerable.Range(1, 9).Select(i => "clip0" + i), page.Items.Select(Title));
            Assert.False(page.NullItemTips.activeSelf);

            // Jumping to page 2 fills Items2, and only the two tiles that hold clips stay active.
            page.SetPageData(2);
            Assert.True(PlayerLoop.RunUntil(() => page.Items2[0].activeSelf));
            Assert.Equal(new[] { "clip10", "clip11" }, page.Items2.Where(t => t.activeSelf).Select(Title));
        }
        finally
        {
            // MediaFolder is static, so it is reset even if an assert fails.
            LocalMediaTool.MediaFolder = null;
        }
    }

    [Fact]
    public void LocalLibraryShownAgainFillsTheGridThatRollsInWhenThePageJumps()
    {
        try
        {
            LocalMediaPageManager page = LibraryPage(20);
            GameObject view = page.gameObject;
            view.SetActive(true);
            Assert.True(PlayerLoop.RunUntil(() => page.Items[0].activeSelf));
            // The view is hidden and shown again before the jump; the jump must still fill Items2.
            view.SetActive(false);
            view.SetActive(true);

            // Page 3 at nine a page starts at clip (3 - 1) * 9 + 1 = 19, so 20 clips leave clip19
            // and clip20.
            page.SetPageData(3);
            Assert.True(PlayerLoop.RunUntil(() => page.Items2[0].activeSelf));
            Assert.Equal(new[] { "clip19", "clip20" }, page.Items2.Where(t => t.activeSelf).Select(Title));
        }
        finally
        {
            LocalMediaTool.MediaFolder = null;
        }
    }

    /// The local library page, built inactive, over a headset folder of the given number of clips (clip01.mp4, ...).
    LocalMediaPageManager LibraryPage(int clips)
    {
        string folder = Path.Combine(PersistentPath, "Movies");
        Directory.CreateDirectory(folder);
        // Names get two digits from ToString("00"), so up to 99 clips sort the same by name and by
        // number; clip i is i * 100 bytes long.
        for (int i = 1; i <= clips; i++) File.WriteAllBytes(Path.Combine(folder, "clip" + i.ToString("00") + ".mp4"), new byte[i * 100]);
        LocalMediaTool.MediaFolder = folder;
        TestStart.Splash();
        GameObject view = new GameObject("LocalMedia", typeof(RectTransform));
        view.SetActive(false);
        LocalMediaPageManager page = view.AddComponent<LocalMediaPageManager>();
        page.ItemViewContent_1 = Grid(view.transform, "Grid1");
        page.ItemViewContent_2 = Grid(view.transform, "Grid2");
        page.NullItemTips = TestStart.Child(view.transform, "NullTips").gameObject;
        // Tile template with an icon, a default icon and a name whose Text child holds the title
        // that Title reads.
        page.localMediaItem_Prefab = PlayerLoop.BuildAsset(() =>
        {
            GameObject item = new GameObject("LocalMediaItem");
            LocalMediaItemManager tile = item.AddComponent<LocalMediaItemManager>();
            tile.MediaAppImge = TestStart.Child(item.transform, "Icon").gameObject.AddComponent<RawImage>();
            tile.default_texture = TestStart.Child(item.transform, "DefaultIcon").gameObject;
            tile.MediaAppName = TestStart.Child(item.transform, "Name").gameObject.AddComponent<MaskScrollText>();
            TestStart.Child(tile.MediaAppName.transform, "Text").gameObject.AddComponent<Text>();
            return item;
        });
        return page;
    }

    static string Title(GameObject tile)
    {
        return tile.GetComponent<LocalMediaItemManager>().MediaAppName.RealText;
    }

    static GridLayoutGroup Grid(Transform parent, string name)
    {
        GameObject grid = new GameObject(name, typeof(RectTransform));
        grid.transform.SetParent(parent, false);
        grid.AddComponent<UIDoubleRollController>();
        return grid.AddComponent<GridLayoutGroup>();
    }

    /// The cache page of Prefab_new/Local_manager/LocalManager, its buttons wired as the prefab wires them; tiles are CacheMediaItem.
    static CacheMediaPageManager CachePage()
    {
        GameObject go = new GameObject("CacheMediaPage", typeof(RectTransform));
        go.SetActive(false);
        // The screen gets its own Canvas and is kept inactive until each test shows it.
        go.AddComponent<Canvas>();
        CacheMediaPageManager page = go.AddComponent<CacheMediaPageManager>();
        page.EditBtn = Btn(go.transform, "Edit");
        page.EditBtn.onClick.AddListener(page.OnEditBtnFun);
        page.EditObj = TestStart.Child(go.transform, "Editing").gameObject;
        page.EditObj.SetActive(false);
        page.SelectAllBtn = Btn(page.EditObj.transform, "All");
        page.SelectAllBtn.onClick.AddListener(page.OnSelectAllBtnFun);
        page.SelectText = Part<Text>(page.SelectAllBtn.transform, "Text");
        page.DeletBtn = Btn(page.EditObj.transform, "Delete");
        page.DeletBtn.onClick.AddListener(page.OnDeleteBtnFun);
        page.CancleBtn = Btn(page.EditObj.transform, "Cancel");
        page.CancleBtn.onClick.AddListener(page.OnCanclebtnFun);
        page.LeftStorage_text = Part<Text>(go.transform, "Storage");
        page.slider = Part<Slider>(go.transform, "StorageBar");
        page.NullTipObj = TestStart.Child(go.transform, "NullTips").gameObject;
        page.CacheContent = Part<GridLayoutGroup>(go.transform, "Grid");
        page.CacheItemPrefab = PlayerLoop.BuildAsset(() =>
        {
            GameObject item = new GameObject("CacheMediaItem", typeof(RectTransform));
            CacheMediaItemManager tile = item.AddComponent<CacheMediaItemManager>();
            Part<RectTransform>(item.transform, "Cover").gameObject.AddComponent<RawImage>();
            // Cover holds both a RawImage and the WebImage that is assigned as ItemTexture.
            tile.ItemTexture = item.transform.Find("Cover").gameObject.AddComponent<WebImage>();
            tile.MediaName = Part<MaskScrollText>(item.transform, "Name");
            Part<Text>(tile.MediaName.transform, "Text");
            tile.MediaSize = Part<Text>(item.transform, "Size");
            tile.ItemPrefab = Btn(item.transform, "Item");
            tile.maskImage = TestStart.Child(item.transform, "Mask").gameObject;
            tile.status_img = Part<Image>(item.transform, "Status");
            // The waiting and stop sprites are separate objects, so a test can tell by reference
            // which one status_img shows.
            tile.waitingSprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
            tile.stopSprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
            tile.OtherBtnObj = TestStart.Child(item.transform, "Buttons").gameObject;
            // Pause, Continue, Retry and Play sit under Buttons; Pause and Continue each have a
            // Progress fill image.
            tile.downloadBtn = Btn(tile.OtherBtnObj.transform, "Pause");
            tile.loadbtnPer_img = Part<Image>(tile.downloadBtn.transform, "Progress");
            tile.continueBtn = Btn(tile.OtherBtnObj.transform, "Continue");
            tile.contibtnPer_img = Part<Image>(tile.continueBtn.transform, "Progress");
            tile.ErrorBtn = Btn(tile.OtherBtnObj.transform, "Retry");
            tile.playBtn = Btn(tile.OtherBtnObj.transform, "Play");
            tile.Select_btn = Btn(item.transform, "Select");
            tile.selectImg = TestStart.Child(tile.Select_btn.transform, "Tick").gameObject;
            tile.selectbtnPer_img = Part<Image>(tile.Select_btn.transform, "Ticked");
            tile.Select_whiteImg = TestStart.Child(item.transform, "White").gameObject;
            tile.Select_maskImg = TestStart.Child(item.transform, "Shade").gameObject;
            return item;
        });
        return page;
    }

    /// The prefab's persistent calls of a tile's buttons.
    static CacheMediaItemManager[] Tiles(CacheMediaPageManager page)
    {
        // Passing true includes inactive tiles, so tiles hidden on a short page get their
        // listeners too.
        CacheMediaItemManager[] tiles = page.CacheContent.GetComponentsInChildren<CacheMediaItemManager>(true);
        foreach (CacheMediaItemManager t in tiles)
        {
            t.Select_btn.onClick.AddListener(t.OnSelectBtnFun);
            t.playBtn.onClick.AddListener(t.OnItemClick);
            t.ErrorBtn.onClick.AddListener(t.OnDownloadError);
        }
        return tiles;
    }

    /// Normal/View_new/ToastViewManage: the two-button dialog.
    static void Dialog()
    {
        PlayerLoop.Prefabs["Normal/View_new/ToastViewManage"] = () =>
        {
            GameObject go = new GameObject("ToastViewManage", typeof(RectTransform));
            ToastViewManager t = go.AddComponent<ToastViewManager>();
            t.mMaskAnimation = Part<MeshRenderer>(go.transform, "Mask");
            t.mMaskAnimation.sharedMaterial = new Material(Shader.Find("Unlit/Color"));
            t.TwoButtonItem = TestStart.Child(go.transform, "TwoButtons").gameObject;
            t.TwobtnTitle = Part<Text>(t.TwoButtonItem.transform, "Title");
            t.TwoBtnContext = Part<Text>(t.TwoButtonItem.transform, "Text");
            t.TwoSurebtnText = Part<Text>(t.TwoButtonItem.transform, "Sure");
            t.TwocanclBtnText = Part<Text>(t.TwoButtonItem.transform, "Cancel");
            t.AutoDisappearItem = TestStart.Child(go.transform, "Auto").gameObject;
            t.AutoBtnContext = Part<Text>(t.AutoDisappearItem.transform, "Text");
            // Both parts start hidden. The tests read the two-button text after a delete and the
            // auto-disappearing text after a failed retry.
            foreach (GameObject part in new[] { t.TwoButtonItem, t.AutoDisappearItem }) part.SetActive(false);
            return go;
        };
    }

    static string Downloaded(string name, int statu)
    {
        // One downLoadList record as JSON: totalSize and loadedSize are 3145728 bytes, or 3 MiB;
        // code is the file name without its extension, and statu is taken from the caller.
        return "{\"downUrl\":\"http://vod.media-cdn.example/vod/" + name + "\",\"picUrl\":\"\",\"name\":\"" + name + "\",\"totalSize\":3145728,\"videoType\":\"2D\"," +
            "\"renderType\":\"360_2D\",\"code\":\"" + Path.GetFileNameWithoutExtension(name) + "\",\"statu\":" + statu + ",\"loadedSize\":3145728}";
    }

    [Fact]
    public void CacheScreenPagesTheDownloadsNineAPageAndDeletesTheSelectedWithTheirFiles()
    {
        string store = Path.Combine(PersistentPath, "store");
        Directory.CreateDirectory(store);
        string[] names = Enumerable.Range(1, 11).Select(i => "film-" + i.ToString("00") + ".mp4").ToArray();
        // Eleven 16-byte files in store, each with a statu 3 record.
        foreach (string n in names) File.WriteAllBytes(Path.Combine(store, n), new byte[16]);
        PlayerPrefs.SetString("downLoadList", "[" + string.Join(",", names.Select(n => Downloaded(n, 3))) + "]");
        TestStart.Splash();
        Dialog();
        PageSliderInitData slider = null;
        // Captures the page-slider data the screen posts, to read its page count and open pages.
        Action<object> pages = o => slider = (PageSliderInitData)o;
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.INIT_PAGESLIDER_EVENT, pages);
        try
        {
            CacheMediaPageManager page = CachePage();
            page.gameObject.SetActive(true);
            CacheMediaItemManager[] tiles = Tiles(page);
            Assert.True(PlayerLoop.RunUntil(() => tiles[0].gameObject.activeSelf));
            Assert.Equal(names.Take(9), tiles.Select(t => t.MediaName.RealText));
            // The size label comes from the record's 3145728 bytes, not from the 16-byte file.
            Assert.Equal("3M", tiles[0].MediaSize.text);
            Assert.False(tiles[0].maskImage.activeSelf);
            // The select-all label counts ticks over all 11 films, not just the nine shown.
            Assert.Equal("全选 (0/11)", page.SelectText.text);
            Assert.False(page.DeletBtn.interactable);
            DriveInfo disk = new DriveInfo(Path.GetPathRoot(PersistentPath));
            string shown = page.LeftStorage_text.text;
            Assert.StartsWith("剩余存储空间：", shown);
            // The free-space text starts with a 7-character prefix, and the rest is a number with
            // a G or M suffix. The range spans from the free space in GiB less 0.5 up to the free
            // space in MiB plus 512, so either unit passes.
            Assert.InRange(double.Parse(shown.Substring(7).TrimEnd('G', 'M')), disk.AvailableFreeSpace / 1073741824.0 - 0.5, disk.AvailableFreeSpace / 1048576.0 + 512);
            // The bar shows free space over total size for the drive holding PersistentPath,
            // within 0.01.
            Assert.InRange(page.slider.value, (float)disk.AvailableFreeSpace / disk.TotalSize - 0.01f, (float)disk.AvailableFreeSpace / disk.TotalSize + 0.01f);

            // Eleven films at nine a page make 2 pages; opening page 2 leaves two tiles active,
            // film-10 and film-11.
            Assert.Equal(2, slider.maxPageNum);
            slider.openPageEvent(2);
            Assert.True(PlayerLoop.RunUntil(() => !tiles[2].gameObject.activeSelf), string.Join("\n", TestStart.Exceptions));
            Assert.Equal(new[] { "film-10.mp4", "film-11.mp4" }, tiles.Where(t => t.gameObject.activeSelf).Select(t => t.MediaName.RealText));

            Click(page.EditBtn);
            // Select all in edit mode ticks every film, including the nine on page 1, shows the
            // select buttons, hides each tile's other buttons and changes its own label.
            Click(page.SelectAllBtn);
            Assert.True(PlayerLoop.RunUntil(() => tiles[1].Select_btn.gameObject.activeSelf));
            Assert.True(tiles[1].selectImg.activeSelf);
            Assert.False(tiles[1].OtherBtnObj.activeSelf);
            Assert.Equal("取消全选", page.SelectText.text);
            // Unticking film-11 leaves 10 of 11 selected.
            Click(tiles[1].Select_btn);
            Assert.Equal("全选 (10/11)", page.SelectText.text);
            Click(page.DeletBtn);
            Assert.Equal("确定要删除吗？", ToastViewManager.GetInstence().TwoBtnContext.text);
            // Confirming deletes the ten files and their records; one film is left, making one
            // page, and downLoadList keeps only film-11's record.
            ToastViewManager.GetInstence().ConfirmBtnCallback();
            Assert.True(PlayerLoop.RunUntil(() => !tiles[1].gameObject.activeSelf));
            Assert.Equal(new[] { "film-11.mp4" }, tiles.Where(t => t.gameObject.activeSelf).Select(t => t.MediaName.RealText));
            Assert.Equal(1, slider.maxPageNum);
            Assert.Equal(new[] { "film-11.mp4" }, Directory.GetFiles(store).Select(Path.GetFileName));
            Assert.Equal("[" + Downloaded("film-11.mp4", 3) + "]", PlayerPrefs.GetString("downLoadList"));
            Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n", TestStart.Exceptions));
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.INIT_PAGESLIDER_EVENT, pages);
        }
    }

    // Three downloaded films in the store, the cache screen shown and put in edit mode.
    static CacheMediaPageManager ThreeFilmsInEditMode(string store, out CacheMediaItemManager[] tiles)
    {
        Directory.CreateDirectory(store);
        string[] names = { "film-01.mp4", "film-02.mp4", "film-03.mp4" };
        foreach (string n in names) File.WriteAllBytes(Path.Combine(store, n), new byte[16]);
        PlayerPrefs.SetString("downLoadList", "[" + string.Join(",", names.Select(n => Downloaded(n, 3))) + "]");
        TestStart.Splash();
        Dialog();
        CacheMediaPageManager page = CachePage();
        page.gameObject.SetActive(true);
        CacheMediaItemManager[] shown = Tiles(page);
        // Waits for the first tile before entering edit mode, so the Edit click acts on a filled
        // screen.
        Assert.True(PlayerLoop.RunUntil(() => shown[0].gameObject.activeSelf));
        Click(page.EditBtn);
        tiles = shown;
        return page;
    }

    [Fact]
    public void AFilmUnselectedAfterSelectAllIsKeptWhenTheRestAreDeleted()
    {
        string store = Path.Combine(PersistentPath, "store");
        CacheMediaItemManager[] tiles;
        CacheMediaPageManager page = ThreeFilmsInEditMode(store, out tiles);
        Assert.True(PlayerLoop.RunUntil(() => tiles[1].Select_btn.gameObject.activeSelf));
        // Ticks film-01 and film-02 by hand, then presses select all; film-03 ends up ticked too,
        // and the later 2-of-3 count shows the first two stayed ticked.
        Click(tiles[0].Select_btn);
        Click(tiles[1].Select_btn);
        Click(page.SelectAllBtn);
        Assert.True(PlayerLoop.RunUntil(() => tiles[2].selectImg.activeSelf));
        // Unticking film-02 after select all gives 2 of 3, so the delete keeps film-02 alone.
        Click(tiles[1].Select_btn);
        Assert.Equal("全选 (2/3)", page.SelectText.text);
        Click(page.DeletBtn);
        ToastViewManager.GetInstence().ConfirmBtnCallback();
        Assert.Equal(new[] { "film-02.mp4" }, Directory.GetFiles(store).Select(Path.GetFileName));
    }

    [Fact]
    public void AFilmSelectedBeforeTheCacheScreenWasHiddenIsNotDeletedAfterItIsShownAgain()
    {
        string store = Path.Combine(PersistentPath, "store");
        CacheMediaItemManager[] tiles;
        CacheMediaPageManager page = ThreeFilmsInEditMode(store, out tiles);
        Assert.True(PlayerLoop.RunUntil(() => tiles[0].Select_btn.gameObject.activeSelf));
        Click(tiles[0].Select_btn);
        // Hiding and showing the screen clears the tick on film-01 (0 of 3), so the delete that
        // follows removes film-02 only.
        page.gameObject.SetActive(false);
        page.gameObject.SetActive(true);
        Assert.True(PlayerLoop.RunUntil(() => !tiles[0].selectImg.activeSelf));
        Assert.Equal("全选 (0/3)", page.SelectText.text);
        Click(tiles[1].Select_btn);
        Click(page.DeletBtn);
        ToastViewManager.GetInstence().ConfirmBtnCallback();
        Assert.Equal(new[] { "film-01.mp4", "film-03.mp4" }, Directory.GetFiles(store).Select(Path.GetFileName).OrderBy(n => n));
    }

    [Fact]
    public void TheCacheScreenShownAgainKeepsItsNineTiles()
    {
        TestStart.Splash();
        CacheMediaPageManager page = CachePage();
        page.gameObject.SetActive(true);
        page.gameObject.SetActive(false);
        page.gameObject.SetActive(true);
        // After showing the screen a second time, the grid still holds exactly nine tiles, with no
        // second set added.
        Assert.Equal(9, page.CacheContent.transform.childCount);
    }

    static CacheMediaItemManager Tile(CacheMediaItemManager[] tiles, DownloadData data)
    {
        // The active tile bound to this DownloadData; First throws if no tile is showing it.
        return tiles.First(t => t.gameObject.activeSelf && t.data == data);
    }

    [Fact]
    public void ACachedFilmIsPausedContinuedAndPlayedFromItsTile()
    {
        TestStart.Splash();
        PlayerLoop.Scenes["new_theater"] = scene => new GameObject("new_theater");
        // The 180_3DLR render type is played below as FM_3DLR in SM_SEMISPHERE space.
        DownloadData data = DownLoadManager.Instance.DownLoad("http://vod.media-cdn.example/vod/film-8.mp4", "film-8.mp4", "", "3DLR", "180_3DLR", "film-8");
        CacheMediaPageManager page = CachePage();
        page.gameObject.SetActive(true);
        CacheMediaItemManager[] tiles = Tiles(page);
        Assert.True(PlayerLoop.RunUntil(() => tiles[0].gameObject.activeSelf && data.DType == DownloadStatu.Loading && data.CurrentDown > 0));
        CacheMediaItemManager tile = Tile(tiles, data);
        // While loading, the tile offers Pause (downloadBtn) and hides Continue.
        Assert.True(tile.downloadBtn.gameObject.activeSelf);
        Assert.False(tile.continueBtn.gameObject.activeSelf);

        // Pausing sets Stop, swaps Pause for Continue and shows the stop sprite.
        Click(tile.downloadBtn);
        Assert.Equal(DownloadStatu.Stop, data.DType);
        Assert.True(tile.continueBtn.gameObject.activeSelf);
        Assert.False(tile.downloadBtn.gameObject.activeSelf);
        Assert.Same(tile.stopSprite, tile.status_img.sprite);
        PlayerLoop.RunFor(0.3f);
        // After 0.3 seconds, the Continue button's fill shows partial progress, between 0.01 and
        // 0.99.
        Assert.InRange(tile.contibtnPer_img.fillAmount, 0.01f, 0.99f);

        // Continue returns to Loading. On completion the mask goes, and 0.3 seconds later the size
        // reads 1M and the Pause fill is full.
        Click(tile.continueBtn);
        Assert.Equal(DownloadStatu.Loading, data.DType);
        Assert.True(tile.downloadBtn.gameObject.activeSelf);
        Assert.True(PlayerLoop.RunUntil(() => data.DType == DownloadStatu.Complete, 10f));
        Assert.False(tile.maskImage.activeSelf);
        PlayerLoop.RunFor(0.3f);
        Assert.Equal("1M", tile.MediaSize.text);
        Assert.Equal(1f, tile.loadbtnPer_img.fillAmount);

        // A pointer entering the finished tile shows Play.
        ExecuteEvents.Execute(tile.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Assert.True(tile.playBtn.gameObject.activeSelf);
        Click(tile.playBtn);
        PlaySetting ps = MovieMgr.Instance.CurrentPlaySetting;
        Assert.Equal("ST", ps.CurrentQuality);
        Assert.Equal("file://" + Path.Combine(PersistentPath, "store") + "/film-8.mp4", ps.URLList["ST"]);
        Assert.Equal(new object[] { FormatMode.FM_3DLR, SpaceMode.SM_SEMISPHERE }, new object[] { ps.CurrentFormatMode, ps.CurrentSpaceMode });
        VideoDetail playing = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail;
        // The playing detail records the code as Id, DownLoad as its source and CacheMedia as its
        // container.
        Assert.Equal(new object[] { "film-8", VideoFrom.DownLoad, ShopWindowType.CacheMedia }, new object[] { playing.Id, playing.VideoFrom, playing.ContainerStype });
        Assert.Same(RallaLia.UI.ContextDefine.scene_movie, ps.Context);
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n", TestStart.Exceptions));
    }

    [Fact]
    public void DownloadsPauseWhenTheHeadsetLeavesWifiAndStayPausedAfterARestart()
    {
        TestStart.Splash();
        DownloadData first = DownLoadManager.Instance.DownLoad("http://vod.media-cdn.example/vod/film-5.mp4", "film-5.mp4", "", "2D", "360_2D", "film-5");
        DownloadData second = DownLoadManager.Instance.DownLoad("http://vod.media-cdn.example/vod/film-6.mp4", "film-6.mp4", "", "2D", "360_2D", "film-6");
        Assert.True(PlayerLoop.RunUntil(() => first.DType == DownloadStatu.Loading && first.CurrentDown > 0));
        // The second download waits while the first loads.
        Assert.Equal(DownloadStatu.Wating, second.DType);

        // A wifi_router status change leaves the running download alone.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "internet_status_changed^wifi_router");
        PlayerLoop.RunFor(0.1f);
        Assert.Equal(DownloadStatu.Loading, first.DType);

        // mobile_data stops both the running and the waiting download.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "internet_status_changed^mobile_data");
        Assert.True(PlayerLoop.RunUntil(() => first.DType == DownloadStatu.Stop));
        Assert.Equal(DownloadStatu.Stop, second.DType);
        // The partial file is measured after 0.2 seconds and again 0.5 seconds later. Equal
        // lengths show no bytes were written after the stop, and film-6 never got a partial file.
        PlayerLoop.RunFor(0.2f);
        long kept = new FileInfo(Path.Combine(PersistentPath, "temporarypath", "film-5.mp4")).Length;
        PlayerLoop.RunFor(0.5f);
        Assert.Equal(kept, new FileInfo(Path.Combine(PersistentPath, "temporarypath", "film-5.mp4")).Length);
        Assert.Equal(DownloadStatu.Stop, first.DType);
        Assert.False(File.Exists(Path.Combine(PersistentPath, "temporarypath", "film-6.mp4")));

        // Saving PlayerPrefs and resetting PlayerLoop acts as a restart. The list rebuilt from
        // downLoadList keeps both downloads in Stop: film-5 with a total of 1048576 and a partial
        // count, and film-6 at 0 progress.
        PlayerPrefs.Save();
        PlayerLoop.Reset();
        DownloadData[] restored = DownLoadManager.Instance.GetDownloadingList().ListData.Cast<DownloadData>().ToArray();
        Assert.Equal(new[] { "film-5.mp4", "film-6.mp4" }, restored.Select(d => d.Name));
        Assert.All(restored, d => Assert.Equal(DownloadStatu.Stop, d.DType));
        Assert.Equal(1048576, restored[0].TotalSize);
        Assert.InRange(restored[0].CurrentDown, 1, 1048575);
        Assert.Equal(0f, restored[1].Process);

        // Starting the restored record finishes film-5 with the server's exact bytes.
        restored[0].Start();
        Assert.True(PlayerLoop.RunUntil(() => restored[0].DType == DownloadStatu.Complete, 10f));
        Assert.Equal(MediaService.Video("film-5.mp4"), File.ReadAllBytes(Path.Combine(PersistentPath, "store", "film-5.mp4")));
    }

    [Fact]
    public void ADownloadThatCompletesAfterTheCacheScreenClosedIsStillSavedAsComplete()
    {
        TestStart.Splash();
        DownloadData data = DownLoadManager.Instance.DownLoad("http://vod.media-cdn.example/vod/film-4.mp4", "film-4.mp4", "", "2D", "360_2D", "film-4");
        CacheMediaPageManager page = CachePage();
        page.gameObject.SetActive(true);
        CacheMediaItemManager[] tiles = Tiles(page);
        Assert.True(PlayerLoop.RunUntil(() => tiles[0].gameObject.activeSelf && data.DType == DownloadStatu.Loading));
        // The screen is destroyed mid-download; the completion that follows must raise no
        // exception and still save statu 3.
        UnityEngine.Object.Destroy(page.gameObject);

        Assert.True(PlayerLoop.RunUntil(() => data.DType == DownloadStatu.Complete, 10f));
        PlayerLoop.RunFrames(2);
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n", TestStart.Exceptions));
        Assert.Contains("\"statu\":3", PlayerPrefs.GetString("downLoadList"));
    }

    [Fact]
    public void AFailedDownloadOffersARetryThatWarnsWhenItFailsAgain()
    {
        TestStart.Splash();
        Dialog();
        // The /gone/ path ends in Error within 10 seconds, after a HEAD request for it reaches the
        // server.
        DownloadData data = DownLoadManager.Instance.DownLoad("http://vod.media-cdn.example/gone/film-3.mp4", "film-3.mp4", "", "2D", "360_2D", "film-3");
        CacheMediaPageManager page = CachePage();
        page.gameObject.SetActive(true);
        CacheMediaItemManager[] tiles = Tiles(page);
        Assert.True(PlayerLoop.RunUntil(() => tiles[0].gameObject.activeSelf && data.DType == DownloadStatu.Error, 10f));
        CacheMediaItemManager tile = Tile(tiles, data);
        // In Error, Retry is the only one of the three download buttons shown.
        Assert.True(tile.ErrorBtn.gameObject.activeSelf);
        Assert.False(tile.continueBtn.gameObject.activeSelf || tile.downloadBtn.gameObject.activeSelf);
        Assert.Contains(TestStart.Server.Received, q => q.Method == "HEAD" && q.Path == "/gone/film-3.mp4");

        int asked = TestStart.Server.Received.Count(q => q.Path == "/gone/film-3.mp4");
        // Retry returns the download to Loading and asks the server again. Failing a second time
        // shows the auto-disappearing toast and keeps Retry on the tile.
        Click(tile.ErrorBtn);
        Assert.Equal(DownloadStatu.Loading, data.DType);
        Assert.True(PlayerLoop.RunUntil(() => data.DType == DownloadStatu.Error, 10f));
        PlayerLoop.RunFrames(2);
        Assert.True(TestStart.Server.Received.Count(q => q.Path == "/gone/film-3.mp4") > asked);
        Assert.Equal("缓存错误，无法继续下载", ToastViewManager.GetInstence().AutoBtnContext.text);
        Assert.True(ToastViewManager.GetInstence().AutoDisappearItem.activeSelf);
        Assert.True(tile.ErrorBtn.gameObject.activeSelf);
    }

    [Fact]
    public void TheFilmsCacheButtonShowsTheDownloadsStateAndWarnsOnAnError()
    {
        TestStart.Splash();
        // The error state opens a warning through PayMediaWarningManager, so the confirm window
        // prefab is registered first.
        LocalMediaTests.ConfirmWindow();
        GameObject go = new GameObject("DownloadBtn", typeof(RectTransform));
        downloadState state = go.AddComponent<downloadState>();
        state.img = go.AddComponent<Image>();
        state.normalState = TestStart.Child(go.transform, "Normal").gameObject;
        state.normalText = Part<Text>(state.normalState.transform, "Text");
        state.downloadlogo = Part<Image>(go.transform, "Logo");
        state.download = Part<Text>(go.transform, "State");

        // Waiting hides the normal label and shows the state text instead.
        state.SetStatue(DownloadStatu.Wating, 0f);
        Assert.False(state.normalState.activeSelf);
        Assert.Equal("缓存等待中", state.download.text);
        // Progress shows as a whole percentage, rounded: 0.456 gives 46%. The image stops taking
        // raycasts while loading.
        state.SetStatue(DownloadStatu.Loading, 0.456f);
        Assert.Equal("缓存中46%", state.download.text);
        Assert.False(state.img.raycastTarget);
        state.SetStatue(DownloadStatu.Stop, 0.5f);
        Assert.Equal("暂停缓存", state.download.text);
        state.SetStatue(DownloadStatu.Complete, 1f);
        Assert.Equal("已缓存", state.download.text);

        // Error dims the image to alpha 0.5 and opens ThreeTipDisappearWindow with its tip text.
        state.SetStatue(DownloadStatu.Error, 0.5f);
        Assert.Equal("缓存错误", state.download.text);
        Assert.Equal(0.5f, state.img.color.a);
        PayMeidaWarningView window = UnityEngine.Object.FindObjectOfType<PayMeidaWarningView>();
        Assert.True(window.ThreeTipDisappearWindow.activeSelf);
        Assert.Equal("缓存错误!", Singleton<PayMediaWarningManager>.Instance.GetCurrentPayDate().m_tipString);
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n", TestStart.Exceptions));
    }
}
