/*
 * Launches a live match and feeds it referee and score pushes, then reads the banner's animator
 * state and text fields to see what the scene shows. BannerPrefab registers the factory for the
 * banner prefab. Each test must call Launch first: it builds the football scene with the banner's
 * EventRegist and waits until the banner has shown the match's earlier events and gone idle.
 * Referee builds the JSON body of a referee push, which FootballTests.Push wraps and delivers.
 * Each test ends by checking that no exception was recorded.
 */
using System;
using System.Linq;
using SoccerVR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SoccerTests;

/// The event banner of a live match: the referee's and the score's pushes come down as an animated
/// banner with the card, penalty, goal or substitution.
public class EventBannerTests : MatchTest
{
    SceneFootball football;
    EventContentSet banner;
    Animator animator;
    /// <summary>
    /// Seven separate sprites, indexed like the banner's icon array; the tests compare the chosen
    /// icon by reference, so each index must be its own object.
    /// </summary>
    readonly Sprite[] icons = Enumerable.Range(0, 7).Select(i => Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero)).ToArray();

    /// The banner prefab: its animator's controller (come shows it, go hides it) and its content.
    void BannerPrefab()
    {
        // Keyed by the exact path string, backslashes included; the factory runs on every load, so
        // each banner gets new children.
        PlayerLoop.Prefabs["Prefabs\\SceneFootball\\EventPrefab"] = () =>
        {
            var go = new GameObject("EventPrefab", typeof(RectTransform));
            Animator anim = Add<Animator>(go.transform, "Banner");
            // Starts in Idle; the come trigger moves it to eventShow and the go trigger back to
            // Idle, the two states the tests wait on.
            anim.Play("Idle");
            anim.TriggerTransitions["come"] = "eventShow";
            anim.TriggerTransitions["go"] = "Idle";
            EventContentSet content = anim.gameObject.AddComponent<EventContentSet>();
            content.icon = icons;
            content.ActionName = Add<Text>(anim.transform, "ActionName");
            content.PlayerNum = Add<Text>(anim.transform, "PlayerNum");
            content.ActionIcon = Add<Image>(anim.transform, "ActionIcon");
            content.TeamLogo = Add<RawImage>(anim.transform, "TeamLogo");
            content.PlayerName = Add<Text>(anim.transform, "PlayerName");
            content.PlayerNumExchange = Add<Text>(anim.transform, "PlayerNumExchange");
            // A known starting position for the name, so the substitution test can see it move to
            // -446 and come back.
            content.PlayerName.transform.localPosition = new Vector3(-300, 0, 0);
            return go;
        };
    }

    /// A live match whose scene holds the banner's EventRegist; returns once the match's earlier
    /// events have been shown and the banner is gone again.
    void Launch()
    {
        // Match 7 on the public slot from progress 0; the callback adds the banner prefab and an
        // EventRegist object when the football scene loads.
        FootballTests.Launch(PersistentPath, "{\"behaviour\":\"live://live?MatchID=7\",\"defaultSlot\":\"Public\",\"currentProgress\":0}", scene =>
        {
            BannerPrefab();
            new GameObject("EventRegist").AddComponent<EventRegist>();
        });
        football = (SceneFootball)SoccerVR.SceneManager.CurScene;
        // The banner appears under the UI root some time after the scene has loaded, so it is
        // polled for up to 2 seconds.
        Assert.True(PlayerLoop.RunUntil(() => football.UIRoot.GetComponentInChildren<EventContentSet>() != null, 2f));
        banner = football.UIRoot.GetComponentInChildren<EventContentSet>();
        animator = banner.GetComponent<Animator>();
        // The match so far: a yellow card, then the goal.
        Assert.True(PlayerLoop.RunUntil(() => banner.PlayerName.text == "Adam Reed", 6f));
        // Waiting for Idle plus two more frames lets the test's own push start from a banner at
        // rest.
        Assert.True(PlayerLoop.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"), 3f));
        PlayerLoop.RunFrames(2);
    }

    static string Referee(string player, string number, string team, string action)
    {
        // The match time is fixed, and the action is spliced in unescaped, so the caller must pass
        // a complete JSON object.
        return "{\"Player\":\"" + player + "\",\"Number\":\"" + number + "\",\"Team\":\"" + team + "\",\"MatchTime\":\"70:00\",\"Action\":" + action + "}";
    }

    [Fact]
    public void ARefereesCardPushShowsTheCardBannerWithThePlayersNameAndItLeavesAgain()
    {
        Launch();
        // Cleared so that the wait below passes only once this push's logo has loaded, not the one
        // left from the earlier events.
        banner.TeamLogo.texture = null;
        FootballTests.Push("Data/GameInformation/RealTime/Push/Referee", Referee("Dan Hart", "1", "Blue Harbour", "{\"CardGiven\":\"Red\"}"));
        Assert.True(PlayerLoop.RunUntil(() => banner.PlayerName.text == "Dan Hart", 2f));
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("eventShow"));
        Assert.Equal("1", banner.PlayerNum.text);
        Assert.Equal("红牌", banner.ActionName.text);
        // The card layout uses icon 0 and puts the card's colour on the icon.
        Assert.Same(icons[0], banner.ActionIcon.overrideSprite);
        Assert.Equal(Color.red, banner.ActionIcon.color);
        // The visitor's logo comes with it.
        Assert.True(PlayerLoop.RunUntil(() => banner.TeamLogo.texture != null, 3f));
        // Compared by reference: the banner must use the texture cache's in-memory entry for the
        // team image URL, not a copy.
        Assert.Same(TextureManager.Instance.FindInMemory("http://img.soccer.example/team/blue.png", 0, 0), banner.TeamLogo.texture);

        // Nothing else is queued: the banner leaves after a second.
        Assert.True(PlayerLoop.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"), 3f));
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void AGoalPushShowsTheGoalBanner()
    {
        Launch();
        // A score push carries no Action field, yet it still gets the goal layout with icon 5.
        FootballTests.Push("Data/GameInformation/RealTime/Push/GameScore", "{\"Player\":\"Ben Cole\",\"Number\":\"1\",\"Team\":\"Red Lions\",\"MatchTime\":\"88:00\",\"Score\":[2,0]}");
        Assert.True(PlayerLoop.RunUntil(() => banner.PlayerName.text == "Ben Cole", 2f));
        Assert.Equal("进球", banner.ActionName.text);
        Assert.Same(icons[5], banner.ActionIcon.overrideSprite);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("eventShow"));
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void TheBannerHiddenAndShownAgainStillShowsThePushes()
    {
        Launch();
        // Toggling the object runs its disable and enable handlers; the push below must still
        // reach the banner afterwards.
        banner.gameObject.SetActive(false);
        banner.gameObject.SetActive(true);
        FootballTests.Push("Data/GameInformation/RealTime/Push/GameScore", "{\"Player\":\"Ben Cole\",\"Number\":\"1\",\"Team\":\"Red Lions\",\"MatchTime\":\"88:00\",\"Score\":[2,0]}");
        Assert.True(PlayerLoop.RunUntil(() => banner.PlayerName.text == "Ben Cole", 2f));
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void ASubstitutionShowsBothPlayersAndTheNextCardPutsTheBannerBackInPlace()
    {
        Launch();
        // The position set by the prefab; a later card push must put the name back here.
        Vector3 nameAt = banner.PlayerName.transform.localPosition;
        FootballTests.Push("Data/GameInformation/RealTime/Push/Referee", Referee("Adam Reed", "9", "Red Lions", "{\"PlayerExchange\":{\"Player\":\"Sam Fox\",\"Number\":\"17\"}}"));
        // In a substitution, the incoming player's name goes into the action field, so that field
        // is the one waited on.
        Assert.True(PlayerLoop.RunUntil(() => banner.ActionName.text == "Sam Fox", 2f));
        Assert.Equal("Adam Reed", banner.PlayerName.text);
        Assert.Equal("17", banner.PlayerNumExchange.text);
        Assert.True(banner.PlayerNumExchange.gameObject.activeSelf);
        Assert.Same(icons[4], banner.ActionIcon.overrideSprite);
        // The exchange layout colours the number green and moves the name to x = -446.
        Assert.Equal(Color.green, banner.PlayerNum.color);
        Assert.Equal(-446f, banner.PlayerName.transform.localPosition.x);

        // A free kick while it shows: it takes the banner's place two seconds later, in the card layout.
        FootballTests.Push("Data/GameInformation/RealTime/Push/Referee", Referee("Carl Moss", "10", "Blue Harbour", "{\"Penalty\":\"FreeKick\"}"));
        // One second in, the substitution is still on screen and the queued free kick has not
        // replaced it.
        PlayerLoop.RunFor(1f);
        Assert.Equal("Adam Reed", banner.PlayerName.text);
        Assert.True(PlayerLoop.RunUntil(() => banner.PlayerName.text == "Carl Moss", 2f));
        Assert.Equal("任意球", banner.ActionName.text);
        Assert.Same(icons[1], banner.ActionIcon.overrideSprite);
        // The card layout undoes each exchange change: the name position, the hidden second number
        // and the yellow number colour.
        Assert.Equal(nameAt, banner.PlayerName.transform.localPosition);
        Assert.False(banner.PlayerNumExchange.gameObject.activeSelf);
        Assert.Equal(Color.yellow, banner.PlayerNum.color);
        Assert.True(PlayerLoop.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"), 3f));
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void TheSamePushArrivingTwiceAtOnceShowsOneBanner()
    {
        Launch();
        int shown = 0;
        // Counts Event_Push deliveries for this player only, so the match's earlier events do not
        // add to the count.
        Action<object> heard = o => { if (((RefereeInfo)o).Player == "Dan Hart") shown++; };
        football.Events.AddListener(SceneFootball.Event_Push, heard);
        string card = Referee("Dan Hart", "1", "Blue Harbour", "{\"CardGiven\":\"Yellow\"}");
        // The identical push is sent twice in the same frame; only one delivery may come out of
        // it.
        FootballTests.Push("Data/GameInformation/RealTime/Push/Referee", card);
        FootballTests.Push("Data/GameInformation/RealTime/Push/Referee", card);
        Assert.True(PlayerLoop.RunUntil(() => shown == 1, 2f));
        Assert.Equal("黄牌", banner.ActionName.text);
        Assert.True(PlayerLoop.RunUntil(() => animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"), 3f));
        // Another 2.5 seconds after the banner has left, giving a second banner time to appear;
        // the count must still be one.
        PlayerLoop.RunFor(2.5f);
        Assert.Equal(1, shown);
        football.Events.RemoveListner(SceneFootball.Event_Push, heard);
        Assert.Empty(TestStart.Exceptions);
    }
}
