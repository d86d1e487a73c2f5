using System.Collections.Generic;
using RallaLia.AssetBundles;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// Theatre environments, interactive films and the scene effects of the cinema.
public class CinemaSpaceTests : EngineTest
{
    public CinemaSpaceTests()
    {
        EasyMovieTexture.Length = 30000;
        // A player of an earlier test whose OnDestroy stopped early would still answer the space switch.
        NotificationCenter.GetInstance().notificationDelegateDict.Remove(NotificationDefine.SWITCH_PLAY_MODE);
        PlayerLoop.Prefabs["Normal/Cinema/IMAX"] = () => Space("IMAX", SpaceMode.SM_IMAX);
        PlayerLoop.Prefabs["Normal/Cinema/HomeTheater"] = () => Space("HomeTheater", SpaceMode.SM_HOME);
        PlayerLoop.Scenes["new_theater"] = scene =>
        {
            var root = new GameObject("CinemaPlayer");
            root.SetActive(false);
            CinemaPlayer player = root.AddComponent<CinemaPlayer>();
            player.platformFlag = CinemaPlayer.PLATFORM.ANDROID;
            player.space = new GameObject("Space");
            root.SetActive(true);
        };
    }

    public override void Dispose()
    {
        EasyMovieTexture.Length = 120000;
        // The cinema is left while the program still runs, so the player removes its observers.
        SceneManager.LoadScene("Empty");
        PlayerLoop.RunFrames(2);
        base.Dispose();
    }

    /// A space prefab as the art holds it: its first mesh "SpaceLow", the reflection "ReflectLight", and the flat and two 3D screens.
    static GameObject Space(string name, SpaceMode mode)
    {
        var space = new GameObject(name);
        space.SetActive(false);
        TestStart.Child(space.transform, "SpaceLow").gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        TestStart.Child(space.transform, "ReflectLight").gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        GameObject screen = TestStart.Child(space.transform, "Sreen").gameObject;
        screen.AddComponent<MeshFilter>();
        CinemaScreen flat = screen.AddComponent<CinemaScreen>();
        flat.cinemaScreen = screen.AddComponent<MeshRenderer>();
        flat.cinemaScreen.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        flat.space = mode;
        Cinema3DScreenLR lr = TestStart.Child(space.transform, "3DScreenLR").gameObject.AddComponent<Cinema3DScreenLR>();
        lr.leftScreen = Eye(lr.transform, "Left");
        lr.rightSceen = Eye(lr.transform, "Right");
        lr.space = mode;
        Cinema3DScreenUD ud = TestStart.Child(space.transform, "3DScreenUD").gameObject.AddComponent<Cinema3DScreenUD>();
        ud.leftScreen = Eye(ud.transform, "Left");
        ud.rightSceen = Eye(ud.transform, "Right");
        ud.space = mode;
        space.AddComponent<BaseSpace>().spaceMode = mode;
        return space;
    }

    static MeshRenderer Eye(Transform parent, string name)
    {
        GameObject eye = TestStart.Child(parent, name).gameObject;
        eye.AddComponent<MeshFilter>();
        MeshRenderer r = eye.AddComponent<MeshRenderer>();
        r.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        return r;
    }

    static void Click(GameObject go)
    {
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }

    static VideoDetail PlainFilm(string id)
    {
        var detail = new VideoDetail { Id = id, Title = id, VideoFrom = VideoFrom.Lewo, Url = "http://media.example/" + id + ".mp4" };
        detail.Medias.Add(new VideoDetail.Media { Format = "PLANE_2D" });
        return detail;
    }

    /// The scene-selection page of the cinema prefab: six scene cards in a grid, page number and arrows.
    static MovieSceneSelectionPage SelectionPage(out CinemaSceneManager scenes)
    {
        var go = new GameObject("MovieSceneSelection");
        go.SetActive(false);
        go.AddComponent<RectTransform>();
        go.AddComponent<Canvas>();
        go.AddComponent<AutoCloseWindow>();
        MovieSceneSelectionPage page = go.AddComponent<MovieSceneSelectionPage>();
        scenes = TestStart.Child(go.transform, "Scenes").gameObject.AddComponent<CinemaSceneManager>();
        scenes.PageNumText = TestStart.Child(scenes.transform, "PageNum").gameObject.AddComponent<Text>();
        scenes.IMAXTexture = TestStart.Child(scenes.transform, "IMAX").gameObject.AddComponent<RawImage>();
        scenes.IMAXTexture.texture = new Texture2D(4, 4);
        scenes.BottomRoot = TestStart.Child(scenes.transform, "Bottom").gameObject;
        scenes.LeftButton = TestStart.Child(scenes.BottomRoot.transform, "Left").gameObject.AddComponent<Button>();
        scenes.LeftButton.gameObject.AddComponent<Image>();
        scenes.RightButton = TestStart.Child(scenes.BottomRoot.transform, "Right").gameObject.AddComponent<Button>();
        scenes.RightButton.gameObject.AddComponent<Image>();
        Transform grid = TestStart.Child(scenes.transform, "Grid");
        grid.gameObject.AddComponent<GridLayoutGroup>();
        for (int i = 0; i < 6; i++)
        {
            GameObject card = TestStart.Child(grid, "Card" + i).gameObject;
            card.AddComponent<RawImage>();
            card.AddComponent<HierarchyProperty>();
            TestStart.Child(card.transform, "ItemRoot");
            MovieSceneButtonEvent e = card.AddComponent<MovieSceneButtonEvent>();
            e.TxtSceneName = TestStart.Child(card.transform, "Name").gameObject.AddComponent<Text>();
            e.CurrentUse = TestStart.Child(card.transform, "CurrentUse").gameObject;
            e.LoadImageRoot = TestStart.Child(card.transform, "LoadImage").gameObject;
            e.LoadImagePercent = TestStart.Child(e.LoadImageRoot.transform, "Percent").gameObject.AddComponent<Image>();
            e.LoadImageStop = TestStart.Child(e.LoadImageRoot.transform, "Stop").gameObject.AddComponent<Image>();
            e.LoadTextRoot = TestStart.Child(card.transform, "LoadText").gameObject;
            e.TxtLoadSize = TestStart.Child(e.LoadTextRoot.transform, "Size").gameObject.AddComponent<Text>();
            e.TxtLoadPercent = TestStart.Child(e.LoadTextRoot.transform, "Percent").gameObject.AddComponent<Text>();
            e.TxtLoadState = TestStart.Child(e.LoadTextRoot.transform, "State").gameObject.AddComponent<Text>();
            GameObject pic = TestStart.Child(card.transform, "Pic").gameObject;
            pic.AddComponent<RectTransform>();
            pic.AddComponent<RawImage>();
            e.mPicImage = pic.AddComponent<WebImage>();
            e.shadowGame = TestStart.Child(card.transform, "Shadow").gameObject;
            scenes.ContentGame[i] = e;
        }
        return page;
    }

    [Fact]
    public void ADownloadedTheatreBecomesTheCinemasSpaceAndIsKeptForPlainFilms()
    {
        TestStart.Splash();
        MovieSceneSelectionPage page = null;
        CinemaSceneManager scenes = null;
        PlayerLoop.Scenes["new_theater"] += scene => page = SelectionPage(out scenes);
        MovieMgr.Instance.PlayVideo(PlainFilm("film-31"));
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        Assert.Equal(SpaceMode.SM_IMAX, MovieMgr.Instance.CurrentPlaySetting.CurrentSpaceMode);
        Assert.True(PlayerLoop.RunUntil(() => !string.IsNullOrEmpty(CinemaSceneManager.URL), 5f));

        page.gameObject.SetActive(true);

        Assert.True(PlayerLoop.RunUntil(() => scenes.PageNumText.text == "1/2", 5f));
        MovieSceneButtonEvent[] cards = scenes.ContentGame;
        Assert.Equal("IMax影院", cards[0].TxtSceneName.text);
        Assert.True(cards[0].CurrentUse.activeSelf);
        Assert.Equal(new[] { "家庭影院(12M)", "户外影院(15M)", "教堂影院(18M)", "泳池影院(16M)", "画廊影院(14M)" },
            System.Array.ConvertAll(cards[1..], c => c.TxtSceneName.text));
        Assert.True(scenes.BottomRoot.activeSelf);
        Assert.False(scenes.LeftButton.interactable);
        MovieSceneButtonEvent church = cards[3];
        Assert.Equal(SpaceMode.SM_CHURCH, church.space);
        Assert.True(church.shadowGame.activeSelf);

        Click(church.gameObject);
        var seen = new List<string>();
        Assert.True(PlayerLoop.RunUntil(() =>
        {
            if (seen.Count == 0 || seen[seen.Count - 1] != church.TxtLoadPercent.text) seen.Add(church.TxtLoadPercent.text);
            return !church.LoadImageRoot.activeSelf;
        }, 10f));
        Assert.Equal("下载中...", church.TxtLoadState.text);
        Assert.Contains(seen, p => p != "" && p != "0%" && p != "100%");
        Assert.Equal("100%", church.TxtLoadPercent.text);
        Assert.Equal(1f, church.LoadImagePercent.fillAmount);
        Assert.True(AssetBundleManager.IsCached("cinema_church"));
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(PersistentPath, "AssetBundles", "cinema_church")));
        Assert.Equal(SpaceMode.SM_IMAX, MovieMgr.Instance.CurrentPlaySetting.CurrentSpaceMode);

        Click(church.gameObject);
        PlayerLoop.RunFrames(3);

        Assert.False(page.gameObject.activeSelf);
        Assert.Equal((int)SpaceMode.SM_CHURCH, PlayerPrefs.GetInt("SpaceMode"));
        Assert.Equal(SpaceMode.SM_CHURCH, MovieMgr.Instance.CurrentPlaySetting.CurrentSpaceMode);
        Assert.True(church.CurrentUse.activeSelf);
        Assert.False(cards[0].CurrentUse.activeSelf);
        var shown = new List<string>();
        foreach (Transform t in CinemaPlayer.Instance.space.transform) if (t.gameObject.activeSelf) shown.Add(t.name);
        Assert.Equal(new[] { "HomeTheater(Clone)" }, shown);
        GameObject theatre = CinemaPlayer.Instance.space.transform.Find("HomeTheater(Clone)").gameObject;
        Assert.True(PlayerLoop.RunUntil(() => theatre.transform.Find("SpaceLow").GetComponent<MeshRenderer>().material.name.StartsWith("ChurchCinema"), 3f));
        Assert.StartsWith("ChurchCinema", theatre.transform.Find("ReflectLight").GetComponent<MeshRenderer>().material.name);
        MeshRenderer screen = theatre.transform.Find("Sreen").GetComponent<MeshRenderer>();
        Assert.True(PlayerLoop.RunUntil(() => screen.material.mainTexture == CinemaPlayer.Instance.AndroidPlugin.GetVideoTexture(), 3f));

        MovieHelper.GetFormatMode("PLANE_2D", VideoFrom.App, out FormatMode format, out SpaceMode space);
        Assert.Equal(SpaceMode.SM_CHURCH, space);
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n====\n", TestStart.Exceptions));
    }
    /// The interaction window of the cinema prefab: the choice cards' root and card, the hot-spot root and card, the title tip and "last" button.
    static GameObject InteractWindow(out CinemaInteractManager manager)
    {
        var window = new GameObject("InteractWindow");
        window.SetActive(false);
        manager = window.AddComponent<CinemaInteractManager>();
        manager.CommonRoot = TestStart.Child(window.transform, "CommonRoot").gameObject;
        manager.CommonItem = Card(window.transform, "CommonItem");
        manager.HotRoot = TestStart.Child(window.transform, "HotRoot").gameObject;
        manager.HotItem = Card(window.transform, "HotItem");
        manager.BtnLastPlay = TestStart.Child(window.transform, "BtnLastPlay").gameObject;
        manager.TitleTip = TestStart.Child(window.transform, "TitleTip").gameObject.AddComponent<Text>();
        return window;
    }

    static GameObject Card(Transform parent, string name)
    {
        GameObject card = TestStart.Child(parent, name).gameObject;
        card.SetActive(false);
        CinemaInteractItem item = card.AddComponent<CinemaInteractItem>();
        item.webUrlbg = TestStart.Child(card.transform, "Bg").gameObject.AddComponent<Image>();
        item.txtName = TestStart.Child(card.transform, "Name").gameObject.AddComponent<Text>();
        item.txtTime = TestStart.Child(card.transform, "Time").gameObject.AddComponent<Text>();
        return card;
    }

    [Fact]
    public void AnInteractiveFilmOffersItsBranchesAtTheTipTimeAndPlaysTheChosenOne()
    {
        TestStart.Splash();
        CinemaInteractManager manager = null;
        GameObject window = null;
        PlayerLoop.Scenes["new_theater"] += scene =>
        {
            var root = new GameObject("guiRoot");
            root.SetActive(false);
            window = InteractWindow(out manager);
            window.transform.SetParent(root.transform);
            root.AddComponent<guiRootManager>().InteractionGame = window;
            root.SetActive(true);
        };
        System.Type logs = typeof(AppInit).Assembly.GetType("ActivityLogMgr");
        LogData logged = (LogData)logs.GetField("activityLogger").GetValue(null);
        logged.logs.Clear();
        CinemaInteractManager.parentCode.Clear();

        ShopWindowModel.Instance.GetDynamicProgramDetail("drama-1", d => MovieMgr.Instance.PlayVideo(((CinemaInteractData)d).GetDetail()));

        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        Assert.Equal("http://media.example/drama-1-n0.mp4", CinemaPlayer.Instance.AndroidPlugin.m_strFileName);
        Assert.True(MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.IsInteractShow);
        Assert.True(PlayerLoop.RunUntil(() => guiRootManager.Instance.mCinemaInteraData != null, 5f));
        Assert.Equal(100, MovieMgr.Instance.mActiveTime);
        Assert.False(window.activeSelf);

        Assert.True(PlayerLoop.RunUntil(() => window.activeSelf, 5f));
        Assert.True(CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition() >= 1000);
        Assert.Equal("往哪边走？", manager.TitleTip.text);
        CinemaInteractItem[] cards = manager.CommonRoot.GetComponentsInChildren<CinemaInteractItem>();
        Assert.Equal(new[] { "左边的路", "右边的路" }, System.Array.ConvertAll(cards, c => c.txtName.text));
        Assert.True(PlayerLoop.RunUntil(() => cards[1].webUrlbg.sprite != null, 5f));
        Assert.False(manager.BtnLastPlay.activeSelf);

        cards[1].OnItemClick();

        Assert.False(window.activeSelf);
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.m_strFileName == "http://media.example/drama-1-n2.mp4"
            && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        Assert.Equal("n2", CinemaInteractManager.cCode);
        Assert.Equal(1000000000, MovieMgr.Instance.mActiveTime);
        Assert.Equal(new[] { "n0" }, CinemaInteractManager.parentCode);
        ActivityLog chosen = logged.logs.Find(l => l.logInfo.eventId == "dynamicSelected");
        Assert.NotNull(chosen);
        Assert.Contains("n2", LitJson.JsonMapper.ToJson(chosen.logInfo));
        PlayerLoop.RunFrames(30);
        Assert.False(window.activeSelf);
        Assert.Empty(TestStart.Exceptions);
    }
}
