/*
 * Checks the logo shown in the theatre for a film. A startPlayer message with the film's JSON
 * opens new_theater, whose registered builder creates the player and a Logo object carrying
 * FakedLogo. The logo then asks the server's getProgramOps for code f001, shows the returned
 * picture and moves itself. The tests count those requests to check the 100-second repeat, that
 * the repeat ends when the logo is destroyed, and that each replaced texture is released.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.UI;
using Xunit;

public class LogoTests : EngineTest
{
    FakedLogo logo;

    public LogoTests()
    {
        PlayerLoop.Prefabs["Normal/Cinema/IMAX"] = () => CinemaTests.Space(SpaceMode.SM_IMAX);
        PlayerLoop.Scenes["new_theater"] = scene =>
        {
            CinemaTest.Player();
            var go = new GameObject("Logo", typeof(RectTransform));
            go.AddComponent<RawImage>();
            // Starts at z 10 so the move to z 2 after the info arrives can be seen, with x and y
            // left alone.
            go.transform.localPosition = new Vector3(1f, 2f, 10f);
            logo = go.AddComponent<FakedLogo>();
        };
    }

    public override void Dispose()
    {
        // The launcher closes the theatre, so the player leaves its scene while the rig is still there.
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "split_destroy");
        PlayerLoop.RunFrames(3);
        base.Dispose();
    }

    /// <summary>
    /// Counts getProgramOps requests whose code parameter is f001, the sid inside media.
    /// </summary>
    static int Requests()
    {
        return TestStart.Server.Received.Count(r => r.Path.EndsWith("/program/getProgramOps") && r.Param("code") == "f001");
    }

    const string media = "{\"movieFormat\":\"2D\",\"movieMode\":\"NORMAL\",\"movieQuality\":\"SD\",\"movieSource\":\"ONLINE\",\"progress\":0," +
        "\"sid\":\"f001\",\"title\":\"Ocean Deep\",\"videoType\":\"movie\",\"path\":[{\"bittype\":\"SD\",\"url\":\"http://vod.media-cdn.example/vod/ocean_deep.mp4\",\"renderType\":\"PLANE_2D\"}]}";

    [Fact]
    public void AFilmsLogoIsPlacedFromItsInfoAndAskedAgainEvery100Seconds()
    {
        TestStart.Splash();
        int before = Requests();
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startPlayer^http://vod.media-cdn.example/vod/ocean_deep.mp4^" + media);
        Assert.True(PlayerLoop.RunUntil(() => logo != null, 5f));
        RawImage image = logo.GetComponent<RawImage>();

        Assert.True(PlayerLoop.RunUntil(() => image.texture != null, 6f));
        // Exactly one request; the picture is 64 wide and the logo has moved to z 2.
        Assert.Equal(before + 1, Requests());
        Assert.Equal(64, image.texture.width);
        Assert.Equal(new Vector3(1f, 2f, 2f), logo.transform.localPosition);

        Texture first = image.texture;
        // Ninety one-second frames stay below 100 seconds, so the count is unchanged; fifteen more
        // bring it to 105 seconds, and a second request follows.
        PlayerLoop.RunFrames(90, 1f);
        Assert.Equal(before + 1, Requests());
        PlayerLoop.RunFrames(15, 1f);
        Assert.True(PlayerLoop.RunUntil(() => Requests() == before + 2, 3f));
        Assert.True(PlayerLoop.RunUntil(() => image.texture != first, 3f));
        Assert.Equal(new Vector3(1f, 2f, 2f), logo.transform.localPosition);
        Assert.Empty(TestStart.Exceptions);
    }

    [Fact]
    public void ADestroyedLogoStopsAskingForItsInfo()
    {
        TestStart.Splash();
        int before = Requests();
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startPlayer^http://vod.media-cdn.example/vod/ocean_deep.mp4^" + media);
        Assert.True(PlayerLoop.RunUntil(() => logo != null && logo.GetComponent<RawImage>().texture != null, 8f));
        Assert.Equal(before + 1, Requests());

        // Once the object is gone, 110 seconds pass, beyond the 100-second point, and no further
        // request arrives.
        Object.Destroy(logo.gameObject);
        PlayerLoop.RunFrames(110, 1f);
        Assert.False(PlayerLoop.RunUntil(() => Requests() > before + 1, 3f));
    }

    [Fact]
    public void ANewLogoPictureReleasesTheOneItReplaces()
    {
        TestStart.Splash();
        UnityPlayer.UnitySendMessage("PluginInterface", "MessageFromPlugin", "StartScene^startPlayer^http://vod.media-cdn.example/vod/ocean_deep.mp4^" + media);
        Assert.True(PlayerLoop.RunUntil(() => logo != null && logo.GetComponent<RawImage>().texture != null, 8f));
        RawImage image = logo.GetComponent<RawImage>();
        Texture first = image.texture;

        PlayerLoop.RunFrames(105, 1f);
        Assert.True(PlayerLoop.RunUntil(() => image.texture != first, 5f));
        // One more frame lets the destroy take effect; a destroyed Unity object then compares
        // equal to null.
        PlayerLoop.RunFrames(1);
        Assert.True(first == null);
    }
}
