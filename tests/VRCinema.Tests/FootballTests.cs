/*
 * Starts the app as the launcher does, by sending a start message into the plugin interface, with
 * every prefab and scene it asks for registered on the PlayerLoop. The tests then check live and
 * replay playback, camera-slot switching and director pushes. MatchTest clears what a launch
 * leaves in static state before EngineTest restores the statics. The static Launch is shared with
 * other test classes: it writes a bundle manifest file, declines the manifest dialog and returns
 * when a scene has finished loading. Push delivers pushes through the same message route, and Set
 * and Url reach private fields by reflection.
 */
using System;
using System.IO;
using System.Linq;
using SoccerVR;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using VideoPlayer;
using Xunit;
using static SoccerTests;

/// Watching a match in SoccerVR: the launcher opens the football scene of a match, its stream plays,
/// camera slots switch and the director's pushes reach it.
/// A test that starts SoccerVR: it leaves the match, the framework and the launcher's listeners behind it.
public abstract class MatchTest : EngineTest
{
    /// <summary>
    /// Unloads the scene and destroys the application singleton first, then runs one frame so
    /// deferred Destroy calls take effect. Only after that are the static hooks and dispatcher
    /// listeners cleared and the base restores the statics.
    /// </summary>
    public override void Dispose()
    {
        if (SoccerVR.SceneManager.CurScene != null)
            SoccerVR.SceneManager.CurScene.Unload();
        RallaLia.VRApplication.Destroysingleton();
        PlayerLoop.RunFrames(1);
        RallaLia.VRApplication.ChangeFirstScene = null;
        SoccerVR.SceneManager.CurScene = null;
        PluginManager.Dispather.ClearAll();
        base.Dispose();
    }
}

public class FootballTests : MatchTest
{
    GlobalUIManager dialog;
    SceneFootball football;
    SceneWelcome welcome;

    /// Sets a field as the Inspector would.
    internal static void Set(object target, string field, object value)
    {
        // Instance fields only, public or private; a misspelt name makes GetField return null, and
        // the call then throws NullReferenceException.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    internal static void Window<T>(Action<T> build) where T : UIWindow
    {
        // Registers a factory under Prefabs/Windows/ plus the type name; each load builds a new
        // window, and build fills its serialized fields before the object is returned.
        PlayerLoop.Prefabs["Prefabs/Windows/" + typeof(T).Name] = () =>
        {
            var go = new GameObject(typeof(T).Name, typeof(RectTransform));
            T window = go.AddComponent<T>();
            build(window);
            return go;
        };
    }

    /// <summary>
    /// Two distinct sprites, so a button's state is read from which one is its override sprite.
    /// </summary>
    static readonly Sprite Normal = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
    static readonly Sprite Selected = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);

    /// The football scene's window prefabs with their Inspector fields.
    internal static void Windows()
    {
        // Windows the football scene loads by type name; each build wires the fields its window
        // reads.
        Window<VideoLoadingWindow>(w => Set(w, "Loading", Add<RectTransform>(w.transform, "Loading")));
        ArchSliderTests.Windows();
        Window<NavigationWindow>(w =>
        {
            Set(w, "navigation", Add<RectTransform>(w.transform, "Navigation").gameObject);
            Set(w, "exit", Add<Button>(w.transform, "Exit").gameObject);
        });
        Window<SettingWindow>(w => Set(w, "valueText", Add<Text>(w.transform, "Value")));
        Window<PlayerInfoWindow>(w =>
        {
            Set(w, "detailWindow", Add<PlayerDetailWindow>(w.transform, "Detail"));
            Set(w, "team_1", Add<RectTransform>(w.transform, "Team-1").gameObject);
            Set(w, "team_2", Add<RectTransform>(w.transform, "Team-2").gameObject);
        });
        Window<StatisticWindow>(w =>
        {
            Set(w, "page_1", Add<RectTransform>(w.transform, "Page-1").gameObject);
            Set(w, "page_2", Add<RectTransform>(w.transform, "Page-2").gameObject);
        });
        // The picture-in-picture screen of the spider camera.
        Func<GameObject> screen = () => { var go = new GameObject("SpiderCamera_Screen"); go.AddComponent<VideoRendererVirtualScreen>(); return go; };
        // Registered under both path separators, so either spelling of the path finds the same
        // factory.
        PlayerLoop.Prefabs["Prefabs\\SceneFootball\\VirtualScreen\\SpiderCamera_Screen"] = screen;
        PlayerLoop.Prefabs["Prefabs/SceneFootball/VirtualScreen/SpiderCamera_Screen"] = screen;
        Window<VideoProgressWindow>(w =>
        {
            w.Progress = Add<Slider>(w.transform, "Progress");
            w.CurTime = Add<Text>(w.transform, "CurTime");
            w.TotalTime = Add<Text>(w.transform, "TotalTime");
        });
    }

    /// The scene's camera-angle panel, opened once the match shows: a button a camera.
    ChannelTrigger[] OpenViewPositions()
    {
        // Built inactive so that ViewPositionChoose and the triggers get their fields before Awake
        // and OnEnable run; activating the panel at the end runs those handlers with everything
        // set.
        GameObject panel = Add<RectTransform>(football.UIRoot.transform, "ViewPositions").gameObject;
        panel.SetActive(false);
        ViewPositionChoose choose = panel.AddComponent<ViewPositionChoose>();
        Set(choose, "normarSprite", Normal);
        Set(choose, "selectedSprite", Selected);
        // One trigger per slot, named after it; the Image and SpriteAnimation each trigger uses
        // are added and assigned here.
        foreach (VisualBackgroundType slot in new[] { VisualBackgroundType.Public, VisualBackgroundType.Spidercam, VisualBackgroundType.SlideCamera })
        {
            ChannelTrigger trigger = Add<ChannelTrigger>(choose.transform, slot.ToString());
            Set(trigger, "cameraSlot", slot);
            Set(trigger, "targetSprite", trigger.gameObject.AddComponent<Image>());
            Set(trigger, "anim", trigger.gameObject.AddComponent<SpriteAnimation>());
        }
        panel.SetActive(true);
        // One frame for the panel to apply the current slots, including hiding buttons for slots
        // the match lacks.
        PlayerLoop.RunFrames(1);
        // Passing true also returns the triggers hidden because their slot is missing.
        return panel.GetComponentsInChildren<ChannelTrigger>(true);
    }

    /// The launcher starts SoccerVR with its start parameters; the device holds the launcher's cached
    /// bundle manifest. Returns once the football scene has loaded (or the welcome scene, when the
    /// parameters lead there).
    void Launch(string json)
    {
        // Keeps the dialog manager, and whichever scene loads, in fields for the asserts.
        dialog = Launch(PersistentPath, json, scene => football = scene, scene => welcome = scene);
    }

    /// The same for any test: `loaded` is given the football scene's root object when it loads, to add
    /// the scene's own objects.
    internal static GlobalUIManager Launch(string persistentPath, string json, Action<SceneFootball> loaded, Action<SceneWelcome> welcomeLoaded = null)
    {
        TestStart.Splash();
        // A match's stream runs 90 minutes.
        EasyMovieTexture.Length = 90 * 60 * 1000;
        string dir = Path.Combine(persistentPath, "AssetBundles");
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, "Android"), new byte[] { 1 });
        GlobalUIManager dialog = Dialog();
        Windows();
        // Each scene name maps to a callback that builds that scene's root object when the app
        // loads it.
        PlayerLoop.Scenes["SoccerVRSplash"] = scene => new GameObject("SoccerVRSplash").AddComponent<VRSplash>();
        PlayerLoop.Scenes["SoccerVR/Scenes/Welcome"] = scene =>
        {
            SceneWelcome welcome = new GameObject("Welcome").AddComponent<SceneWelcome>();
            welcomeLoaded?.Invoke(welcome);
        };
        PlayerLoop.Scenes["SoccerVR/Scenes/Football"] = scene =>
        {
            // The camera-slot environment gets its three VIP anchors; the spider camera's
            // picture-in-picture screen is later parented to one of them.
            SceneFootball football = new GameObject("Football").AddComponent<SceneFootball>();
            CameraSlotEnv env = new GameObject("CameraSlotEnv").AddComponent<CameraSlotEnv>();
            env.VIP_YaoBi = new GameObject("VIP_YaoBi");
            env.VIP_DianTu = new GameObject("VIP_DianTu");
            env.VIP_FeiMao = new GameObject("VIP_FeiMao");
            football.CameraSlotEnv = env;
            // The test's callback runs last, so its objects join a scene whose camera environment
            // is already wired.
            loaded(football);
        };

        // Fields are separated by '^', and the JSON start parameters come last, after an empty
        // field.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startSoccerVR^^" + json);
        // No asset manifest is served: go on without it.
        Assert.True(PlayerLoop.RunUntil(() => dialog.Dialog.activeSelf, 10f));
        // After Cancel, the wait requires the loader to have finished, not only that a current
        // scene has been set.
        Click(dialog.CancelButton);
        Assert.True(PlayerLoop.RunUntil(() => SoccerVR.SceneManager.CurScene != null && !SoccerVR.SceneManager.IsLoading, 10f));
        return dialog;
    }

    /// The provider of saved data keeps the device's folder from its first use; each test has its own.
    internal static void SavedDataFolder(string persistentPath)
    {
        // Must be called before the launch so that the match data is read from this test's VRData
        // folder.
        typeof(NORTAZOLocalPullProvider).GetField("DirRootPath", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, Path.Combine(persistentPath, "VRData"));
    }

    static string Url(IVideoPlayer player)
    {
        // Only a VideoPlayerLauncherPlayer has this field; for any other player type, GetValue
        // throws.
        return (string)typeof(VideoPlayerLauncherPlayer).GetField("url", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(player);
    }

    internal static void Push(string path, string data)
    {
        // The data is spliced in unescaped, so a string payload must carry its own quotes, as the
        // GameState pushes do; Ts is always -1.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "PersistConnectionOnReceive^{\"msg_data\":{\"business_data\":{\"Path\":\"" + path + "\",\"Ts\":-1,\"Data\":" + data + "}}}");
    }

    [Fact]
    public void ALiveMatchPlaysItsPublicStreamUntilTheGameEndsAndGoesBackToWelcome()
    {
        Launch("{\"behaviour\":\"live://live?MatchID=7\",\"defaultSlot\":\"Public\",\"currentProgress\":0}");
        Assert.Same(football, SoccerVR.SceneManager.CurScene);
        Assert.Equal(LivingStatus.Living, football.Status);
        Assert.True(VRManager.UserCtrl.ResetActive);
        // The slot is chosen after the scene has loaded, so it is polled.
        Assert.True(PlayerLoop.RunUntil(() => football.CameraSlot.GetCurCameraSlot() != null, 2f));
        Assert.Equal("Public", football.CameraSlot.GetCurCameraSlot().Name);
        IVideoPlayer player = football.Player.VideoInterface.VideopPlayer;
        Assert.Equal("http://live.soccer.example/7/public.m3u8", Url(player));
        Assert.True(PlayerLoop.RunUntil(() => player.CurState() == PlayState.PLAYING, 3f));
        // The public slot plays on the 360 sphere renderer, while the spider camera later uses the
        // 180 one.
        Assert.IsType<VideoRendererSphere360>(football.Player.VideoInterface.VideoRenderer);
        Assert.True(football.UIRoot.GetComponentInChildren<NavigationWindow>().gameObject.activeSelf);
        // A live match has no progress window at all: even inactive windows are searched.
        Assert.Null(football.UIRoot.GetComponentInChildren<VideoProgressWindow>(true));

        // A running game state opens nothing; only AfterTheGame brings up the end dialog.
        Push("Data/GameInformation/RealTime/Push/CurrentTime/GameState", "\"SecondHalf\"");
        PlayerLoop.RunFrames(3);
        Assert.False(dialog.Dialog.activeSelf);
        Push("Data/GameInformation/RealTime/Push/CurrentTime/GameState", "\"AfterTheGame\"");
        Assert.True(PlayerLoop.RunUntil(() => dialog.Dialog.activeSelf, 2f));
        Assert.Equal(Localization.Get(R.Lang.EndMatch), dialog.Message.text);
        Click(dialog.OkButton);
        // OK leads to the welcome scene, whose load callback fills the welcome field.
        Assert.True(PlayerLoop.RunUntil(() => welcome != null && SoccerVR.SceneManager.CurScene == welcome && !SoccerVR.SceneManager.IsLoading, 5f));
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void AReplayPlaysItsRecordingFromTheLaunchersProgressWithAProgressBar()
    {
        // currentProgress is in milliseconds, so 30000 starts the replay 30 seconds in; the
        // position must land between 30000 and 35000.
        Launch("{\"behaviour\":\"replay://replay?MatchID=7\",\"defaultSlot\":\"Public\",\"currentProgress\":30000}");
        Assert.Equal(LivingStatus.Review, football.Status);
        Assert.True(PlayerLoop.RunUntil(() => football.CameraSlot.GetCurCameraSlot() != null, 2f));
        IVideoPlayer player = football.Player.VideoInterface.VideopPlayer;
        Assert.Equal("http://vod.soccer.example/7/public.mp4", Url(player));
        Assert.True(PlayerLoop.RunUntil(() => player.CurPos() >= 30000, 3f));
        Assert.True(player.CurPos() < 35000);
        VideoProgressWindow progress = football.UIRoot.GetComponentInChildren<VideoProgressWindow>();
        // Any time text from 00:00:30 to 00:00:39 passes.
        Assert.True(PlayerLoop.RunUntil(() => progress.CurTime.text.StartsWith("00:00:3"), 2f));
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void AMatchWithoutAPublicCameraSlotIsRefusedWithItsMessage()
    {
        // The device's saved data of the match, read instead of the service: the match's data with
        // only the spider camera.
        var match = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(TestStart.Server.DataDir, "soccer.json")));
        var initial = match["GameInformation"]["Initial"];
        // Index 0 is removed from both arrays, leaving the match's other camera.
        initial["CameraSlot"].AsArray().RemoveAt(0);
        initial["VideoStream"].AsArray().RemoveAt(0);
        SavedDataFolder(PersistentPath);
        string dir = Path.Combine(PersistentPath, "VRData", "MatchID=7");
        Directory.CreateDirectory(dir);
        // Each path becomes a success response around that node, written to a file named after the
        // path with dots. For example, GameInformation/Initial becomes
        // Data.GameInformation.Initial.json.
        foreach (string path in new[] { "GameInformation/Initial", "GameInformation/RealTime/Pull_Push/TeamInformation", "GameInformation/RealTime/Pull_Push/TeamPlayerInformation",
            "GameInformation/RealTime/Pull/Statistic", "GameInformation/RealTime/Pull/Scoreboard" })
        {
            System.Text.Json.Nodes.JsonNode node = match;
            // Walks the match JSON one key per path segment.
            foreach (string key in path.Split('/'))
                node = node[key];
            File.WriteAllText(Path.Combine(dir, "Data." + path.Replace('/', '.') + ".json"), "{\"Code\":200,\"Msg\":\"success\",\"Data\":" + node.ToJsonString() + "}");
        }
        // The default slot is the spider camera, which the match still has, yet the launch is
        // refused.
        Launch("{\"behaviour\":\"live://live?MatchID=7\",\"defaultSlot\":\"Spidercam\",\"currentProgress\":0}");

        Assert.True(PlayerLoop.RunUntil(() => dialog.Dialog.activeSelf, 2f));
        Assert.Equal(Localization.Get(R.Lang.NoPublicCameraSlot), dialog.Message.text);
        // No player is created for a refused match.
        Assert.Null(football.Player);
        Click(dialog.OkButton);
        Assert.True(PlayerLoop.RunUntil(() => welcome != null && SoccerVR.SceneManager.CurScene == welcome, 5f));
    }

    [Fact]
    public void GazingAtTheSpiderCameraSwitchesToItsStreamWithAFadeAndAPictureInPictureAndBackReturns()
    {
        Launch("{\"behaviour\":\"live://live?MatchID=7\",\"defaultSlot\":\"Public\",\"currentProgress\":0}");
        Assert.True(PlayerLoop.RunUntil(() => football.CameraSlot.GetCurCameraSlot() != null, 2f));
        string left = null, entered = null;
        // Records the names of the slot left and the slot entered on each switch.
        Action<object> heard = o => { var args = (Event_OnSwitchArgs)o; left = args.lst.Name; entered = args.cur.Name; };
        football.Events.AddListener(SceneFootball.Event_OnSlotSwitch, heard);
        ChannelTrigger[] triggers = OpenViewPositions();
        ChannelTrigger spider = triggers.First(t => t.CameraSlot == VisualBackgroundType.Spidercam);
        // The match has no slide camera: its button is hidden.
        Assert.False(triggers.First(t => t.CameraSlot == VisualBackgroundType.SlideCamera).gameObject.activeSelf);
        // The public slot is current, so its button shows the selected sprite.
        Assert.Same(Selected, triggers.First(t => t.CameraSlot == VisualBackgroundType.Public).GetComponent<Image>().overrideSprite);

        // The click switches at once: the switch event has already been heard when the next line
        // runs.
        Click(spider);
        Assert.Equal("Public", left);
        Assert.Equal("Spidercam", entered);
        Assert.Same(Selected, spider.GetComponent<Image>().overrideSprite);
        VideoInterface video = football.Player.VideoInterface;
        Assert.Equal("http://live.soccer.example/7/spidercam.m3u8", Url(video.VideopPlayer));
        Assert.IsType<VideoRendererSphere180>(video.VideoRenderer);
        Assert.Same(football.CameraSlotEnv.VIP_FeiMao.transform, video.VitrualScreen.transform.parent);
        // The screen samples a quarter of the texture's width and 540 / 1920 = 0.28125 of its
        // height.
        Assert.Equal(new Vector2(0.25f, 540f / 1920f), video.VitrualScreen.GetMaterial().mainTextureScale);
        TransitionFade fade = UnityEngine.Object.FindObjectOfType<TransitionFade>();
        Assert.NotNull(fade);
        // The fade first reaches full opacity, then clears, before the new stream is checked for
        // playback.
        Assert.True(PlayerLoop.RunUntil(() => fade.GetComponent<CanvasGroup>().alpha == 1f, 2f));
        Assert.True(PlayerLoop.RunUntil(() => fade.GetComponent<CanvasGroup>().alpha == 0f, 2f));
        Assert.True(PlayerLoop.RunUntil(() => video.VideopPlayer.CurState() == PlayState.PLAYING, 3f));

        // Back from a camera goes to the public view first.
        Singleton<RallaLia.UI.ContextManager>.Instance.OnBack();
        Assert.Equal("Spidercam", left);
        Assert.Equal("Public", entered);
        Assert.Equal("http://live.soccer.example/7/public.m3u8", Url(video.VideopPlayer));
        // The picture-in-picture screen is gone once the view is back on the public slot.
        Assert.Null(video.VitrualScreen);
        football.Events.RemoveListner(SceneFootball.Event_OnSlotSwitch, heard);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void TheDirectorsChangeOfCameraSlotsGoesBackToThePublicViewAndReloadsTheSlots()
    {
        Launch("{\"behaviour\":\"live://live?MatchID=7\",\"defaultSlot\":\"Spidercam\",\"currentProgress\":0}");
        Assert.True(PlayerLoop.RunUntil(() => football.CameraSlot.GetCurCameraSlot() != null, 2f));
        Assert.Equal(VisualBackgroundType.Spidercam, football.CameraSlot.CurVisualBackground);
        ChannelTrigger spider = OpenViewPositions().First(t => t.CameraSlot == VisualBackgroundType.Spidercam);
        Assert.Same(Selected, spider.GetComponent<Image>().overrideSprite);
        // Counts the initial-data pulls made so far, so the test can show that the director push
        // causes exactly one more.
        int pulls = TestStart.Server.Received.Count(r => r.Path == "/sport/Data/GameInformation/Initial");
        bool refreshed = false;
        Action<object> onRefresh = o => refreshed = true;
        // The handler only flags that the slots were refreshed.
        football.Events.AddListener(FootballCameraSlot.ON_REFRESH_SLOTS, onRefresh);

        Push("Data/GameInformation/RealTime/Push/Director", "{\"ChangeCameraSlot\":true}");
        // The refresh event arrives after the scene has already dropped to the public view, which
        // the asserts below rely on.
        Assert.True(PlayerLoop.RunUntil(() => refreshed, 2f));
        // Only the public camera is left until the slots come again.
        Assert.Equal(VisualBackgroundType.Public, football.CameraSlot.CurVisualBackground);
        Assert.Equal("http://live.soccer.example/7/public.m3u8", Url(football.Player.VideoInterface.VideopPlayer));
        Assert.False(spider.gameObject.activeSelf);
        Assert.Null(football.CameraSlot.GetSlot(VisualBackgroundType.Spidercam));

        // The reloaded slots arrive after the new pull, within five seconds.
        Assert.True(PlayerLoop.RunUntil(() => football.CameraSlot.GetSlot(VisualBackgroundType.Spidercam) != null, 5f));
        Assert.Equal(pulls + 1, TestStart.Server.Received.Count(r => r.Path == "/sport/Data/GameInformation/Initial"));
        Assert.True(spider.gameObject.activeSelf);
        // The view stays on the public slot after the reload; the earlier spider-camera view is
        // not restored.
        Assert.Equal(VisualBackgroundType.Public, football.CameraSlot.CurVisualBackground);
        football.Events.RemoveListner(FootballCameraSlot.ON_REFRESH_SLOTS, onRefresh);
        Assert.Empty(TestStart.Exceptions);
    }
}
