/*
 * Launches a live football match with hand-built line-up and statistics windows, and checks what
 * they show from the match data served by the fixtures. PanelPrefabs registers both windows
 * through FootballTests.Window and fills their private fields with FootballTests.Set. Launch
 * registers them and places a TeamLogoHandler for team index 1, drawing into logoMaterial, through
 * a scene callback, then keeps the current SceneFootball. Tabs switch on hover, since each
 * Selectable3D carries a WindowMsgDef. Rows returns the active rows of a team's list, and Field
 * reads a Text by child name.
 */
using System.Collections.Generic;
using System.Linq;
using SoccerVR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static SoccerTests;

/// The panels of a live match: the two teams' line-ups with each player's card, the match statistics
/// of each team, and the team logos, all from the match data.
public class TeamPanelTests : MatchTest
{
    SceneFootball football;
    TeamLogoHandler logo;
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own material. The logo
    /// tests watch its mainTexture.
    /// </summary>
    readonly Material logoMaterial = new Material(Shader.Find("Standard"));
    /// <summary>
    /// The same child names serve both the list rows and the player card, so Field can read either
    /// one with these names.
    /// </summary>
    static readonly string[] RowFields = { "Number", "Name", "Position" };
    /// <summary>
    /// The order of these names matches the expected number arrays and the keys in the pushed
    /// statistics JSON.
    /// </summary>
    static readonly string[] Statistics = { "Possession", "Shots", "Corners", "Fouls" };

    /// A tab of the window's tab group that tells the windows its message when hovered.
    static Selectable3D Tab(SelectableGroup group, string name, WindowMsgDef msg)
    {
        // Setting the private group field makes the tab a member of the window's tab group.
        // Hovering the tab sends msg.
        Selectable3D tab = Add<Selectable3D>(group.transform, name);
        FootballTests.Set(tab, "group", group);
        tab.msg = msg;
        return tab;
    }

    /// A team's page: the list of its players ("Players-<team>"), a row a player from the row template.
    static GameObject Team(Transform window, int team, string config)
    {
        // Page names are one-based while list names are zero-based: team 1 gives "Team-2" holding
        // "Players-1", the exact path Rows looks up.
        RectTransform page = Add<RectTransform>(window, "Team-" + (team + 1));
        ListController list = page.gameObject.AddComponent<ListController>();
        list.configFileName = config;
        list.childContainer = Add<RectTransform>(page, "Players-" + team);
        PlayerInfoHandler row = Add<PlayerInfoHandler>(page, "Player");
        // The hover test checks these colours: the hovered row turns yellow, the other rows grey,
        // and all rows white after the pointer leaves the window.
        row.normalColor = Color.white;
        row.demitint = Color.grey;
        row.selectColor = Color.yellow;
        foreach (string field in RowFields)
            row.tweenTexts.Add(Add<Text>(row.transform, field));
        // The row built here serves only as the template; the list fills childContainer using the
        // named config.
        list.prefab = row.gameObject;
        return page.gameObject;
    }

    /// The line-up and statistics window prefabs with their Inspector fields.
    static void PanelPrefabs()
    {
        FootballTests.Window<PlayerInfoWindow>(w =>
        {
            SelectableGroup tabs = Add<SelectableGroup>(w.transform, "Tabs");
            Tab(tabs, "Host", WindowMsgDef.PlayerInfoOfHost);
            Tab(tabs, "Visitor", WindowMsgDef.PlayerInfoOfVisitor);
            FootballTests.Set(w, "team_1", Team(w.transform, 0, "Config/PlayerListHost"));
            FootballTests.Set(w, "team_2", Team(w.transform, 1, "Config/PlayListVisitor"));
            PlayerDetailWindow detail = Add<PlayerDetailWindow>(w.transform, "Detail");
            Controller card = Add<Controller>(detail.transform, "Card");
            card.configFileName = "Config/PlayerDetail";
            foreach (string field in RowFields)
                Add<Text>(card.transform, field);
            FootballTests.Set(detail, "playerDetailController", card);
            // The card starts at (0,-40,0), matching its startPosition. Hovering slides it to
            // zero, and leaving the window puts it back at the start.
            FootballTests.Set(detail, "startPosition", new Vector3(0, -40, 0));
            FootballTests.Set(detail, "endPostion", Vector3.zero);
            detail.transform.localPosition = new Vector3(0, -40, 0);
            FootballTests.Set(detail, "teamName", Add<Text>(detail.transform, "TeamName"));
            FootballTests.Set(detail, "logo", Add<RawImage>(detail.transform, "Logo"));
            FootballTests.Set(detail, "cardName", Add<Text>(detail.transform, "CardName"));
            FootballTests.Set(detail, "cardValue", Add<Text>(detail.transform, "CardValue"));
            // The cursor starts under the window; the hover test later finds it under the hovered
            // row.
            FootballTests.Set(detail, "cursor", Add<RectTransform>(w.transform, "Cursor").gameObject);
            FootballTests.Set(w, "detailWindow", detail);
        });
        FootballTests.Window<StatisticWindow>(w =>
        {
            SelectableGroup tabs = Add<SelectableGroup>(w.transform, "Tabs");
            Tab(tabs, "Host", WindowMsgDef.StaticOfHost);
            Tab(tabs, "Visitor", WindowMsgDef.StaticOfVisitor);
            // Page 1 is read from the host config and page 2 from the visitor config, and they are
            // stored in the page_1 and page_2 fields.
            for (int page = 1; page <= 2; page++)
            {
                Controller numbers = Add<Controller>(w.transform, "Page-" + page);
                numbers.configFileName = page == 1 ? "Config/StatisticHost" : "Config/StatisticVisitor";
                foreach (string field in Statistics)
                    Add<Text>(numbers.transform, field);
                FootballTests.Set(w, "page_" + page, numbers.gameObject);
            }
        });
    }

    /// A live match whose scene holds the visitor's logo on a board.
    void Launch()
    {
        FootballTests.Launch(PersistentPath, "{\"behaviour\":\"live://live?MatchID=7\",\"defaultSlot\":\"Public\",\"currentProgress\":0}", scene =>
        {
            PanelPrefabs();
            logo = new GameObject("VisitorBoard").AddComponent<TeamLogoHandler>();
            // Team index 1 is the visitor, whose logo the tests expect from /team/blue.png.
            FootballTests.Set(logo, "teamIndex", 1);
            FootballTests.Set(logo, "target", logoMaterial);
        });
        football = (SceneFootball)SoccerVR.SceneManager.CurScene;
    }

    static void Hover(Component c)
    {
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
    }

    static List<Transform> Rows(Component window, int team)
    {
        Transform list = window.transform.Find("Team-" + (team + 1) + "/Players-" + team);
        // Only active children count, so spare rows that the list keeps inactive are skipped.
        return Enumerable.Range(0, list.childCount).Select(list.GetChild).Where(row => row.gameObject.activeSelf).ToList();
    }

    static string Field(Transform parent, string name)
    {
        return parent.Find(name).GetComponent<Text>().text;
    }

    [Fact]
    public void ThePlayerWindowListsEachTeamsPlayersFromTheMatchData()
    {
        Launch();
        PlayerInfoWindow window = football.UIRoot.GetComponentInChildren<PlayerInfoWindow>(true);
        Assert.True(PlayerLoop.RunUntil(() => window.gameObject.activeSelf, 3f));
        Assert.True(window.transform.Find("Team-1").gameObject.activeSelf);
        // The host page shows first and the visitor page stays hidden until its tab is hovered.
        Assert.False(window.transform.Find("Team-2").gameObject.activeSelf);
        Assert.Equal(new[] { "Adam Reed", "Ben Cole" }, Rows(window, 0).Select(row => Field(row, "Name")));
        Assert.Equal(new[] { "9", "1" }, Rows(window, 0).Select(row => Field(row, "Number")));

        Hover(window.transform.Find("Tabs/Visitor"));
        Assert.False(window.transform.Find("Team-1").gameObject.activeSelf);
        Assert.True(window.transform.Find("Team-2").gameObject.activeSelf);
        Assert.Equal(new[] { "Carl Moss", "Dan Hart" }, Rows(window, 1).Select(row => Field(row, "Name")));
        Assert.Equal(new[] { "MF", "GK" }, Rows(window, 1).Select(row => Field(row, "Position")));
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void HoveringAPlayerSlidesInHisCardWithHisTeamAndCardsAndLeavingTheWindowHidesIt()
    {
        Launch();
        PlayerInfoWindow window = football.UIRoot.GetComponentInChildren<PlayerInfoWindow>(true);
        Assert.True(PlayerLoop.RunUntil(() => window.gameObject.activeSelf, 3f));
        Hover(window.transform.Find("Tabs/Visitor"));
        List<Transform> rows = Rows(window, 1);
        PlayerDetailWindow detail = window.GetComponentInChildren<PlayerDetailWindow>(true);
        Transform card = detail.transform.Find("Card");

        // Hovering the second visitor row, Dan Hart, fills the card with his details, his team
        // name and his card count. It also recolours the rows.
        Hover(rows[1]);
        Assert.Equal("Dan Hart", Field(card, "Name"));
        Assert.Equal("GK", Field(card, "Position"));
        Assert.Equal("Blue Harbour", Field(detail.transform, "TeamName"));
        // A red card is shown before yellow ones.
        Assert.Equal("红牌", Field(detail.transform, "CardName"));
        Assert.Equal("1", Field(detail.transform, "CardValue"));
        Assert.Equal(Color.yellow, rows[1].Find("Name").GetComponent<Text>().color);
        Assert.Equal(Color.grey, rows[0].Find("Name").GetComponent<Text>().color);
        // The slide counts as finished only when the position reaches exactly zero, within the 3 s
        // limit.
        Assert.True(PlayerLoop.RunUntil(() => detail.transform.localPosition == Vector3.zero, 3f));
        Assert.NotNull(rows[1].Find("Cursor"));

        Hover(rows[0]);
        Assert.Equal("Carl Moss", Field(card, "Name"));
        Assert.Equal("黄牌", Field(detail.transform, "CardName"));
        Assert.Equal("1", Field(detail.transform, "CardValue"));

        // Leaving the whole window, not a row, hides the card, resets its position and restores
        // the row colours.
        ExecuteEvents.Execute(window.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
        Assert.True(PlayerLoop.RunUntil(() => !detail.gameObject.activeSelf, 3f));
        Assert.Equal(new Vector3(0, -40, 0), detail.transform.localPosition);
        Assert.Equal(Color.white, rows[0].Find("Name").GetComponent<Text>().color);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void TheStatisticsWindowShowsEachTeamsNumbers()
    {
        Launch();
        StatisticWindow window = football.UIRoot.GetComponentInChildren<StatisticWindow>(true);
        Assert.True(PlayerLoop.RunUntil(() => window.gameObject.activeSelf, 3f));
        Transform host = window.transform.Find("Page-1"), visitor = window.transform.Find("Page-2");
        Assert.True(host.gameObject.activeSelf);
        Assert.False(visitor.gameObject.activeSelf);
        // The host values are 55, 7, 3 and 9, in the order of Statistics.
        Assert.Equal(new[] { "55", "7", "3", "9" }, Statistics.Select(s => Field(host, s)));

        Hover(window.transform.Find("Tabs/Visitor"));
        Assert.False(host.gameObject.activeSelf);
        Assert.Equal(new[] { "45", "4", "2", "12" }, Statistics.Select(s => Field(visitor, s)));
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void StatisticsPushedOverTheLongConnectionChangeTheNumbersShown()
    {
        Launch();
        StatisticWindow window = football.UIRoot.GetComponentInChildren<StatisticWindow>(true);
        Assert.True(PlayerLoop.RunUntil(() => window.gameObject.activeSelf, 3f));
        Transform host = window.transform.Find("Page-1");
        // Each value is a [host, visitor] pair, so the host page must come to show 60 and 9.
        FootballTests.Push("Data/GameInformation/RealTime/Pull/Statistic", "{\"Possession\":[60,40],\"Shots\":[9,4],\"Corners\":[3,2],\"Fouls\":[9,13]}");
        Assert.True(PlayerLoop.RunUntil(() => Field(host, "Possession") == "60", 2f));
        Assert.Equal("9", Field(host, "Shots"));
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void ATeamsLogoLoadsFromTheMatchDataOntoItsBoard()
    {
        Launch();
        Assert.True(PlayerLoop.RunUntil(() => logoMaterial.mainTexture != null, 3f));
        // The 64-pixel width shows that the image downloaded from the match data's logo URL was
        // applied.
        Assert.Equal(64, logoMaterial.mainTexture.width);
        Assert.Contains(TestStart.Server.Received, r => r.Host == "img.soccer.example" && r.Path == "/team/blue.png");
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void ANewLogoPushedForTheTeamReplacesTheOldOne()
    {
        Launch();
        Assert.True(PlayerLoop.RunUntil(() => logoMaterial.mainTexture != null, 3f));
        // The first texture is kept by reference, so replacement is detected when mainTexture
        // becomes a different object.
        Texture first = logoMaterial.mainTexture;
        // The pushed path names team 1, the index this board was given. The new URL must be
        // requested, and its texture must replace the first one.
        FootballTests.Push("Data/GameInformation/RealTime/Pull_Push/TeamInformation/1/Img", "\"http://img.soccer.example/team/blue-away.png\"");
        Assert.True(PlayerLoop.RunUntil(() => TestStart.Server.Received.Any(r => r.Path == "/team/blue-away.png"), 3f));
        Assert.True(PlayerLoop.RunUntil(() => logoMaterial.mainTexture != first, 3f));
        Assert.Empty(TestStart.Exceptions);
    }
}
