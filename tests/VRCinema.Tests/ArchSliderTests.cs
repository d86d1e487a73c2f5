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

/// The match timeline of the football scene: the score window, each team's event markers on its arc,
/// the gaze zoom and the replay's scrub bar.
public class ArchSliderTests : EngineTest
{
    GlobalUIManager dialog;
    SceneFootball football;
    SceneWelcome welcome;

    static GameObject Marker(Transform templates, string name, params string[] labels)
    {
        ArchSliderEventPoint point = Add<ArchSliderEventPoint>(templates, name);
        GameObject detail = Add<RectTransform>(point.transform, "Detail").gameObject;
        FootballTests.Set(point, "DetailWindow", detail);
        foreach (string label in labels)
            Add<Text>(detail.transform, label);
        return point.gameObject;
    }

    /// The arch slider's prefabs: the score window, the host's and the visitor's event lines with
    /// their marker templates, the arc's hover block, and the replay's video bar.
    internal static void Windows()
    {
        PlayerLoop.Prefabs["Prefabs/Windows/ArchSliderController"] = () =>
        {
            var go = new GameObject("ArchSliderController", typeof(RectTransform));
            go.AddComponent<Animator>();
            ArchSliderController w = go.AddComponent<ArchSliderController>();
            FootballTests.Set(w, "ShowStage", Add<RectTransform>(w.transform, "ShowStage"));
            FootballTests.Set(w, "HiddenStage", Add<RectTransform>(w.transform, "HiddenStage"));
            w.BackgroundHover = Add<ArchLineHoverHandler>(w.transform, "Background");
            Add<HoverBlock>(w.BackgroundHover.transform, "Arc").Handler = w.BackgroundHover;

            ArchSliderScoreWindow score = Add<ArchSliderScoreWindow>(Add<RectTransform>(w.transform, "Score"), "ScoreWindow");
            score.Score = Add<Text>(score.transform, "Score");
            score.HostTeamLogo = Add<RawImage>(score.transform, "HostLogo").gameObject;
            score.VistorTeamLogo = Add<RawImage>(score.transform, "VistorLogo").gameObject;
            score.HostTeamName = Add<CurveText>(score.transform, "HostName");
            score.VistorTeamName = Add<CurveText>(score.transform, "VistorName");
            w.ScoreWindow = score;

            w.EventWindows = Add<RectTransform>(w.transform, "EventWindows").gameObject;
            foreach (string line in new[] { "HostArchEventLine", "VistorArchEventLine" })
            {
                ArchEventLineWindow window = Add<ArchEventLineWindow>(w.EventWindows.transform, line);
                window.RootController = w;
                Add<RectTransform>(window.transform, "Anchor");
            }

            Transform templates = Add<RectTransform>(w.transform, "Templates");
            foreach (string card in new[] { "Yellow", "Red" })
                Marker(templates, card + "CardEventPoint", "PlayerName", "Time");
            Marker(templates, "PenaltyShotEventPoint", "PlayerName", "Time");
            Marker(templates, "ScoreEventPoint", "PlayerName", "Time", "ScoreHost", "ScoreVistor");
            Marker(templates, "ExchangeEventPoint", "PlayerName1", "PlayerName2", "Time");
            go.AddComponent<ArchEventPointPool>().ObjectQueue = templates;
            return go;
        };
        PlayerLoop.Prefabs["Prefabs/Windows/ArchVideoControllor"] = () =>
        {
            var go = new GameObject("ArchVideoControllor", typeof(RectTransform));
            ArchVideoControllor w = go.AddComponent<ArchVideoControllor>();
            FootballTests.Set(w, "ProgressBar", Add<Image>(w.transform, "Progress"));
            FootballTests.Set(w, "Indicator", Add<RawImage>(w.transform, "Indicator"));
            FootballTests.Set(w, "calcuator", w.gameObject.AddComponent<ArchSliderCalculator>());
            w.Play = Add<Button>(w.transform, "Play");
            w.Pause = Add<Button>(w.transform, "Pause");
            return go;
        };
    }

    /// The launcher opens match 7; returns once the football scene has loaded.
    void Launch(string json)
    {
        TestStart.Splash();
        EasyMovieTexture.Length = 90 * 60 * 1000;
        string dir = Path.Combine(PersistentPath, "AssetBundles");
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(Path.Combine(dir, "Android"), new byte[] { 1 });
        dialog = Dialog();
        FootballTests.Windows();
        PlayerLoop.Scenes["SoccerVRSplash"] = scene => new GameObject("SoccerVRSplash").AddComponent<VRSplash>();
        PlayerLoop.Scenes["SoccerVR/Scenes/Welcome"] = scene => welcome = new GameObject("Welcome").AddComponent<SceneWelcome>();
        PlayerLoop.Scenes["SoccerVR/Scenes/Football"] = scene =>
        {
            football = new GameObject("Football").AddComponent<SceneFootball>();
            CameraSlotEnv env = new GameObject("CameraSlotEnv").AddComponent<CameraSlotEnv>();
            env.VIP_YaoBi = new GameObject("VIP_YaoBi");
            env.VIP_DianTu = new GameObject("VIP_DianTu");
            env.VIP_FeiMao = new GameObject("VIP_FeiMao");
            football.CameraSlotEnv = env;
        };
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startSoccerVR^^" + json);
        Assert.True(PlayerLoop.RunUntil(() => dialog.Dialog.activeSelf, 10f));
        Click(dialog.CancelButton);
        Assert.True(PlayerLoop.RunUntil(() => SoccerVR.SceneManager.CurScene != null && !SoccerVR.SceneManager.IsLoading, 10f));
        Assert.True(PlayerLoop.RunUntil(() => football.CameraSlot.GetCurCameraSlot() != null, 2f));
    }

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

    static void Push(string path, string data)
    {
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "PersistConnectionOnReceive^{\"msg_data\":{\"business_data\":{\"Path\":\"" + path + "\",\"Ts\":-1,\"Data\":" + data + "}}}");
    }

    ArchSliderController Slider { get { return football.UIRoot.GetComponentInChildren<ArchSliderController>(true); } }

    ArchEventLineWindow Line(string name)
    {
        return Slider.GetComponentsInChildren<ArchEventLineWindow>(true).Single(l => l.name == name);
    }

    static string Label(GameObject marker, string name)
    {
        return marker.transform.FindChildRecursively(name).GetComponent<Text>().text;
    }

    static GameObject[] Markers(ArchEventLineWindow line)
    {
        return Enumerable.Range(0, line.UpdateAnchor.transform.childCount).Select(i => line.UpdateAnchor.transform.GetChild(i).gameObject).ToArray();
    }

    /// The gaze on the arc: the head looks ahead, the hit lies at the given distance, and the arc's
    /// background is placed so that the hit falls on its ring.
    PointerEventData Gaze(GameObject target, Vector2 pointOnArc)
    {
        var data = new PointerEventData(EventSystem.current);
        data.pointerCurrentRaycast = new RaycastResult { gameObject = target, distance = 10f };
        data.pointerPress = target;
        data.position = pointOnArc;
        return data;
    }

    void PlaceArcAhead()
    {
        Transform background = Slider.BackgroundHover.transform;
        Vector3 hit = VRManager.Viewer.Head.forward * 10f;
        // 580 above the arc's centre line lies between the bar's inner and outer radius.
        background.position = hit - background.TransformVector(new Vector3(0, 580, 0));
    }

    [Fact]
    public void AReplaysTimelineShowsTheScoreAndEachTeamsEventsOnItsLineAndAClickOnTheBarSeeks()
    {
        Launch("{\"behaviour\":\"replay://replay?MatchID=7\",\"defaultSlot\":\"Spidercam\",\"currentProgress\":0}");
        ArchSliderController slider = Slider;
        Assert.True(slider.gameObject.activeSelf);
        Assert.Equal("1-0", slider.ScoreWindow.Score.text);
        Assert.Equal("Red Lions", slider.ScoreWindow.HostTeamName.text);
        Assert.Equal("Blue Harbour", slider.ScoreWindow.VistorTeamName.text);

        // The review's goal of the host at 23:10 and the visitor's yellow card at 10:00.
        ArchEventLineWindow host = Line("HostArchEventLine"), visitor = Line("VistorArchEventLine");
        GameObject goal = Assert.Single(Markers(host));
        Assert.StartsWith("ScoreEventPoint", goal.name);
        Assert.Equal("Adam Reed", Label(goal, "PlayerName"));
        Assert.Equal("1", Label(goal, "ScoreHost"));
        Assert.Equal("0", Label(goal, "ScoreVistor"));
        GameObject card = Assert.Single(Markers(visitor));
        Assert.StartsWith("YellowCardEventPoint", card.name);
        Assert.Equal("Carl Moss", Label(card, "PlayerName"));
        Assert.Equal("10:00", Label(card, "Time"));
        Assert.Equal(host.ArchSliderCalc.GetPositionFromCurrentTime(new TimeSpan(0, 23, 10)), goal.transform.localPosition);
        Assert.Equal(visitor.ArchSliderCalc.GetPositionFromCurrentTime(TimeSpan.FromMinutes(10)), card.transform.localPosition);

        // The gaze on the arc shows the bar; a click at the top of the arc seeks to the middle.
        IVideoPlayer player = football.Player.VideoInterface.VideopPlayer;
        Assert.True(PlayerLoop.RunUntil(() => player.CurState() == PlayState.PLAYING, 3f));
        ArchVideoControllor bar = slider.VideoController;
        Assert.False(bar.gameObject.activeSelf);
        PlaceArcAhead();
        HoverBlock arc = slider.GetComponentInChildren<HoverBlock>();
        Vector2 top = host.ArchSliderCalc.GetPositionFromRate(0.5f);
        ExecuteEvents.Execute(arc.gameObject, Gaze(arc.gameObject, top), VREvent.HoverHandler);
        Assert.True(bar.gameObject.activeSelf);
        ExecuteEvents.Execute(arc.gameObject, Gaze(arc.gameObject, top), ExecuteEvents.pointerClickHandler);
        Assert.True(player.CurPos() >= 45 * 60 * 1000 && player.CurPos() < 46 * 60 * 1000);
        Assert.Empty(TestStart.Exceptions);
    }
}
