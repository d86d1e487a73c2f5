/*
 * Exercises the football scene's arch timeline: Windows registers hand-built prefab factories for
 * the slider controller and the replay's video bar, and Launch starts match 7 through
 * FootballTests. The helpers then find the event lines, read marker labels and build gaze pointer
 * data, which tests deliver with ExecuteEvents. Replay tests check the score window, marker
 * placement by match time, gaze zoom, seeking and play/pause. The live test feeds realtime pushes
 * and checks which ones add markers. Two tests drive ArchSliderCalculator alone on a bare
 * GameObject to pin down the arc's geometry and the zoom fall-off.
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

/// The match timeline of the football scene: the score window, each team's event markers on its arc,
/// the gaze zoom and the replay's scrub bar.
public class ArchSliderTests : MatchTest
{
    /// <summary>
    /// Returned by FootballTests.Launch; its Dialog and OkButton are used to confirm leaving the
    /// match when the game ends.
    /// </summary>
    GlobalUIManager dialog;
    /// <summary>
    /// Set by Launch's scene callback; Slider and the player lookups all go through it, so it must
    /// be set before they are used.
    /// </summary>
    SceneFootball football;
    /// <summary>
    /// Stays null until the welcome scene loads, which is how tests wait for the return from a
    /// match.
    /// </summary>
    SceneWelcome welcome;

    /// <summary>
    /// Builds one marker template: an ArchSliderEventPoint whose DetailWindow is a Detail child
    /// holding one Text per label name, so Label can later find each label by name under a spawned
    /// copy.
    /// </summary>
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
        // Each call builds a fresh controller; ShowStage and HiddenStage are non-public fields, so
        // they are set through FootballTests.Set.
        PlayerLoop.Prefabs["Prefabs/Windows/ArchSliderController"] = () =>
        {
            var go = new GameObject("ArchSliderController", typeof(RectTransform));
            go.AddComponent<Animator>();
            ArchSliderController w = go.AddComponent<ArchSliderController>();
            FootballTests.Set(w, "ShowStage", Add<RectTransform>(w.transform, "ShowStage"));
            FootballTests.Set(w, "HiddenStage", Add<RectTransform>(w.transform, "HiddenStage"));
            w.BackgroundHover = Add<ArchLineHoverHandler>(w.transform, "Background");
            // The gaze tests send hover and click events to this HoverBlock's GameObject, and it
            // passes them to BackgroundHover.
            Add<HoverBlock>(w.BackgroundHover.transform, "Arc").Handler = w.BackgroundHover;

            ArchSliderScoreWindow score = Add<ArchSliderScoreWindow>(Add<RectTransform>(w.transform, "Score"), "ScoreWindow");
            score.Score = Add<Text>(score.transform, "Score");
            score.HostTeamLogo = Add<RawImage>(score.transform, "HostLogo").gameObject;
            score.VistorTeamLogo = Add<RawImage>(score.transform, "VistorLogo").gameObject;
            score.HostTeamName = Add<CurveText>(score.transform, "HostName");
            score.VistorTeamName = Add<CurveText>(score.transform, "VistorName");
            w.ScoreWindow = score;

            w.EventWindows = Add<RectTransform>(w.transform, "EventWindows").gameObject;
            // These two names are what Line looks up, and Line's Single throws if either is
            // missing or duplicated.
            foreach (string line in new[] { "HostArchEventLine", "VistorArchEventLine" })
            {
                ArchEventLineWindow window = Add<ArchEventLineWindow>(w.EventWindows.transform, line);
                window.RootController = w;
                Add<RectTransform>(window.transform, "Anchor");
            }

            // Spawned markers' names start with these template names, which the tests check with
            // StartsWith; the label names decide which Texts Label can read on each kind of
            // marker.
            Transform templates = Add<RectTransform>(w.transform, "Templates");
            foreach (string card in new[] { "Yellow", "Red" })
                Marker(templates, card + "CardEventPoint", "PlayerName", "Time");
            Marker(templates, "PenaltyShotEventPoint", "PlayerName", "Time");
            Marker(templates, "ScoreEventPoint", "PlayerName", "Time", "ScoreHost", "ScoreVistor");
            Marker(templates, "ExchangeEventPoint", "PlayerName1", "PlayerName2", "Time");
            go.AddComponent<ArchEventPointPool>().ObjectQueue = templates;
            return go;
        };
        // The fill Image is named Progress because a test finds it by that name to read
        // fillAmount; the calculator sits on the bar's own GameObject.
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
        // Waiting for a camera slot, for up to 2 seconds, makes sure the scene has finished its
        // setup before any test reads the slider.
        dialog = FootballTests.Launch(PersistentPath, json, scene => football = scene, scene => welcome = scene);
        Assert.True(PlayerLoop.RunUntil(() => football.CameraSlot.GetCurCameraSlot() != null, 2f));
    }

    /// <summary>
    /// The true flag includes inactive children, so the slider is still found while it is hidden,
    /// as after the first Back.
    /// </summary>
    ArchSliderController Slider { get { return football.UIRoot.GetComponentInChildren<ArchSliderController>(true); } }

    ArchEventLineWindow Line(string name)
    {
        return Slider.GetComponentsInChildren<ArchEventLineWindow>(true).Single(l => l.name == name);
    }

    static string Label(GameObject marker, string name)
    {
        // The search is recursive because labels sit under the Detail child, not directly under
        // the marker.
        return marker.transform.FindChildRecursively(name).GetComponent<Text>().text;
    }

    static GameObject[] Markers(ArchEventLineWindow line)
    {
        // Children come back in sibling order, so the live test's Last() takes the last child of
        // the line's UpdateAnchor.
        return Enumerable.Range(0, line.UpdateAnchor.transform.childCount).Select(i => line.UpdateAnchor.transform.GetChild(i).gameObject).ToArray();
    }

    /// The gaze module's pointer data: the target hit 10 ahead of the head, at the given point of the
    /// arc's plane.
    PointerEventData Gaze(GameObject target, Vector2 pointOnArc)
    {
        // Only the fields the handlers read are filled: the raycast target at distance 10, the
        // press target, and a position that is a point in the arc's plane, not screen pixels.
        var data = new PointerEventData(EventSystem.current);
        data.pointerCurrentRaycast = new RaycastResult { gameObject = target, distance = 10f };
        data.pointerPress = target;
        data.position = pointOnArc;
        return data;
    }

    /// The arc's background placed so that the gaze hit falls on the bar's ring.
    void PlaceArcAhead()
    {
        Transform background = Slider.BackgroundHover.transform;
        // The hit point is 10 along the head's forward direction, the same distance that Gaze
        // reports.
        Vector3 hit = VRManager.Viewer.Head.forward * 10f;
        // 580 above the arc's centre line lies between the bar's inner and outer radius.
        background.position = hit - background.TransformVector(new Vector3(0, 580, 0));
    }

    [Fact]
    public void AReplaysTimelineShowsTheScoreAndEachTeamsEventsOnItsLineAndAClickOnTheBarSeeks()
    {
        // Opens a replay of match 7 from the Spidercam slot at progress 0.
        Launch("{\"behaviour\":\"replay://replay?MatchID=7\",\"defaultSlot\":\"Spidercam\",\"currentProgress\":0}");
        ArchSliderController slider = Slider;
        Assert.True(slider.gameObject.activeSelf);
        Assert.Equal("1-0", slider.ScoreWindow.Score.text);
        Assert.Equal("Red Lions", slider.ScoreWindow.HostTeamName.text);
        Assert.Equal("Blue Harbour", slider.ScoreWindow.VistorTeamName.text);

        // The review's goal of the host at 23:10 and the visitor's yellow card at 10:00.
        ArchEventLineWindow host = Line("HostArchEventLine"), visitor = Line("VistorArchEventLine");
        // Single also fails if the host line holds any marker besides the goal.
        GameObject goal = Assert.Single(Markers(host));
        Assert.StartsWith("ScoreEventPoint", goal.name);
        Assert.Equal("Adam Reed", Label(goal, "PlayerName"));
        Assert.Equal("1", Label(goal, "ScoreHost"));
        Assert.Equal("0", Label(goal, "ScoreVistor"));
        GameObject card = Assert.Single(Markers(visitor));
        Assert.StartsWith("YellowCardEventPoint", card.name);
        Assert.Equal("Carl Moss", Label(card, "PlayerName"));
        Assert.Equal("10:00", Label(card, "Time"));
        // Exact equality ties each marker to the calculator's mapping of its event time, 23:10 and
        // 10:00 here.
        Assert.Equal(host.ArchSliderCalc.GetPositionFromCurrentTime(new TimeSpan(0, 23, 10)), goal.transform.localPosition);
        Assert.Equal(visitor.ArchSliderCalc.GetPositionFromCurrentTime(TimeSpan.FromMinutes(10)), card.transform.localPosition);

        // The gaze on the arc shows the bar; a click at the top of the arc seeks to the middle.
        IVideoPlayer player = football.Player.VideoInterface.VideopPlayer;
        // The seek is only checked once the player is running, so the test waits up to 3 seconds
        // for PLAYING first.
        Assert.True(PlayerLoop.RunUntil(() => player.CurState() == PlayState.PLAYING, 3f));
        ArchVideoControllor bar = slider.VideoController;
        // The bar stays hidden until the arc is gazed at.
        Assert.False(bar.gameObject.activeSelf);
        PlaceArcAhead();
        HoverBlock arc = slider.GetComponentInChildren<HoverBlock>();
        // Rate 0.5 is the top of the arc, which is the middle of the match; for 90 minutes that is
        // 45:00.
        Vector2 top = host.ArchSliderCalc.GetPositionFromRate(0.5f);
        ExecuteEvents.Execute(arc.gameObject, Gaze(arc.gameObject, top), VREvent.HoverHandler);
        Assert.True(bar.gameObject.activeSelf);
        ExecuteEvents.Execute(arc.gameObject, Gaze(arc.gameObject, top), ExecuteEvents.pointerClickHandler);
        // 45·60·1000 = 2,700,000 ms, so the player's position must fall within the minute that
        // starts at 45:00.
        Assert.True(player.CurPos() >= 45 * 60 * 1000 && player.CurPos() < 46 * 60 * 1000);
        Assert.Empty(TestStart.Exceptions);
    }
    [Fact]
    public void LivePushesPutAGoalOnTheScorersLineASubstitutionWithBothNamesAndNoFreeKick()
    {
        // The live match starts with one marker on each line, so every push below can be counted
        // against that.
        Launch("{\"behaviour\":\"live://live?MatchID=7\",\"defaultSlot\":\"Spidercam\",\"currentProgress\":0}");
        ArchEventLineWindow host = Line("HostArchEventLine"), visitor = Line("VistorArchEventLine");
        Assert.Single(Markers(host));
        Assert.Single(Markers(visitor));

        // A score push for the visitors sets the window to 1-1 and adds a ScoreEventPoint on the
        // visitor's line, labelled with the push's Player and MatchTime; one frame is enough.
        FootballTests.Push("Data/GameInformation/RealTime/Push/GameScore", "{\"Player\":\"Carl Moss\",\"Number\":\"10\",\"Team\":\"Blue Harbour\",\"MatchTime\":\"60:02\",\"Score\":[1,1]}");
        PlayerLoop.RunFrames(1);
        Assert.Equal("1-1", Slider.ScoreWindow.Score.text);
        GameObject goal = Markers(visitor).Last();
        Assert.StartsWith("ScoreEventPoint", goal.name);
        Assert.Equal("Carl Moss", Label(goal, "PlayerName"));
        Assert.Equal("60:02", Label(goal, "Time"));

        // A PlayerExchange push goes on its team's line, with the push's Player as PlayerName1 and
        // the Player inside PlayerExchange as PlayerName2.
        FootballTests.Push("Data/GameInformation/RealTime/Push/Referee", "{\"Player\":\"Adam Reed\",\"Number\":\"9\",\"Team\":\"Red Lions\",\"MatchTime\":\"75:00\",\"Action\":{\"PlayerExchange\":{\"Player\":\"Ben Cole\",\"Number\":\"14\"}}}");
        PlayerLoop.RunFrames(1);
        GameObject exchange = Markers(host).Last();
        Assert.StartsWith("ExchangeEventPoint", exchange.name);
        Assert.Equal("Adam Reed", Label(exchange, "PlayerName1"));
        Assert.Equal("Ben Cole", Label(exchange, "PlayerName2"));

        // A free kick gets no marker; a penalty shot does.
        FootballTests.Push("Data/GameInformation/RealTime/Push/Referee", "{\"Player\":\"Carl Moss\",\"Number\":\"10\",\"Team\":\"Blue Harbour\",\"MatchTime\":\"80:00\",\"Action\":{\"Penalty\":\"FreeKick\"}}");
        PlayerLoop.RunFrames(1);
        // Still two markers, the first card and the goal, so the FreeKick push added nothing.
        Assert.Equal(2, Markers(visitor).Length);
        FootballTests.Push("Data/GameInformation/RealTime/Push/Referee", "{\"Player\":\"Carl Moss\",\"Number\":\"10\",\"Team\":\"Blue Harbour\",\"MatchTime\":\"81:00\",\"Action\":{\"Penalty\":\"PenaltyShot\"}}");
        PlayerLoop.RunFrames(1);
        Assert.StartsWith("PenaltyShotEventPoint", Markers(visitor).Last().name);

        // The end of the game leaves the match; the timeline reads the clock until it is gone.
        FootballTests.Push("Data/GameInformation/RealTime/Push/CurrentTime/GameState", "\"AfterTheGame\"");
        // The AfterTheGame state opens the dialog, and its OK button leads back to the welcome
        // scene.
        Assert.True(PlayerLoop.RunUntil(() => dialog.Dialog.activeSelf, 2f));
        Click(dialog.OkButton);
        Assert.True(PlayerLoop.RunUntil(() => welcome != null && SoccerVR.SceneManager.CurScene == welcome && !SoccerVR.SceneManager.IsLoading, 5f));
        // Two more frames give the timeline's per-frame work a chance to run after the match is
        // gone, so any error shows in TestStart.Exceptions.
        PlayerLoop.RunFrames(2);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void AGazedMarkerZoomsAndShowsItsDetailAndEasesBackWhenTheGazeLeaves()
    {
        Launch("{\"behaviour\":\"replay://replay?MatchID=7\",\"defaultSlot\":\"Spidercam\",\"currentProgress\":0}");
        GameObject goal = Markers(Line("HostArchEventLine")).Single();
        GameObject detail = goal.transform.Find("Detail").gameObject;
        ArchEventPointData point = goal.GetComponent<ArchEventPointData>();

        // The hover is sent again each frame because the zoom eases in; the loop ends once the
        // scale passes 2, on the way to the 2.2 ratio.
        Assert.True(PlayerLoop.RunUntil(() =>
        {
            ExecuteEvents.Execute(goal, Gaze(goal, Vector2.zero), VREvent.HoverHandler);
            return goal.transform.localScale.x > 2f;
        }, 3f));
        Assert.Equal(2.2f, point.ZoomRatio, 3);
        Assert.True(detail.activeSelf);

        // Leaving hides the detail at once, while the scale eases back to one and the marker
        // settles back on its ArchPosition.
        ExecuteEvents.Execute(goal, Gaze(goal, Vector2.zero), ExecuteEvents.pointerExitHandler);
        Assert.False(detail.activeSelf);
        Assert.True(PlayerLoop.RunUntil(() => goal.transform.localScale == Vector3.one, 3f));
        Assert.Equal(point.ArchPosition, goal.transform.localPosition);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void TheArcMapsMatchTimeFromItsLeftEndToItsRightEndAndGazeRatesBack()
    {
        var calc = new GameObject("Arc").AddComponent<ArchSliderCalculator>();
        // Tests the calculator alone, with a 90 minute match and no offset.
        calc.OnInit(TimeSpan.FromMinutes(90), 0);
        // A 90° arc of radius 500: its ends lie 250 left and right of the top, whose centre is
        // 500·cos 45° below the line through them.
        Vector3 start = calc.GetPositionFromCurrentTime(TimeSpan.Zero);
        Vector3 middle = calc.GetPositionFromCurrentTime(TimeSpan.FromMinutes(45));
        Vector3 end = calc.GetPositionFromCurrentTime(TimeSpan.FromMinutes(90));
        Assert.Equal(-250f, start.x, 3);
        Assert.Equal(0f, middle.x, 3);
        Assert.Equal(250f, end.x, 3);
        Assert.Equal(500f - 500f * Mathf.Cos(45 * Mathf.Deg2Rad), middle.y, 0);
        Assert.Equal(start.y, end.y, 3);
        // GetCirclePoint is the arc's centre, so the top lies one radius, 500, away from it.
        Assert.Equal(500f, Vector3.Distance(middle, calc.GetCirclePoint()), 0);
        // The gaze rate grows from left to right and is a half at the top.
        Assert.Equal(0.5f, ArchSliderCalculator.CalculateRateFromPoint(middle), 3);
        Assert.True(ArchSliderCalculator.CalculateRateFromPoint(start) < 0.5f);
        Assert.True(ArchSliderCalculator.CalculateRateFromPoint(end) > 0.5f);
        // An offset keeps the start of the match off the arc's end.
        calc.OnInit(TimeSpan.FromMinutes(90), 0.5f);
        Assert.Equal(0f, calc.GetPositionFromCurrentTime(TimeSpan.Zero).x, 3);
        // With a total duration of zero, any time maps to Vector3.zero.
        calc.TotalDuation = TimeSpan.Zero;
        Assert.Equal(Vector3.zero, calc.GetPositionFromCurrentTime(TimeSpan.FromMinutes(10)));
    }

    [Fact]
    public void OnlyMarkersNearTheGazeZoomMostAtTheGazedPoint()
    {
        var calc = new GameObject("Arc").AddComponent<ArchSliderCalculator>();
        // Near sits at 45:00, the same point as the gaze, and far sits at 0:00, the left end 250
        // away in x.
        calc.OnInit(TimeSpan.FromMinutes(90), 0);
        ArchEventPointData near = new GameObject("Near").AddComponent<ArchEventPointData>();
        ArchEventPointData far = new GameObject("Far").AddComponent<ArchEventPointData>();
        near.transform.localPosition = calc.GetPositionFromCurrentTime(TimeSpan.FromMinutes(45));
        far.transform.localPosition = calc.GetPositionFromCurrentTime(TimeSpan.Zero);

        Vector3 gaze = calc.GetPositionFromCurrentTime(TimeSpan.FromMinutes(45));
        // A marker at the gazed point gets the full 2.2 ratio, while one at the arc's end keeps
        // exactly 1.
        calc.OnCalculatePointZoom(gaze, near);
        calc.OnCalculatePointZoom(gaze, far);
        Assert.Equal(2.2f, near.ZoomRatio, 3);
        Assert.Equal(1f, far.ZoomRatio);
        // Half way between, the zoom has faded out.
        calc.OnCalculatePointZoom(calc.GetPositionFromCurrentTime(TimeSpan.FromMinutes(60)), near);
        Assert.True(near.ZoomRatio > 1f && near.ZoomRatio < 2.2f);
    }
    [Fact]
    public void TheBarPausesAndPlaysTheReplayFollowsItAgainAfterPlayAndGoesWithTheScene()
    {
        Launch("{\"behaviour\":\"replay://replay?MatchID=7\",\"defaultSlot\":\"Spidercam\",\"currentProgress\":0}");
        IVideoPlayer player = football.Player.VideoInterface.VideopPlayer;
        ArchVideoControllor bar = Slider.VideoController;
        // The bar shows Pause while playing, so the test waits for both that button and the
        // PLAYING state.
        Assert.True(PlayerLoop.RunUntil(() => player.CurState() == PlayState.PLAYING && bar.Pause.gameObject.activeSelf, 3f));
        HoverBlock arc = Slider.GetComponentInChildren<HoverBlock>();
        ExecuteEvents.Execute(arc.gameObject, Gaze(arc.gameObject, Vector2.zero), VREvent.HoverHandler);
        Image fill = bar.transform.Find("Progress").GetComponent<Image>();
        // The bar follows the stream along its part of the arc.
        Assert.True(PlayerLoop.RunUntil(() => fill.fillAmount > 0.395f && fill.fillAmount < 0.4f, 2f));

        // Pausing swaps the buttons at once; the fill is sampled two frames later and must grow
        // again after Play.
        Click(bar.Pause);
        Assert.Equal(PlayState.PAUSED, player.CurState());
        Assert.True(bar.Play.gameObject.activeSelf);
        Assert.False(bar.Pause.gameObject.activeSelf);
        PlayerLoop.RunFrames(2);
        float paused = fill.fillAmount;

        Click(bar.Play);
        Assert.Equal(PlayState.PLAYING, player.CurState());
        Assert.True(bar.Pause.gameObject.activeSelf);
        Assert.True(PlayerLoop.RunUntil(() => fill.fillAmount > paused, 2f));

        // Back goes to the public view, where the timeline hides, and then leaves the replay.
        Singleton<RallaLia.UI.ContextManager>.Instance.OnBack();
        Assert.False(Slider.gameObject.activeSelf);
        Singleton<RallaLia.UI.ContextManager>.Instance.OnBack();
        Assert.True(PlayerLoop.RunUntil(() => welcome != null && SoccerVR.SceneManager.CurScene == welcome && !SoccerVR.SceneManager.IsLoading, 5f));
        PlayerLoop.RunFrames(2);
        Assert.Empty(TestStart.Exceptions);
    }
}
