/*
 * Builds the football scene's windows in code and drives them by the launcher's start string, gaze
 * events, plugin messages and pushed match data. Launch starts the app through
 * FootballTests.Launch, and its scene callback registers the setting and navigation window
 * prefabs, adds two navigation layouts by camera slot and builds the VIP window under the VIP
 * slot. Tests then find the windows under the scene's UIRoot. The constructor fixes the headset's
 * volume range and brightness, and Dispose restores the values the fields read before it ran.
 */
using System;
using System.IO;
using System.Linq;
using SoccerVR;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static SoccerTests;

/// The panels of a match in SoccerVR: the settings (brightness and volume to the launcher), the
/// navigation, the poly control panel, and the VIP window whose tabs show views bound to the match
/// data by their config files.
public class SoccerPanelTests : MatchTest
{
    /// <summary>
    /// Set during Launch: dialog by its return value, football and welcome by its scene callbacks,
    /// and vip by VipWindow.
    /// </summary>
    GlobalUIManager dialog;
    SceneFootball football;
    SceneWelcome welcome;
    VipTabButtonController vip;
    /// <summary>
    /// Field initialisers run before the constructor body, so these keep SettingTool's values from
    /// before this test; Dispose writes them back.
    /// </summary>
    readonly int volume = SettingTool.Volume, maxVolume = SettingTool.MaxVolume, brightness = SettingTool.Brightness;

    /// The headset at the start: volume 7 of 15, brightness 128 of 255.
    public SoccerPanelTests()
    {
        SettingTool.MaxVolume = 15;
        SettingTool.Volume = 7;
        SettingTool.Brightness = 128;
    }

    /// <summary>
    /// The selected tab's label colour, compared exactly after a tab click.
    /// </summary>
    static readonly Color Gold = new Color(1f, 0.8f, 0f, 1f);

    /// Sets a field as the Inspector would.
    static void Set(object target, string field, object value)
    {
        // GetField returns null for an unknown name, so a misspelt field throws
        // NullReferenceException here rather than being skipped.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
    }

    static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }

    static void Hover(Component c)
    {
        // Navigation items act on pointer enter alone: the tests see the setting value and the
        // pages change on hover, with no click.
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
    }

    /// The settings window with its eleven steps (0 % to 100 %), and the navigation window whose
    /// navigation holds three groups of items, each naming the window message it sends.
    static void PanelWindows()
    {
        PlayerLoop.Prefabs["Prefabs/Windows/SettingWindow"] = () =>
        {
            var go = new GameObject("SettingWindow", typeof(RectTransform));
            SettingWindow w = go.AddComponent<SettingWindow>();
            Set(w, "valueText", Add<Text>(go.transform, "Value"));
            Transform bar = Add<RectTransform>(go.transform, "Steps");
            var steps = new System.Collections.Generic.List<SettingPercentImage>();
            // i runs from 0 to 10, so step i stands for i × 10 %, and percentImages lists the
            // steps in that order.
            for (int i = 0; i <= 10; i++)
            {
                SettingPercentImage step = Add<SettingPercentImage>(bar, "Step-" + i);
                Set(step, "selected", Add<Image>(step.transform, "Selected"));
                Set(step, "unselected", Add<Image>(step.transform, "UnSelected"));
                Set(step, "transition", Add<Image>(step.transform, "Transition"));
                steps.Add(step);
            }
            Set(w, "percentImages", steps);
            return go;
        };
        PlayerLoop.Prefabs["Prefabs/Windows/NavigationWindow"] = () =>
        {
            var go = new GameObject("NavigationWindow", typeof(RectTransform));
            NavigationWindow w = go.AddComponent<NavigationWindow>();
            Transform navigation = Add<RectTransform>(go.transform, "Navigation");
            Set(w, "navigation", navigation.gameObject);
            Set(w, "exit", Add<Button>(go.transform, "Exit").gameObject);
            // Three groups of two; selection is exclusive only within a group, as the navigation
            // test checks.
            foreach (var group in new[] {
                new[] { WindowMsgDef.Setting_Sound, WindowMsgDef.Setting_Brightness },
                new[] { WindowMsgDef.PlayerInfoOfHost, WindowMsgDef.PlayerInfoOfVisitor },
                new[] { WindowMsgDef.StaticOfHost, WindowMsgDef.StaticOfVisitor } })
            {
                SelectableGroup g = Add<SelectableGroup>(navigation, "Group-" + group[0]);
                foreach (WindowMsgDef msg in group)
                {
                    Selectable3D item = Add<Selectable3D>(g.transform, msg.ToString());
                    // Each item is told its group and the message it stands for; Item looks items
                    // up by that message.
                    Set(item, "group", g);
                    item.msg = msg;
                }
            }
            return go;
        };
    }

    /// The VIP window of the scene: three tabs over the teams' line-ups, the statistics and the
    /// scoreboard, each a view bound to the match data by its config file.
    void VipWindow(Transform parent)
    {
        // Built inactive and activated at the end, so the components' Awake and OnEnable run with
        // every child and field already set.
        var root = new GameObject("VipWindow", typeof(RectTransform));
        root.SetActive(false);
        root.transform.SetParent(parent, false);
        root.AddComponent<VipWindow>();
        root.AddComponent<VipInteract>();
        vip = root.AddComponent<VipTabButtonController>();
        vip.selectedColor = Gold;
        vip.SelectedBg = Add<RectTransform>(root.transform, "SelectedBg");
        Transform tabs = Add<RectTransform>(root.transform, "Tabs");
        vip.TeamsGroup = Add<CanvasGroup>(root.transform, "Teams");
        vip.StatisticGroup = Add<CanvasGroup>(root.transform, "Statistic");
        vip.ScoreboardGroup = Add<CanvasGroup>(root.transform, "Scoreboard");
        int x = 0;
        foreach (string name in new[] { "Teams", "Statistic", "Scoreboard" })
        {
            Button tab = Add<Button>(tabs, name);
            RectTransform rect = (RectTransform)tab.transform;
            // x += 200 places the tabs at 200, 400 and 600; selecting a tab moves SelectedBg to
            // its rect, so Statistic puts it at (400, 0).
            rect.anchoredPosition = new Vector2(x += 200, 0);
            Text label = Add<Text>(tab.transform, "Label");
            vip.texts.Add(label);
            // The Inspector's click events: the tab's group, and its label's colour.
            tab.onClick.AddListener(() => vip.SetTextColor(label));
            if (name == "Teams") tab.onClick.AddListener(() => vip.SelectTeams(rect));
            if (name == "Statistic") tab.onClick.AddListener(() => vip.SelectStatistic(rect));
            if (name == "Scoreboard") tab.onClick.AddListener(() => vip.SelectScoreboard(rect));
        }

        foreach (string team in new[] { "Host", "Visitor" })
        {
            Transform players = Add<RectTransform>(vip.TeamsGroup.transform, "PlayersOf" + team);
            ListController list = players.gameObject.AddComponent<ListController>();
            // The Player child is each list's row template, with Number, Name and Position texts;
            // the tests subtract it when counting rows.
            list.configFileName = team == "Host" ? "Config/PlayerListHost" : "Config/PlayListVisitor";
            list.childContainer = players;
            list.prefab = Add<RectTransform>(players, "Player").gameObject;
            foreach (string field in new[] { "Number", "Name", "Position" })
                Add<Text>(list.prefab.transform, field);
        }

        // The statistic bars are named stat plus team, such as ShotsHost, which is how the tests
        // find them.
        vip.StatisticGroup.gameObject.AddComponent<Controller>().configFileName = "Config/Statistic";
        foreach (string stat in new[] { "Possession", "Shots", "Corners", "Fouls" })
            foreach (string team in new[] { "Host", "Visitor" })
            {
                ProgressBarControl bar = Add<ProgressBarControl>(vip.StatisticGroup.transform, stat + team);
                bar.progressRect = Add<RectTransform>(bar.transform, "Bar");
                bar.progressValue = Add<Text>(bar.transform, "Value");
            }

        vip.ScoreboardGroup.gameObject.AddComponent<Controller>().configFileName = "Config/Scoreboard";
        foreach (string field in new[] { "Host", "Visitor", "MatchTime" })
            Add<Text>(vip.ScoreboardGroup.transform, field);
        root.SetActive(true);
    }

    /// The launcher starts SoccerVR with its start parameters; the device holds the launcher's cached
    /// bundle manifest. Returns once the football scene has loaded.
    void Launch(string behaviour, string slot)
    {
        // Behaviour and slot are inserted unescaped between quotes, so with slot Public the string
        // ends "defaultSlot":"Public","currentProgress":0}, and neither argument may contain a
        // quote.
        dialog = FootballTests.Launch(PersistentPath, "{\"behaviour\":\"" + behaviour + "\",\"defaultSlot\":\"" + slot + "\",\"currentProgress\":0}", scene =>
        {
            football = scene;
            PanelWindows();
            // The scene's window layouts by camera slot.
            football.Config.Windows.Add(new UIConfig { Name = "Public360Camera_NavigationWindow", LocalPos = new Vector3(0, -2, 6), LocalEuler = new Vector3(30, 0, 0), LocalScale = Vector3.one });
            // The Spidercam layout the navigation test expects: position (0, -4, 3), tilt 60°,
            // half scale.
            football.Config.Windows.Add(new UIConfig { Name = "Spidercam_NavigationWindow", LocalPos = new Vector3(0, -4, 3), LocalEuler = new Vector3(60, 0, 0), LocalScale = new Vector3(0.5f, 0.5f, 0.5f) });
            VipWindow(football.CameraSlotEnv.VIP_FeiMao.transform);
        }, scene => welcome = scene);
        // Waits up to 2 s for a current camera slot, then two more frames before the windows are
        // looked up.
        Assert.True(PlayerLoop.RunUntil(() => football.CameraSlot != null && football.CameraSlot.GetCurCameraSlot() != null, 2f));
        PlayerLoop.RunFrames(2);
        // The exit button's click event, as the window's prefab sets it.
        NavigationWindow navigation = Window<NavigationWindow>();
        navigation.transform.Find("Exit").GetComponent<Button>().onClick.AddListener(navigation.Exit);
    }

    T Window<T>() where T : UIWindow
    {
        // Passing true includes inactive windows, so a hidden window is still found.
        return football.UIRoot.GetComponentInChildren<T>(true);
    }

    Selectable3D Item(WindowMsgDef msg)
    {
        // First throws InvalidOperationException when no item carries msg.
        return Window<NavigationWindow>().GetComponentsInChildren<Selectable3D>(true).First(s => s.msg == msg);
    }

    /// The gaze enters a step, clicks it and leaves.
    static void GazeClick(Component c)
    {
        // Click comes from SoccerTests; the exit event follows so the gaze leaves the step as a
        // look away would.
        Hover(c);
        Click(c);
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
    }

    static void NativeMessage(string message)
    {
        // Sends the message the native plugin sends to the PluginInterface object, then runs two
        // frames for it to be handled; the window's messages take the form
        // SettingWindow_ReceiveNativeMessage^volume.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", message);
        PlayerLoop.RunFrames(2);
    }

    static int Lit(SettingWindow w)
    {
        // Counts steps in the Selected state; at 80 % steps 0 to 8 are lit, so the count is 9.
        return Get<System.Collections.Generic.List<SettingPercentImage>>(w, "percentImages").Count(s => s.State == SettingPercentImage.ImageState.Selected);
    }

    public override void Dispose()
    {
        SettingTool.Volume = volume;
        SettingTool.MaxVolume = maxVolume;
        SettingTool.Brightness = brightness;
        base.Dispose();
    }

    [Fact]
    public void TheSettingsWindowSetsTheHeadsetsBrightnessAndVolumeInTenths()
    {
        // 51 of 255 is 0.2, the 20 % the brightness page shows.
        SettingTool.Brightness = 51;
        Launch("live://live?MatchID=7", "Public");
        SettingWindow settings = Window<SettingWindow>();
        Assert.True(settings.gameObject.activeSelf);
        Text value = Get<Text>(settings, "valueText");
        // Volume 7 of 15 is the fifth step.
        Assert.Equal("50%", value.text);
        // 7 of 15 is about 46.7 %, shown as 50 % with steps 0 to 5 lit.
        Assert.Equal(6, Lit(settings));

        // Hovering the brightness item switches the window to brightness without a click.
        Hover(Item(WindowMsgDef.Setting_Brightness));
        Assert.Equal("20%", value.text);
        // Step 8 sets 80 % of 255, which is 204, and leaves the volume as it was.
        GazeClick(settings.transform.Find("Steps/Step-8"));
        Assert.Equal(204, SettingTool.Brightness);
        Assert.Equal("80%", value.text);
        Assert.Equal(9, Lit(settings));
        Assert.Equal(7, SettingTool.Volume);

        Hover(Item(WindowMsgDef.Setting_Sound));
        Assert.Equal("50%", value.text);
        // Step 10 sets the full range, 15 of 15.
        GazeClick(settings.transform.Find("Steps/Step-10"));
        Assert.Equal(15, SettingTool.Volume);
        Assert.Equal("100%", value.text);
        Assert.Equal(204, SettingTool.Brightness);

        // The headset's volume keys: the launcher tells the window, which shows the new volume.
        SettingTool.Volume = 3;
        // 3 of 15 is 20 %, lighting steps 0 to 2.
        NativeMessage("SettingWindow_ReceiveNativeMessage^volume");
        Assert.Equal("20%", value.text);
        Assert.Equal(3, Lit(settings));
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void TheLaunchersVolumeNoticeIsIgnoredWhileBrightnessShowsAndReachesNoWindowOnceTheMatchIsLeft()
    {
        // Started on Spidercam; OnBack below moves to the public camera.
        Launch("live://live?MatchID=7", "Spidercam");
        // Back to the public camera shows the windows a second time.
        Singleton<RallaLia.UI.ContextManager>.Instance.OnBack();
        Assert.Equal(VisualBackgroundType.Public, football.CameraSlot.CurVisualBackground);
        SettingWindow settings = Window<SettingWindow>();
        Text value = Get<Text>(settings, "valueText");
        Hover(Item(WindowMsgDef.Setting_Brightness));
        Assert.Equal("50%", value.text);
        // The brightness page shows 128 of 255 as 50 %, and a volume notice while it shows leaves
        // that text as it is.
        SettingTool.Volume = 15;
        NativeMessage("SettingWindow_ReceiveNativeMessage^volume");
        Assert.Equal("50%", value.text);

        Hover(Item(WindowMsgDef.Setting_Sound));
        // Hovering the sound item reads the volume again, now 15 of 15.
        Assert.Equal("100%", value.text);
        Click(Window<NavigationWindow>().transform.Find("Exit"));
        Assert.True(PlayerLoop.RunUntil(() => welcome != null && SoccerVR.SceneManager.CurScene == welcome && !SoccerVR.SceneManager.IsLoading, 5f));
        // Unity's == reports a destroyed object as null, so the window went with the match scene.
        Assert.True(settings == null);
        SettingTool.Volume = 0;
        NativeMessage("SettingWindow_ReceiveNativeMessage^volume");
        // The notice after leaving reaches no window: the old text keeps 100 % and nothing throws.
        Assert.Equal("100%", value.text);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void WithoutTheHeadsetsVolumeRangeTheSettingsWindowShowsNoVolume()
    {
        // With a range of 0 the volume shows as 0 %, lighting only step 0.
        SettingTool.MaxVolume = 0;
        Launch("live://live?MatchID=7", "Public");
        SettingWindow settings = Window<SettingWindow>();
        Assert.Equal("0%", Get<Text>(settings, "valueText").text);
        Assert.Equal(1, Lit(settings));
    }

    [Fact]
    public void TheNavigationOpensThePageItNamesFollowsTheCameraSlotAndExitsToWelcome()
    {
        Launch("live://live?MatchID=7", "Spidercam");
        NavigationWindow navigation = Window<NavigationWindow>();
        // The Spidercam layout added in Launch.
        Assert.Equal(new Vector3(0, -4, 3), navigation.transform.localPosition);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), navigation.transform.localScale);
        // Each group starts on its first item.
        GameObject team1 = Get<GameObject>(Window<PlayerInfoWindow>(), "team_1"), team2 = Get<GameObject>(Window<PlayerInfoWindow>(), "team_2");
        GameObject page1 = Get<GameObject>(Window<StatisticWindow>(), "page_1"), page2 = Get<GameObject>(Window<StatisticWindow>(), "page_2");
        Assert.True(team1.activeSelf && !team2.activeSelf);
        Assert.True(page1.activeSelf && !page2.activeSelf);

        // A hover in the player group switches the teams and leaves the statistics page alone.
        Hover(Item(WindowMsgDef.PlayerInfoOfVisitor));
        Assert.True(!team1.activeSelf && team2.activeSelf);
        Assert.True(page1.activeSelf && !page2.activeSelf);
        Hover(Item(WindowMsgDef.StaticOfVisitor));
        Assert.True(!page1.activeSelf && page2.activeSelf);
        // The visitor statistic item takes the selection from the host one only; the player group
        // keeps its own selection.
        Assert.True(Item(WindowMsgDef.StaticOfVisitor).IsSelected);
        Assert.False(Item(WindowMsgDef.StaticOfHost).IsSelected);
        Assert.True(Item(WindowMsgDef.PlayerInfoOfVisitor).IsSelected);

        // Back to the public camera moves the same window to the Public360Camera layout.
        Singleton<RallaLia.UI.ContextManager>.Instance.OnBack();
        Assert.Equal(new Vector3(0, -2, 6), navigation.transform.localPosition);
        Assert.Equal(Vector3.one, navigation.transform.localScale);

        // Exit loads the welcome scene; the wait allows 5 s for loading to finish.
        Click(navigation.transform.Find("Exit"));
        Assert.True(PlayerLoop.RunUntil(() => welcome != null && SoccerVR.SceneManager.CurScene == welcome && !SoccerVR.SceneManager.IsLoading, 5f));
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void TheVipWindowsTabsShowTheLineUpsTheStatisticsOrTheScoreboardOfTheMatch()
    {
        Launch("live://live?MatchID=7", "Public");
        // GetComponentsInChildren without true skips inactive rows, so only rows showing a player
        // count.
        Text[] hostPlayers = vip.TeamsGroup.transform.Find("PlayersOfHost").GetComponentsInChildren<Text>().Where(t => t.name == "Name").ToArray();
        Assert.Equal(new[] { "Adam Reed", "Ben Cole" }, hostPlayers.Select(t => t.text));
        Assert.Equal("10", vip.TeamsGroup.transform.Find("PlayersOfVisitor").GetComponentsInChildren<Text>().First(t => t.name == "Number").text);
        ProgressBarControl shots = vip.StatisticGroup.transform.Find("ShotsHost").GetComponent<ProgressBarControl>();
        Assert.Equal("7", shots.progressValue.text);
        // 7 of 11 shots: 2 + 280 * 7 / 11.
        Assert.Equal(180f, shots.progressRect.sizeDelta.x);
        // 103 is the visitor's 4 of 11: 2 + 280 × 4 / 11 is about 103.8, and the width drops the
        // fraction.
        Assert.Equal(103f, vip.StatisticGroup.transform.Find("ShotsVisitor").GetComponent<ProgressBarControl>().progressRect.sizeDelta.x);
        Assert.Equal("23:10", vip.ScoreboardGroup.transform.Find("MatchTime").GetComponent<Text>().text);

        // A tab click shows its group at alpha 1 with raycasts and interaction, and hides the
        // others at 0 without raycasts. It also moves SelectedBg to the tab and colours only its
        // label gold.
        Click(vip.transform.Find("Tabs/Statistic"));
        Assert.Equal(1f, vip.StatisticGroup.alpha);
        Assert.True(vip.StatisticGroup.blocksRaycasts && vip.StatisticGroup.interactable);
        Assert.Equal(0f, vip.TeamsGroup.alpha);
        Assert.False(vip.TeamsGroup.blocksRaycasts || vip.ScoreboardGroup.blocksRaycasts);
        Assert.Equal(new Vector2(400, 0), vip.SelectedBg.anchoredPosition);
        Assert.Equal(Gold, vip.transform.Find("Tabs/Statistic/Label").GetComponent<Text>().color);
        Assert.Equal(Color.white, vip.transform.Find("Tabs/Teams/Label").GetComponent<Text>().color);

        Click(vip.transform.Find("Tabs/Scoreboard"));
        Assert.Equal(1f, vip.ScoreboardGroup.alpha);
        Assert.Equal(0f, vip.StatisticGroup.alpha);
        Assert.False(vip.StatisticGroup.interactable);

        // A goal reaches the scoreboard as it is pushed.
        FootballTests.Push("Data/GameInformation/RealTime/Pull/Scoreboard", "{\"Host\":2,\"Visitor\":0,\"MatchTime\":\"51:20\"}");
        // The test waits up to 2 s for the pushed host score to show.
        Assert.True(PlayerLoop.RunUntil(() => vip.ScoreboardGroup.transform.Find("Host").GetComponent<Text>().text == "2", 2f));
        Assert.Equal("51:20", vip.ScoreboardGroup.transform.Find("MatchTime").GetComponent<Text>().text);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void ALineUpListGrowsAndHidesItsRowsWithThePushedPlayers()
    {
        Launch("live://live?MatchID=7", "Public");
        Transform host = vip.TeamsGroup.transform.Find("PlayersOfHost");
        Func<string[]> shown = () => host.GetComponentsInChildren<Text>().Where(t => t.name == "Name").Select(t => t.text).ToArray();
        // The template row is one of the children, so 11 rows exist before any push.
        Assert.Equal(11, host.childCount - 1);
        // Twelve host players and one visitor: the host list adds a twelfth row.
        FootballTests.Push("Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation",
            "[{\"Player\":[" + string.Join(",", Enumerable.Range(1, 12).Select(i => "{\"Name\":\"P" + i + "\",\"Number\":\"" + i + "\",\"Position\":\"MF\"}")) + "]},{\"Player\":[{\"Name\":\"Carl Moss\",\"Number\":\"10\",\"Position\":\"MF\"}]}]");
        Assert.True(PlayerLoop.RunUntil(() => shown().Length == 12, 2f));
        Assert.Equal("P12", shown()[11]);
        Assert.Equal(12, host.childCount - 1);

        // Then one host player and none for the visitor: only one host row shows and the visitor
        // shows none.
        FootballTests.Push("Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation", "[{\"Player\":[{\"Name\":\"Adam Reed\",\"Number\":\"9\",\"Position\":\"FW\"}]},{\"Player\":[]}]");
        Assert.True(PlayerLoop.RunUntil(() => shown().Length == 1, 2f));
        Assert.Equal("Adam Reed", shown()[0]);
        Assert.Empty(vip.TeamsGroup.transform.Find("PlayersOfVisitor").GetComponentsInChildren<Text>());
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void AListStartingAtItsSecondPlayerHidesTheRowsOfPlayersNoLongerPushed()
    {
        Launch("live://live?MatchID=7", "Public");
        Transform host = vip.TeamsGroup.transform.Find("PlayersOfHost");
        // beginIndex 1 makes the rows start at the second pushed player, so 12 pushed show 11,
        // from P2.
        host.GetComponent<ListController>().beginIndex = 1;
        Func<string[]> shown = () => host.GetComponentsInChildren<Text>().Where(t => t.name == "Name").Select(t => t.text).ToArray();
        FootballTests.Push("Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation",
            "[{\"Player\":[" + string.Join(",", Enumerable.Range(1, 12).Select(i => "{\"Name\":\"P" + i + "\",\"Number\":\"" + i + "\",\"Position\":\"MF\"}")) + "]},{\"Player\":[]}]");
        Assert.True(PlayerLoop.RunUntil(() => shown().Length == 11, 2f));
        Assert.Equal("P2", shown()[0]);

        // A push of two players then shows only the second, with the rows past it hidden.
        FootballTests.Push("Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation", "[{\"Player\":[{\"Name\":\"Adam Reed\",\"Number\":\"9\",\"Position\":\"FW\"},{\"Name\":\"Ben Cole\",\"Number\":\"1\",\"Position\":\"GK\"}]},{\"Player\":[]}]");
        Assert.True(PlayerLoop.RunUntil(() => shown().Contains("Ben Cole"), 2f));
        Assert.Equal(new[] { "Ben Cole" }, shown());
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void AStatisticBarWithNoTotalOrNoNumberStaysEmpty()
    {
        Launch("live://live?MatchID=7", "Public");
        FootballTests.Push("Data/GameInformation/RealTime/Pull/Statistic", "{\"Possession\":[\"60%\",\"40%\"],\"Shots\":[0,0],\"Corners\":[\"-\",2],\"Fouls\":[9,12]}");
        ProgressBarControl possession = vip.StatisticGroup.transform.Find("PossessionHost").GetComponent<ProgressBarControl>();
        Assert.True(PlayerLoop.RunUntil(() => possession.progressValue.text == "60", 2f));
        // 60 of 100: 2 + 280 × 60 / 100 is 170.
        Assert.Equal(170f, possession.progressRect.sizeDelta.x);
        ProgressBarControl shots = vip.StatisticGroup.transform.Find("ShotsHost").GetComponent<ProgressBarControl>();
        Assert.Equal("0", shots.progressValue.text);
        // Shots 0 and 0 give no total, so the bar keeps its base width of 2.
        Assert.Equal(2f, shots.progressRect.sizeDelta.x);
        ProgressBarControl corners = vip.StatisticGroup.transform.Find("CornersHost").GetComponent<ProgressBarControl>();
        Assert.Equal("0", corners.progressValue.text);
        // The host's corners are "-", which is not a number: the value shows 0 and the bar stays
        // at 2.
        Assert.Equal(2f, corners.progressRect.sizeDelta.x);
        // The visitor's 2 corners against a host value that is no number fill nothing either.
        Assert.Equal(2f, vip.StatisticGroup.transform.Find("CornersVisitor").GetComponent<ProgressBarControl>().progressRect.sizeDelta.x);
    }

    [Fact]
    public void TheControlPanelTogglesInFrontOfTheViewerAndInAReplayItsProgressBarSeeksTheStream()
    {
        Launch("replay://replay?MatchID=7", "Public");
        // The head is turned 90° about the vertical axis, so the viewer looks along +x.
        GvrViewer.Instance.SetHeadOrientation(Quaternion.Euler(0, 90, 0));
        PlayerLoop.RunFrames(2);
        // The panel waits hidden under the scene's windows; the menu button's click event tells the
        // windows to show it.
        var go = new GameObject("PolyControlPanel", typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(football.UIRoot.transform, false);
        PolyControlPanel panel = go.AddComponent<PolyControlPanel>();
        foreach (string trigger in new[] { "RecenterTrigger", "ReturnTriger", "ShowSceneTrigger", "ShowDetailPanelTrigger", "ShowVirtualScreenTrigger" })
            Set(panel, trigger, Add<RectTransform>(go.transform, trigger).gameObject);
        GameObject other = Add<RectTransform>(football.UIRoot.transform, "OtherWindow").gameObject;
        other.SetActive(false);
        // WindowsOpen is the window whose being active keeps the menu from showing the panel.
        panel.WindowsOpen = other;
        Button menu = Add<Button>(football.UIRoot.transform, "Menu");
        menu.onClick.AddListener(() => football.UIRoot.BroadcastWindowMessage((int)MessageDef.ShowControlPannel));
        // Progress bars before the panel first shows, to count the one it adds.
        int bars = football.UIRoot.GetComponentsInChildren<VideoProgressWindow>().Length;

        Click(menu);
        Assert.True(go.activeSelf);
        // The panel opens facing along the gaze, at (10, 0, 0), 10 units out along +x.
        Assert.True(Vector3.Distance(new Vector3(1, 0, 0), go.transform.forward) < 1e-4f);
        Assert.True(Vector3.Distance(new Vector3(10, 0, 0), go.transform.position) < 1e-3f);
        Assert.Equal(bars + 1, football.UIRoot.GetComponentsInChildren<VideoProgressWindow>().Length);
        // The panel's progress bar drives the scene player's video.
        Assert.Same(football.Player.VideoInterface, panel.MovieProgressPanel.VideoInstance);
        Assert.True(PlayerLoop.RunUntil(() => football.Player.VideoInterface.VideopPlayer.TotalDuration > 0, 3f));
        // Half the bar seeks the stream; the wait passes once the position reaches 2,700,000 ms,
        // which is 45 minutes.
        panel.MovieProgressPanel.Progress.value = 0.5f;
        Assert.True(PlayerLoop.RunUntil(() => football.Player.VideoInterface.VideopPlayer.CurPos() >= 45 * 60 * 1000, 2f));

        Click(menu);
        Assert.False(go.activeSelf);
        // While another window is open the menu leaves the panel hidden.
        other.SetActive(true);
        Click(menu);
        Assert.False(go.activeSelf);
        other.SetActive(false);
        Click(menu);
        Assert.True(go.activeSelf);
        // Showing the panel again adds no second progress bar.
        Assert.Equal(bars + 1, football.UIRoot.GetComponentsInChildren<VideoProgressWindow>().Length);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void TheControlPanelShownAgainAnswersAClickOnce()
    {
        Launch("live://live?MatchID=7", "Public");
        var go = new GameObject("PolyControlPanel", typeof(RectTransform));
        go.SetActive(false);
        go.transform.SetParent(football.UIRoot.transform, false);
        PolyControlPanel panel = go.AddComponent<PolyControlPanel>();
        Set(panel, "ReturnTriger", Add<RectTransform>(go.transform, "ReturnTriger").gameObject);
        int returns = 0;
        panel.Return = () => returns++;
        // Shown, hidden and shown again by the menu's message.
        for (int i = 0; i < 3; i++)
            football.UIRoot.BroadcastWindowMessage((int)MessageDef.ShowControlPannel);
        Assert.True(go.activeSelf);
        Click(go.transform.Find("ReturnTriger"));
        Assert.Equal(1, returns);
        Assert.Empty(TestStart.Exceptions);
    }
}
