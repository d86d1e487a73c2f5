/*
 * Builds in-memory copies of the cinema's prefabs (theatre spaces, the scene-selection page, the
 * interaction window and a home room) and checks the cinema's behaviour on the running engine
 * against them: theatre download and choice, scene-list paging, interactive-film branching,
 * panoramic mesh building and the room effects. The constructor registers the space factories and
 * the player for scene "new_theater" in PlayerLoop, and each test adds its own page or window to
 * that scene with +=, so both are built in the same load. The fields manager and window are empty
 * until that load runs. Tests that load the cinema call TestStart.Splash before anything else.
 * Dispose leaves the cinema so the next test starts without its player.
 */
using System.Collections.Generic;
using RallaLia.AssetBundles;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestStart;

/// Theatre environments, interactive films and the scene effects of the cinema.
public class CinemaSpaceTests : EngineTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this setup and Dispose run around every test.
    /// </summary>
    public CinemaSpaceTests()
    {
        // Shortened for these tests; Dispose puts back 120000.
        EasyMovieTexture.Length = 30000;
        // A player of an earlier test whose OnDestroy stopped early would still answer the space switch.
        NotificationCenter.GetInstance().notificationDelegateDict.Remove(NotificationDefine.SWITCH_PLAY_MODE);
        // Both factories build through Space with their own mode. The first test shows the church
        // theatre arriving as "HomeTheater(Clone)", so this prefab also serves theatres that only
        // bring materials.
        PlayerLoop.Prefabs["Normal/Cinema/IMAX"] = () => Space("IMAX", SpaceMode.SM_IMAX);
        PlayerLoop.Prefabs["Normal/Cinema/HomeTheater"] = () => Space("HomeTheater", SpaceMode.SM_HOME);
        // The base handler builds the player. Handlers added later with += run after it, because a
        // multicast delegate calls its handlers in the order they were added.
        PlayerLoop.Scenes["new_theater"] = scene => CinemaTest.Player();
    }

    public override void Dispose()
    {
        // Undoes the constructor's shorter length.
        EasyMovieTexture.Length = 120000;
        // The cinema is left while the program still runs, so the player removes its observers.
        SceneManager.LoadScene("Empty");
        // A scene load finishes on a later frame, so two frames let the unload and the player's
        // OnDestroy run before base.Dispose.
        PlayerLoop.RunFrames(2);
        base.Dispose();
    }

    /// A space prefab as the art holds it: its first mesh "SpaceLow", the reflection "ReflectLight", and the flat and two 3D screens.
    internal static GameObject Space(string name, SpaceMode mode)
    {
        var space = new GameObject(name);
        // Kept inactive so that no component's Awake or OnEnable runs before its fields below are
        // filled.
        space.SetActive(false);
        // The first test reads this renderer's material name after a theatre is chosen.
        TestStart.Child(space.transform, "SpaceLow").gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        TestStart.Child(space.transform, "ReflectLight").gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        // The child must be named "Sreen", because the first test finds it by that name.
        GameObject screen = TestStart.Child(space.transform, "Sreen").gameObject;
        screen.AddComponent<MeshFilter>();
        CinemaScreen flat = screen.AddComponent<CinemaScreen>();
        flat.cinemaScreen = screen.AddComponent<MeshRenderer>();
        flat.cinemaScreen.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        flat.space = mode;
        // The side-by-side and the top-bottom 3D screens each get a left and a right eye renderer,
        // set through the field rightSceen as it is spelled.
        Cinema3DScreenLR lr = TestStart.Child(space.transform, "3DScreenLR").gameObject.AddComponent<Cinema3DScreenLR>();
        lr.leftScreen = Eye(lr.transform, "Left");
        lr.rightSceen = Eye(lr.transform, "Right");
        lr.space = mode;
        Cinema3DScreenUD ud = TestStart.Child(space.transform, "3DScreenUD").gameObject.AddComponent<Cinema3DScreenUD>();
        ud.leftScreen = Eye(ud.transform, "Left");
        ud.rightSceen = Eye(ud.transform, "Right");
        ud.space = mode;
        // The root's BaseSpace carries the same mode as its screens.
        space.AddComponent<BaseSpace>().spaceMode = mode;
        return space;
    }

    static MeshRenderer Eye(Transform parent, string name)
    {
        // The MeshFilter gives a screen script somewhere to put the mesh it builds; the panoramic
        // test reads each eye's mesh from it.
        GameObject eye = TestStart.Child(parent, name).gameObject;
        eye.AddComponent<MeshFilter>();
        MeshRenderer r = eye.AddComponent<MeshRenderer>();
        r.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
        return r;
    }

    static VideoDetail PlainFilm(string id)
    {
        // With VideoFrom.Lewo and a single PLANE_2D media, MovieHelper.GetFormatMode yields a flat
        // film that takes the saved theatre, as the last-but-one test shows.
        var detail = new VideoDetail { Id = id, Title = id, VideoFrom = VideoFrom.Lewo, Url = "http://media.example/" + id + ".mp4" };
        detail.Medias.Add(new VideoDetail.Media { Format = "PLANE_2D" });
        return detail;
    }

    /// The scene-selection page of the cinema prefab: six scene cards in a grid, page number and arrows.
    static MovieSceneSelectionPage SelectionPage(out CinemaSceneManager scenes)
    {
        // Inactive until a test calls SetActive(true); the page number text is only filled after
        // that.
        var go = new GameObject("MovieSceneSelection");
        go.SetActive(false);
        go.AddComponent<RectTransform>();
        go.AddComponent<Canvas>();
        go.AddComponent<AutoCloseWindow>();
        MovieSceneSelectionPage page = go.AddComponent<MovieSceneSelectionPage>();
        // Returned through out because the tests drive the manager's paging and read its cards
        // directly.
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
        // Six slots make up one page. With the scene list these tests see, page 1 shows IMAX in
        // slot 0 plus five downloadable theatres, and page 2 uses slot 0 alone, which gives "1/2".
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
            // ContentGame must already exist as an array with room for six cards, or this
            // assignment throws.
            scenes.ContentGame[i] = e;
        }
        return page;
    }

    [Fact]
    public void ADownloadedTheatreBecomesTheCinemasSpaceAndIsKeptForPlainFilms()
    {
        // The app starts through its splash before any cinema call.
        TestStart.Splash();
        MovieSceneSelectionPage page = null;
        CinemaSceneManager scenes = null;
        // Added with +=, so the page is built after the player in the same load of "new_theater".
        PlayerLoop.Scenes["new_theater"] += scene => page = SelectionPage(out scenes);
        MovieMgr.Instance.PlayVideo(PlainFilm("film-31"));
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        // AndroidPlugin is null until the player creates it, so it is checked before its state is
        // read.
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        // A plain film starts in IMAX while no theatre is saved.
        Assert.Equal(SpaceMode.SM_IMAX, MovieMgr.Instance.CurrentPlaySetting.CurrentSpaceMode);
        // The page is opened only once the static CinemaSceneManager.URL is filled.
        Assert.True(PlayerLoop.RunUntil(() => !string.IsNullOrEmpty(CinemaSceneManager.URL), 5f));

        page.gameObject.SetActive(true);

        Assert.True(PlayerLoop.RunUntil(() => scenes.PageNumText.text == "1/2", 5f));
        MovieSceneButtonEvent[] cards = scenes.ContentGame;
        // Slot 0 is the built-in IMAX title with no size, and it is marked in use. The other five
        // titles carry a size in parentheses.
        Assert.Equal("IMax影院", cards[0].TxtSceneName.text);
        Assert.True(cards[0].CurrentUse.activeSelf);
        Assert.Equal(new[] { "家庭影院(12M)", "户外影院(15M)", "教堂影院(18M)", "泳池影院(16M)", "画廊影院(14M)" },
            System.Array.ConvertAll(cards[1..], c => c.TxtSceneName.text));
        Assert.True(scenes.BottomRoot.activeSelf);
        // The left arrow is off on the first page.
        Assert.False(scenes.LeftButton.interactable);
        MovieSceneButtonEvent church = cards[3];
        Assert.Equal(SpaceMode.SM_CHURCH, church.space);
        Assert.True(church.shadowGame.activeSelf);

        // The first click on a theatre that is not downloaded only downloads it; the space stays
        // IMAX (checked further down).
        Click(church.gameObject);
        var seen = new List<string>();
        // The loop records each new percent text until the load image hides, so the test can show
        // that a value between the ends appeared and not only a jump from empty to 100%.
        Assert.True(PlayerLoop.RunUntil(() =>
        {
            if (seen.Count == 0 || seen[seen.Count - 1] != church.TxtLoadPercent.text) seen.Add(church.TxtLoadPercent.text);
            return !church.LoadImageRoot.activeSelf;
        }, 10f));
        Assert.Equal("下载中...", church.TxtLoadState.text);
        // At least one sample must be neither empty, "0%" nor "100%".
        Assert.Contains(seen, p => p != "" && p != "0%" && p != "100%");
        Assert.Equal("100%", church.TxtLoadPercent.text);
        Assert.Equal(1f, church.LoadImagePercent.fillAmount);
        // The bundle is both known to AssetBundleManager and written under
        // PersistentPath/AssetBundles.
        Assert.True(AssetBundleManager.IsCached("cinema_church"));
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(PersistentPath, "AssetBundles", "cinema_church")));
        Assert.Equal(SpaceMode.SM_IMAX, MovieMgr.Instance.CurrentPlaySetting.CurrentSpaceMode);

        // A second click on the downloaded card applies it; three frames let the page close and
        // the space switch.
        Click(church.gameObject);
        PlayerLoop.RunFrames(3);

        Assert.False(page.gameObject.activeSelf);
        // The choice is saved as an int under "SpaceMode", which GetFormatMode reads at the end of
        // this test.
        Assert.Equal((int)SpaceMode.SM_CHURCH, PlayerPrefs.GetInt("SpaceMode"));
        Assert.Equal(SpaceMode.SM_CHURCH, MovieMgr.Instance.CurrentPlaySetting.CurrentSpaceMode);
        Assert.True(church.CurrentUse.activeSelf);
        Assert.False(cards[0].CurrentUse.activeSelf);
        var shown = new List<string>();
        // Only one child of the player's space root may be active, and the church theatre is shown
        // through the HomeTheater prefab.
        foreach (Transform t in CinemaPlayer.Instance.space.transform) if (t.gameObject.activeSelf) shown.Add(t.name);
        Assert.Equal(new[] { "HomeTheater(Clone)" }, shown);
        GameObject theatre = CinemaPlayer.Instance.space.transform.Find("HomeTheater(Clone)").gameObject;
        // The material is swapped over several frames. Unity's .material returns an instance whose
        // name gains a suffix, so only the start of the name is compared.
        Assert.True(PlayerLoop.RunUntil(() => theatre.transform.Find("SpaceLow").GetComponent<MeshRenderer>().material.name.StartsWith("ChurchCinema"), 3f));
        Assert.StartsWith("ChurchCinema", theatre.transform.Find("ReflectLight").GetComponent<MeshRenderer>().material.name);
        MeshRenderer screen = theatre.transform.Find("Sreen").GetComponent<MeshRenderer>();
        // The screen of the new theatre must end up showing the player's video texture.
        Assert.True(PlayerLoop.RunUntil(() => screen.material.mainTexture == CinemaPlayer.Instance.AndroidPlugin.GetVideoTexture(), 3f));

        // Even with VideoFrom.App, a flat film now resolves to the saved church theatre.
        MovieHelper.GetFormatMode("PLANE_2D", VideoFrom.App, out FormatMode format, out SpaceMode space);
        Assert.Equal(SpaceMode.SM_CHURCH, space);
        // The message joins every logged exception, so a failure shows them.
        Assert.True(TestStart.Exceptions.Count == 0, string.Join("\n====\n", TestStart.Exceptions));
    }

    [Fact]
    public void ATheatreHiddenAndShownAgainWhileItDownloadsIsFetchedOnce()
    {
        TestStart.Splash();
        MovieSceneSelectionPage page = null;
        CinemaSceneManager scenes = null;
        PlayerLoop.Scenes["new_theater"] += scene => page = SelectionPage(out scenes);
        MovieMgr.Instance.PlayVideo(PlainFilm("film-32"));
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => !string.IsNullOrEmpty(CinemaSceneManager.URL), 5f));
        page.gameObject.SetActive(true);
        Assert.True(PlayerLoop.RunUntil(() => scenes.PageNumText.text == "1/2", 5f));
        MovieSceneButtonEvent church = scenes.ContentGame[3];
        // Requests already made are counted, so that only those after the click are checked.
        int before = TestStart.Server.Received.Length;

        Click(church.gameObject);
        PlayerLoop.RunFrames(2);
        // Hiding and showing the card in the middle of its download runs its OnDisable and
        // OnEnable; the download must still be requested just once.
        church.gameObject.SetActive(false);
        church.gameObject.SetActive(true);
        Assert.True(PlayerLoop.RunUntil(() => !church.LoadImageRoot.activeSelf, 10f));
        // Extra frames give a second request time to arrive before the count.
        PlayerLoop.RunFrames(5);
        // Received[before..] holds only the requests made after the click, and exactly one of them
        // may end in "/cinema_church".
        Assert.Single(TestStart.Server.Received[before..], r => r.Path.EndsWith("/cinema_church"));
    }
    /// The interaction window of the cinema prefab: the choice cards' root and card, the hot-spot root and card, the title tip and "last" button.
    internal static GameObject InteractWindow(out CinemaInteractManager manager)
    {
        // Inactive until the film reaches its tip time; the interactive tests check that it opens
        // only then.
        var window = new GameObject("InteractWindow");
        window.SetActive(false);
        manager = window.AddComponent<CinemaInteractManager>();
        manager.CommonRoot = TestStart.Child(window.transform, "CommonRoot").gameObject;
        // CommonItem and HotItem sit beside the roots and stay inactive, so the cards the tests
        // find under CommonRoot are not these.
        manager.CommonItem = Card(window.transform, "CommonItem");
        manager.HotRoot = TestStart.Child(window.transform, "HotRoot").gameObject;
        manager.HotItem = Card(window.transform, "HotItem");
        manager.BtnLastPlay = TestStart.Child(window.transform, "BtnLastPlay").gameObject;
        manager.TitleTip = TestStart.Child(window.transform, "TitleTip").gameObject.AddComponent<Text>();
        return window;
    }

    static GameObject Card(Transform parent, string name)
    {
        // Inactive from the start, with a background image, a name and a time text.
        GameObject card = TestStart.Child(parent, name).gameObject;
        card.SetActive(false);
        CinemaInteractItem item = card.AddComponent<CinemaInteractItem>();
        item.webUrlbg = TestStart.Child(card.transform, "Bg").gameObject.AddComponent<Image>();
        item.txtName = TestStart.Child(card.transform, "Name").gameObject.AddComponent<Text>();
        item.txtTime = TestStart.Child(card.transform, "Time").gameObject.AddComponent<Text>();
        return card;
    }

    /// <summary>
    /// Both fields are filled by the InteractScene handler when "new_theater" loads, and they stay
    /// null until then.
    /// </summary>
    CinemaInteractManager manager;
    GameObject window;

    /// The cinema's guiRoot with the interaction window, added to scene "new_theater".
    void InteractScene()
    {
        // Registered before the film plays, so the window exists when the cinema scene starts.
        PlayerLoop.Scenes["new_theater"] += scene =>
        {
            var root = new GameObject("guiRoot");
            // The root stays inactive until InteractionGame is set, so guiRootManager finds the
            // window when it starts.
            root.SetActive(false);
            window = InteractWindow(out manager);
            window.transform.SetParent(root.transform);
            root.AddComponent<guiRootManager>().InteractionGame = window;
            root.SetActive(true);
        };
    }

    [Fact]
    public void AnInteractiveFilmOffersItsBranchesAtTheTipTimeAndPlaysTheChosenOne()
    {
        TestStart.Splash();
        InteractScene();
        // ActivityLogMgr is reached by name through reflection in AppInit's assembly, and its
        // static activityLogger is read.
        System.Type logs = typeof(AppInit).Assembly.GetType("ActivityLogMgr");
        LogData logged = (LogData)logs.GetField("activityLogger").GetValue(null);
        // Old entries are cleared, so the later Find sees only this test's log.
        logged.logs.Clear();
        // parentCode is static and outlives a test, so it is emptied first.
        CinemaInteractManager.parentCode.Clear();

        // The detail is fetched first and its callback plays it; the callback casts to
        // CinemaInteractData to get the playable detail.
        ShopWindowModel.Instance.GetDynamicProgramDetail("drama-1", d => MovieMgr.Instance.PlayVideo(((CinemaInteractData)d).GetDetail()));

        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin != null && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        // Playback starts on the first branch, n0.
        Assert.Equal("http://media.example/drama-1-n0.mp4", CinemaPlayer.Instance.AndroidPlugin.m_strFileName);
        Assert.True(MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.IsInteractShow);
        Assert.True(PlayerLoop.RunUntil(() => guiRootManager.Instance.mCinemaInteraData != null, 5f));
        // mActiveTime reads 100 while the branch waits for its choice, and 1000000000 after one is
        // made.
        Assert.Equal(100, MovieMgr.Instance.mActiveTime);
        Assert.False(window.activeSelf);

        Assert.True(PlayerLoop.RunUntil(() => window.activeSelf, 5f));
        // The window opens only once the seek position has reached at least 1000.
        Assert.True(CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition() >= 1000);
        Assert.Equal("往哪边走？", manager.TitleTip.text);
        CinemaInteractItem[] cards = manager.CommonRoot.GetComponentsInChildren<CinemaInteractItem>();
        Assert.Equal(new[] { "左边的路", "右边的路" }, System.Array.ConvertAll(cards, c => c.txtName.text));
        // The card background loads over frames, so the test waits until its sprite is set.
        Assert.True(PlayerLoop.RunUntil(() => cards[1].webUrlbg.sprite != null, 5f));
        // The first branch has no parent to go back to, so the last button stays hidden.
        Assert.False(manager.BtnLastPlay.activeSelf);

        // The second card leads to branch n2.
        cards[1].OnItemClick();

        // Clicking a card closes the window at once, without waiting a frame.
        Assert.False(window.activeSelf);
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.m_strFileName == "http://media.example/drama-1-n2.mp4"
            && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        Assert.Equal("n2", CinemaInteractManager.cCode);
        Assert.Equal(1000000000, MovieMgr.Instance.mActiveTime);
        // The left branch n0 is pushed as the parent.
        Assert.Equal(new[] { "n0" }, CinemaInteractManager.parentCode);
        ActivityLog chosen = logged.logs.Find(l => l.logInfo.eventId == "dynamicSelected");
        Assert.NotNull(chosen);
        // The log info is turned into JSON so the chosen code can be found anywhere in it.
        Assert.Contains("n2", LitJson.JsonMapper.ToJson(chosen.logInfo));
        // After 30 more frames the window must still be closed.
        PlayerLoop.RunFrames(30);
        Assert.False(window.activeSelf);
        Assert.Empty(TestStart.Exceptions);
    }
    static MeshRenderer Lit(Transform parent, string name)
    {
        MeshRenderer r = TestStart.Child(parent, name).gameObject.AddComponent<MeshRenderer>();
        // The home-room tests read properties such as _ReflectTex and _Type from materials made
        // with this shader.
        r.sharedMaterial = new Material(Shader.Find("VROne/Scene"));
        return r;
    }

    [Fact]
    public void PanoramicScreensInOctahedronModeTakeTheOctahedralMeshes()
    {
        TestStart.Splash();
        // The play setting is shared, so quality and mesh mode are put back in finally.
        PlaySetting ps = MovieMgr.Instance.CurrentPlaySetting;
        // An 8K stream is flagged "oct" for its quality, as the address translation does.
        string quality = ps.CurrentQuality;
        ps.CurrentQuality = "HD";
        // VideoMeshMode is keyed by quality, so HD streams take the octahedral mesh.
        ps.VideoMeshMode["HD"] = ModelMode.CM_OCTAHEDRON;
        try
        {
            var sphere = new GameObject("Sphere");
            sphere.SetActive(false);
            sphere.AddComponent<MeshFilter>();
            CinemaPanoScreen pano = sphere.AddComponent<CinemaPanoScreen>();
            pano.cinemaScreen = sphere.AddComponent<MeshRenderer>();
            pano.space = SpaceMode.SM_Pano;
            // Activating the sphere runs the screen's startup, which builds the mesh.
            sphere.SetActive(true);

            Mesh octahedron = sphere.GetComponent<MeshFilter>().mesh;
            // 30 vertices for 10 triangles means each triangle has its own 3 vertices (10 × 3 =
            // 30), with none shared.
            Assert.Equal(30, octahedron.vertices.Length);
            Assert.Equal(10, octahedron.triangles.Length / 3);
            Assert.Equal(30, octahedron.uv.Length);
            Assert.All(octahedron.uv, uv => Assert.True(uv.x >= 0f && uv.x <= 1f && uv.y >= 0f && uv.y <= 1f));
            Assert.Equal(new Vector2(0.75f, 0.5f), octahedron.uv[2]);
            // The top vertex sits at √2 ≈ 1.414214, scaled by 1.005, compared to 4 decimals.
            Assert.Equal(1.414214f * 1.005f, octahedron.vertices[0].y, 4);
            Assert.Equal(new Vector3(0f, 180f, 180f), sphere.transform.rotation.eulerAngles);

            var half = new GameObject("SemiSphereLR");
            half.SetActive(false);
            CinemaSemisphereScreenLR lr = half.AddComponent<CinemaSemisphereScreenLR>();
            lr.leftScreen = Eye(half.transform, "Left");
            lr.rightSceen = Eye(half.transform, "Right");
            half.SetActive(true);
            // ResetMesh is called on its own to build the half-sphere meshes in this mode.
            lr.ResetMesh();

            Mesh left = lr.leftScreen.GetComponent<MeshFilter>().mesh, right = lr.rightSceen.GetComponent<MeshFilter>().mesh;
            // Each eye gets 18 vertices for 6 triangles. The left eye samples u from 0.5 to 1 and
            // the right eye u from 0 to 0.5.
            Assert.Equal(18, left.vertices.Length);
            Assert.Equal(6, right.triangles.Length / 3);
            Assert.All(left.uv, uv => Assert.InRange(uv.x, 0.5f, 1f));
            Assert.All(right.uv, uv => Assert.InRange(uv.x, 0f, 0.5f));
            // The eye's UVs already pick its half of the frame, so the texture scale stays (1, 1).
            Assert.Equal(new Vector2(1f, 1f), lr.leftScreen.material.mainTextureScale);
        }
        finally
        {
            // Runs even when an assertion fails, so later tests see the setting as it was.
            ps.VideoMeshMode.Remove("HD");
            ps.CurrentQuality = quality;
        }
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void TheHomeRoomsEffectsRunOnTheEngine()
    {
        TestStart.Splash();
        // Both objects exist before the room is activated.
        new GameObject("VRPlayer").AddComponent<VRPlayer>();
        new GameObject("eyePosition").transform.position = new Vector3(0f, 1.6f, 0f);
        var room = new GameObject("Room");
        // Inactive until every field is filled, then activated in one step.
        room.SetActive(false);
        MeshRenderer walls = room.AddComponent<MeshRenderer>();
        walls.sharedMaterial = new Material(Shader.Find("VROne/Scene"));
        TimeOfDay time = room.AddComponent<TimeOfDay>();
        time.Speed = 10f;
        time.Day = TestStart.Child(room.transform, "Day").gameObject;
        Lit(time.Day.transform, "Sun");
        time.Night = TestStart.Child(room.transform, "Night").gameObject;
        Lit(time.Night.transform, "Moon");
        GameObject lamp = TestStart.Child(room.transform, "Lamp").gameObject;
        time.HideObjects = new[] { lamp };
        // There is no AddComponent for it here: once TimeOfDay is added, the room already carries
        // an ISceneManager.
        ISceneManager places = room.GetComponent<ISceneManager>();
        places.Speed = 20f;
        places.paths = new[] { TestStart.Child(room.transform, "Sofa").gameObject, TestStart.Child(room.transform, "Balcony").gameObject };
        // The balcony spot, where the rig must stand after the first move.
        places.paths[1].transform.position = new Vector3(5f, 0f, 2f);
        GameObject cushions = TestStart.Child(room.transform, "Cushions").gameObject, plants = TestStart.Child(room.transform, "Plants").gameObject;
        // At start the rig is on the sofa (path 0). Plants are hidden and cushions shown there, so
        // path 0 counts as indoors.
        places.needBeHidedWhenInHouse = new[] { plants };
        places.needBeHidedWhenOutDoor = new[] { cushions };
        MeshRenderer floor = Lit(room.transform, "Floor");
        DynamicReflectMap reflect = floor.gameObject.AddComponent<DynamicReflectMap>();
        reflect.screenlight = TestStart.Child(room.transform, "ScreenLight").gameObject;
        MeshRenderer glass = Lit(room.transform, "Glass");
        glass.gameObject.AddComponent<DynamicCubeMap>();
        MeshRenderer sea = Lit(room.transform, "Sea");
        sea.gameObject.AddComponent<Sea>();
        GameObject globe = TestStart.Child(room.transform, "Globe").gameObject;
        // After SphereMirror runs, each u becomes 1 − u: 0.2, 0.9 and 0.5 turn into 0.8, 0.1 and
        // 0.5, as checked further down.
        Mesh globeMesh = new Mesh { vertices = new Vector3[3], uv = new[] { new Vector2(0.2f, 0.1f), new Vector2(0.9f, 0.5f), new Vector2(0.5f, 1f) }, triangles = new[] { 0, 1, 2 } };
        globe.AddComponent<MeshFilter>().mesh = globeMesh;
        globe.AddComponent<SphereMirror>();
        // 0.7 ends up as the skybox's _AtmosphereThickness.
        room.AddComponent<scenescript>().thickness = 0.7f;
        Transform screen = TestStart.Child(room.transform, "Screen");
        // Starts 9 units ahead; the rotation message below rescales the screen and moves it.
        screen.position = new Vector3(0f, 2f, 9f);
        screen.gameObject.AddComponent<AutoScaleScreen>();
        GameObject menu = TestStart.Child(room.transform, "Menu").gameObject;
        menu.AddComponent<RotateCameraCurvel>();
        room.AddComponent<MaskManager>();
        GameObject hover = TestStart.Child(room.transform, "Hover").gameObject;
        hover.AddComponent<MeshFilter>();
        MaskMesh mask = hover.AddComponent<MaskMesh>();
        RectTransform label = TestStart.Child(room.transform, "Label").gameObject.AddComponent<RectTransform>();
        label.gameObject.AddComponent<MeshRenderer>();
        GameObject rig = RallaLia.VrInterface.GetMain();

        // Activation starts every component at once; three frames let their startup finish.
        room.SetActive(true);
        PlayerLoop.RunFrames(3);

        Assert.Same(places.paths[0].transform, rig.transform.parent);
        Assert.True(cushions.activeSelf);
        Assert.False(plants.activeSelf);
        // _Type reads 2 for day and 3 for night.
        Assert.Equal(2f, walls.sharedMaterial.GetFloat("_Type"));
        // The fade quad is a child of the head named "ScreenMask" and is hidden at rest.
        Transform fade = RallaLia.VrInterface.GetHead().transform.Find("ScreenMask");
        Assert.NotNull(fade);
        Assert.Equal("VROne/ScreenMask", fade.GetComponent<MeshRenderer>().sharedMaterial.shader.name);
        Assert.False(fade.gameObject.activeSelf);
        Assert.Equal(new[] { 0.8f, 0.1f, 0.5f }, System.Array.ConvertAll(globe.GetComponent<MeshFilter>().mesh.uv, uv => (float)System.Math.Round(uv.x, 4)));
        Assert.Equal(0.7f, RenderSettings.skybox.GetFloat("_AtmosphereThickness"));
        Assert.NotNull(glass.sharedMaterial.GetTexture("_ReflectTex"));
        Assert.NotNull(sea.sharedMaterial.GetTexture("_ReflectTex"));

        // The move shows the fade, then hides it, and parents the rig under the next spot at (5,
        // 0, 2), where cushions hide and plants show.
        time.Clickflybear(null);
        Assert.True(PlayerLoop.RunUntil(() => fade.gameObject.activeSelf, 1f));
        Assert.True(PlayerLoop.RunUntil(() => !fade.gameObject.activeSelf, 3f));
        Assert.Same(places.paths[1].transform, rig.transform.parent);
        Assert.Equal(new Vector3(5f, 0f, 2f), rig.transform.position);
        Assert.Equal(0, places.Position);
        Assert.False(cushions.activeSelf);
        Assert.True(plants.activeSelf);

        // A click on the lamp turns night on, switching Day and Night and the walls' _Type.
        time.ClickYuanQuan(lamp);
        Assert.True(PlayerLoop.RunUntil(() => !time.DayFlag, 3f));
        Assert.True(time.Night.activeSelf);
        Assert.False(time.Day.activeSelf);
        Assert.Equal(3f, walls.sharedMaterial.GetFloat("_Type"));

        // InitAnim receives the screen first. LightOff then gives the floor a reflection texture
        // and shows the screen light, and LightOn hides it again.
        NotificationCenter.GetInstance().PostNotification(NotificationType.InitAnim, screen.gameObject);
        NotificationCenter.GetInstance().PostNotification(NotificationType.LightOff);
        Assert.NotNull(floor.sharedMaterial.GetTexture("_ReflectTex"));
        Assert.True(reflect.screenlight.activeSelf);
        NotificationCenter.GetInstance().PostNotification(NotificationType.LightOn);
        Assert.True(reflect.LightFlag);
        Assert.False(reflect.screenlight.activeSelf);
        // The glass's _NowTime grows frame by frame until it passes 0.5.
        Assert.True(PlayerLoop.RunUntil(() => glass.sharedMaterial.GetFloat("_NowTime") > 0.5f, 3f));

        // The message carries "width&height". For 1920 by 1080 the width scale is 37.5, the height
        // 37.5 × 1080 / 1920 ≈ 21.094, and z becomes 9 / (1920 / 1080) = 5.0625.
        NotificationCenter.GetInstance().PostNotification((ushort)NotificationEventID.SCREEN_ROTATION, "1920&1080");
        Assert.Equal(37.5f, screen.localScale.x, 3);
        Assert.Equal(37.5f * 1080f / 1920f, screen.localScale.y, 3);
        Assert.Equal(9f / (1920f / 1080f), screen.localPosition.z, 3);

        // Pitch 20 and yaw 90. The menu must face along the head's yaw alone, so its forward has
        // no y part.
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(20f, 90f, 0f));
        // The menu turns with the head's yaw only (the rig stands turned by its spot).
        Transform head = RallaLia.VrInterface.GetHead().transform;
        Assert.True(PlayerLoop.RunUntil(() => (menu.transform.forward - Quaternion.Euler(0f, head.rotation.eulerAngles.y, 0f) * Vector3.forward).magnitude < 0.02f, 3f));
        Assert.Equal(0f, menu.transform.forward.y, 3);
        // Levels the head again for the steps and tests that follow.
        GvrViewer.Instance.SetHeadOrientation(Quaternion.identity);

        label.sizeDelta = new Vector2(4f, 2f);
        // A 4 by 2 label gives a quad of 4 vertices and 2 triangles.
        mask.SetRectMesh(label);
        Assert.Equal(4, hover.GetComponent<MeshFilter>().mesh.vertices.Length);
        Assert.Equal(2, hover.GetComponent<MeshFilter>().mesh.triangles.Length / 3);

        var model = new GameObject("Model");
        // Inactive until the child body exists, so ModelEffect finds it when it starts.
        model.SetActive(false);
        Lit(model.transform, "Body");
        model.AddComponent<ModelEffect>();
        model.SetActive(true);
        // The body's shader is swapped over frames, and the floor ends with two materials.
        Assert.True(PlayerLoop.RunUntil(() => model.GetComponentInChildren<MeshRenderer>().material.shader.name == "VROne/ReflectModel", 5f));
        Assert.Equal(2, floor.materials.Length);
        Assert.Empty(TestStart.Exceptions);
    }
    [Fact]
    public void TheSceneListPagesAfterTheImaxSlotAndItsArrowsStopAtTheEnds()
    {
        TestStart.Splash();
        // Built on its own, with no film or scene load, so only the list and paging are under
        // test.
        MovieSceneSelectionPage page = SelectionPage(out CinemaSceneManager scenes);
        page.gameObject.SetActive(true);
        Assert.True(PlayerLoop.RunUntil(() => scenes.PageNumText.text == "1/2", 5f));
        Assert.Equal(6, System.Array.FindAll(scenes.ContentGame, c => c.gameObject.activeSelf).Length);

        // Page 2 uses slot 0 alone for the subway theatre and hides the other five slots. The
        // right arrow turns off and the left arrow on.
        scenes.ClickRight();

        Assert.Equal("2/2", scenes.PageNumText.text);
        Assert.True(scenes.ContentGame[0].shadowGame.activeSelf);
        Assert.Equal(new[] { true, false, false, false, false, false }, System.Array.ConvertAll(scenes.ContentGame, c => c.gameObject.activeSelf));
        Assert.Equal("地铁影院(13M)", scenes.ContentGame[0].TxtSceneName.text);
        Assert.Equal(SpaceMode.SM_SUBWAY, scenes.ContentGame[0].space);
        Assert.False(scenes.RightButton.interactable);
        Assert.True(scenes.LeftButton.interactable);
        // On the last page a further right click keeps "2/2".
        scenes.ClickRight();
        Assert.Equal("2/2", scenes.PageNumText.text);

        // Back on page 1, slot 0 is IMAX again and its shadow is hidden.
        scenes.ClickLeft();

        Assert.Equal("1/2", scenes.PageNumText.text);
        Assert.Equal("IMax影院", scenes.ContentGame[0].TxtSceneName.text);
        Assert.Equal(SpaceMode.SM_IMAX, scenes.ContentGame[0].space);
        Assert.False(scenes.ContentGame[0].shadowGame.activeSelf);
        Assert.False(scenes.LeftButton.interactable);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void OnlyATheatreSavedAsTheSpaceIsUsedForPlainFilms()
    {
        // No splash is needed: only PlayerPrefs and MovieHelper are used.
        PlayerPrefs.SetInt("SpaceMode", (int)SpaceMode.SM_GALLEY);
        // A side-by-side 3D film still takes the saved gallery theatre.
        MovieHelper.GetFormatMode("PLANE_3D_LR", VideoFrom.Lewo, out FormatMode format, out SpaceMode space);
        Assert.Equal(FormatMode.FM_3DLR, format);
        Assert.Equal(SpaceMode.SM_GALLEY, space);
        // A 360 film ignores the saved theatre and goes to Pano.
        MovieHelper.GetFormatMode("360_2D", VideoFrom.Lewo, out format, out space);
        Assert.Equal(SpaceMode.SM_Pano, space);

        // A saved Pano is not a theatre, so a flat film falls back to IMAX.
        PlayerPrefs.SetInt("SpaceMode", (int)SpaceMode.SM_Pano);
        MovieHelper.GetFormatMode("PLANE_2D", VideoFrom.Lewo, out format, out space);
        Assert.Equal(SpaceMode.SM_IMAX, space);
    }
    [Fact]
    public void TheLastButtonTakesAnInteractiveFilmBackToTheParentBranchAtItsTipTime()
    {
        TestStart.Splash();
        InteractScene();
        // The static parent stack is emptied so the last button starts hidden.
        CinemaInteractManager.parentCode.Clear();
        ShopWindowModel.Instance.GetDynamicProgramDetail("drama-2", d => MovieMgr.Instance.PlayVideo(((CinemaInteractData)d).GetDetail()));
        Assert.True(PlayerLoop.RunUntil(() => SceneManager.GetActiveScene().name == "new_theater", 5f));
        // window is null until the scene handler runs, so it is checked before activeSelf.
        Assert.True(PlayerLoop.RunUntil(() => window != null && window.activeSelf, 8f));
        // Reads the titles of the cards now under CommonRoot.
        string[] Titles() => System.Array.ConvertAll(manager.CommonRoot.GetComponentsInChildren<CinemaInteractItem>(), c => c.txtName.text);
        Assert.Equal(new[] { "进门", "离开" }, Titles());

        // The first card leads to branch s1.
        manager.CommonRoot.GetComponentsInChildren<CinemaInteractItem>()[0].OnItemClick();
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.m_strFileName == "http://media.example/drama-2-s1.mp4", 8f));
        Assert.True(PlayerLoop.RunUntil(() => window.activeSelf, 8f));
        // The titles change over frames once s1's choices arrive.
        Assert.True(PlayerLoop.RunUntil(() => Titles().Length == 2 && Titles()[0] == "上楼", 2f));
        Assert.Equal("上楼还是下楼？", manager.TitleTip.text);
        // With s0 now on the parent stack, the last button shows.
        Assert.True(manager.BtnLastPlay.activeSelf);

        // Goes back to s0, resuming at or after 4000, pops the stack empty and shows s0's choices
        // again without the last button.
        manager.ClickLastPlay();

        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.m_strFileName == "http://media.example/drama-2-s0.mp4"
            && CinemaPlayer.Instance.AndroidPlugin.GetCurrentState() == MEDIAPLAYER_STATE.PLAYING, 8f));
        Assert.True(PlayerLoop.RunUntil(() => CinemaPlayer.Instance.AndroidPlugin.GetSeekPosition() >= 4000, 3f));
        Assert.Equal("s0", CinemaInteractManager.cCode);
        Assert.Empty(CinemaInteractManager.parentCode);
        Assert.True(PlayerLoop.RunUntil(() => window.activeSelf && Titles().Length == 2 && Titles()[0] == "进门", 3f));
        Assert.False(manager.BtnLastPlay.activeSelf);
        Assert.Empty(TestStart.Exceptions);
    }
}
