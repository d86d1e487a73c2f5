using System;
using System.Collections.Generic;
using SoccerVR;
using UnityEngine;
using UnityEngine.Android;
using VideoPlayer;
using Xunit;

/// SoccerVR's video: the launcher player on the headset's decoder, the renderers, and the colour time code.
public class VideoTimeCodeTests : EngineTest
{
    public VideoTimeCodeTests()
    {
        EasyMovieTexture.Length = 4000;
    }

    public override void Dispose()
    {
        TimerExecutor.TimeProducer = TimerExecutor.GetNowLocalUnixTime;
        EasyMovieTexture.Length = 120000;
        base.Dispose();
    }

    static List<string> Record(IVideoPlayer player)
    {
        var events = new List<string>();
        foreach (string e in new[] { "EVENT_READY", "EVENT_FIRSTFRAME", "EVENT_SEEKCOMPLETE", "EVENT_PAUSE", "EVENT_RESUME", "EVENT_END", "EVENT_ERROR" })
            player.Events.AddListener(e, p => events.Add(e));
        return events;
    }

    [Fact]
    public void TheLauncherPlayerPlaysAStreamThroughTheHeadsetDecoder()
    {
        TestStart.Splash();
        IVideoPlayer player = new GameObject("VideoPlayer").AddComponent<VideoPlayerLauncherPlayer>();
        player.Init();
        List<string> events = Record(player);
        player.AutoPlay = true;

        player.Load("http://media.example/live/match-1.m3u8");
        Assert.Equal(PlayState.NOT_READY, player.CurState());
        Assert.False(player.IsLocalUrl);

        Assert.True(PlayerLoop.RunUntil(() => events.Contains("EVENT_FIRSTFRAME"), 3f));
        Assert.Equal(PlayState.PLAYING, player.CurState());
        Assert.Equal(new[] { "EVENT_READY", "EVENT_FIRSTFRAME" }, events);
        Assert.Equal(EasyMovieTexture.Width, player.GetTexture().width);
        Assert.Equal(4000, player.TotalDuration);
        Assert.True(PlayerLoop.RunUntil(() => player.CurPos() > 200, 2f));

        player.SeekPos(2500);
        Assert.True(player.CurPos() >= 2500);
        Assert.True(PlayerLoop.RunUntil(() => events.Contains("EVENT_SEEKCOMPLETE"), 2f));
        player.Pause();
        Assert.Equal(PlayState.PAUSED, player.CurState());
        long paused = player.CurPos();
        Assert.InRange(paused, 2500, 3500);
        PlayerLoop.RunFor(0.2f);
        Assert.Equal(paused, player.CurPos());

        player.Resume();
        Assert.True(PlayerLoop.RunUntil(() => player.CurState() == PlayState.END, 3f));
        Assert.Equal(new[] { "EVENT_PAUSE", "EVENT_RESUME", "EVENT_END" }, events.GetRange(events.Count - 3, 3));
        Assert.Equal(4000, player.CurPos());
    }

    [Fact]
    public void AStreamTheDecoderCannotOpenEndsInAnError()
    {
        TestStart.Splash();
        IVideoPlayer player = new GameObject("VideoPlayer").AddComponent<VideoPlayerLauncherPlayer>();
        player.Init();
        List<string> events = Record(player);
        PlayerLoop.RunFrames(1);

        player.Load("file:///sdcard/SoccerVR/no-such-match.mp4");

        Assert.True(PlayerLoop.RunUntil(() => events.Contains("EVENT_ERROR"), 2f));
        Assert.True(player.IsLocalUrl);
        Assert.Equal(PlayState.ERROR, player.CurState());
        Assert.Equal("Error_MEDIA_ERROR_UNKNOWN", player.GetError());
        player.Play();
        Assert.Equal(PlayState.ERROR, player.CurState());
        Assert.DoesNotContain("EVENT_READY", events);
    }

    [Fact]
    public void TheHalfSphereShowsTheSliceOfTheFrameInFront()
    {
        var go = new GameObject("VideoRenender");
        IVideoRenderer renderer = go.AddComponent<VideoRendererSphere180>();
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;
        Vector2[] uv = mesh.uv;

        Assert.Equal(vertices.Length, uv.Length);
        for (int i = 0; i < vertices.Length; i++)
        {
            Assert.InRange(vertices[i].magnitude, 0.999f, 1.001f);
            Assert.True(vertices[i].z > -0.001f);
            // Seen from the centre, u runs from the left edge (x = -1) to the right one.
            if (Mathf.Abs(vertices[i].y) < 0.001f && Mathf.Abs(vertices[i].z) < 0.001f)
                Assert.Equal(vertices[i].x < 0 ? 0f : 1f, uv[i].x, 3);
        }

        var frame = new Texture2D(1920, 1080);
        renderer.SetSource(frame);
        renderer.SetSlice(new Vector2(960, 0), new Vector2(960, 1080), new Vector2(1920, 1080));
        Material material = renderer.GetMaterial();
        Assert.Same(frame, material.mainTexture);
        Assert.Equal(new Vector2(0.5f, 1f), material.mainTextureScale);
        Assert.Equal(new Vector2(0.5f, 0f), material.mainTextureOffset);

        renderer.ReleaseSource();
        Assert.Null(material.mainTexture);
        PlayerLoop.RunFrames(1);
        Assert.True(go == null);
    }

    /// The encoder's event grid as the colour generator sets it.
    static QuaternaryEncodingUtilities Encoder()
    {
        var set = new MatrixSet8X8();
        set.GridSpliter = MatrixSet8X8.SplitLineType.Verticle;
        set.SetMatrix(new Dictionary<int, int> { [0] = 0, [4] = 0, [8] = 1, [12] = 1, [16] = 3, [20] = 3, [24] = 4, [28] = 4, [32] = 5, [36] = 5, [40] = 6, [44] = 6, [48] = 7 });
        return new QuaternaryEncodingUtilities(set, 8);
    }

    [Fact]
    public void TheDecoderReadsBackWhatTheEncoderColours()
    {
        ColorDecoder decoder = new GameObject("TimeCode").AddComponent<ColorDecoder>();
        PlayerLoop.RunFrames(1);
        QuaternaryEncodingUtilities encoder = Encoder();

        // A yellow card (event 1) given twice in a row: the second one is coded in the other half of the grid.
        foreach (bool positive in new[] { true, false })
        {
            encoder.EncodingTime(new DateTime(2026, 12, 13, 20, 31, 7));
            encoder.EncodingScore(2, 1);
            encoder.EncodingEvent(1, positive);
            encoder.EncodingEventMember(10, 3);
            List<Color> blocks = encoder.GetColorBlockList();
            Assert.Equal(9, blocks.Count);
            decoder.UpdateColorList(blocks);

            ColorDecoder.DecodeResult result = decoder.DecodedData;
            Assert.Equal(new TimeSpan(20, 31, 7), result.TimeData);
            Assert.Equal(new[] { 2, 1 }, result.Score);
            Assert.Equal("{\"CardGiven\": \"Yellow\"}", result.EventString);
            Assert.Equal(new[] { 10, 3 }, result.EventInvoledMember);
            Assert.Equal((20 + 31 + 7 + 2 + 1 + (positive ? 8 : 12) + 10 + 3 + QuaternaryColorTool.EncodingSalt) % 10, result.Verifier);
        }

        // An action the grid has no cell for codes as no event.
        encoder.EncodingEvent(-1, true);
        decoder.UpdateColorList(encoder.GetHexColorBlockList());
        Assert.Null(decoder.DecodedData.EventString);
        Assert.Equal(new TimeSpan(20, 31, 7), decoder.DecodedData.TimeData);
    }


    /// The decoder's part: the encoder's nine blocks, 64 pixels square, side by side from (x, y) of the frame.
    static void PaintTimeCode(Texture2D frame, int x, int y, DateTime captionTime)
    {
        QuaternaryEncodingUtilities encoder = Encoder();
        encoder.EncodingTime(captionTime);
        encoder.EncodingScore(1, 0);
        encoder.EncodingEvent(0, true);
        encoder.EncodingEventMember(0, 0);
        List<Color> blocks = encoder.GetColorBlockList();
        for (int i = 0; i < blocks.Count; i++)
            for (int py = 0; py < 64; py++)
                for (int px = 0; px < 64; px++)
                    frame.SetPixel(x + i * 64 + px, y + py, blocks[i]);
        frame.Apply();
    }

    [Fact]
    public void ABuiltVideoPlaysAndItsTimeCodeGivesTheMatchClock()
    {
        TestStart.Splash();
        VideoInterface video = Builder.BuildInstance(PlayerType.IjkPlayer, RendererType.Sphere180, ColorFetcherType.Liner);
        video.gameObject.transform.localScale = Vector3.one * 200;
        IVideoPlayer player = video.VideopPlayer;
        player.AutoPlay = true;
        bool firstFrame = false;
        player.Events.AddListener(IVideoPlayer.Event.EVENT_FIRSTFRAME, p => firstFrame = true);

        // As FootballPlayer sets a slot's time code: the strip's rect in the 1920 by 1080 frame, the match's day, the clock.
        long liveStart = (long)(new DateTime(2026, 12, 13, 11, 0, 0, DateTimeKind.Utc) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        video.VideoTimeCodec.SetCodecRect(new Vector2(0, 1016), new Vector2(576, 64), new Vector2(1920, 1080));
        video.VideoTimeCodec.SetTimeOffset(liveStart);
        video.VideoTimeCodec.GetTime(ref TimerExecutor.TimeProducer);
        player.Load("http://media.example/live/match-1.m3u8");

        Assert.True(PlayerLoop.RunUntil(() => firstFrame, 3f));
        Assert.Equal(PlayState.PLAYING, player.CurState());
        Texture2D frame = (Texture2D)player.GetTexture();
        Assert.Same(frame, video.VideoRenderer.GetMaterial().mainTexture);
        Assert.True(PlayerLoop.RunUntil(() => player.CurPos() > 100, 2f));

        // The caption shows Beijing time (UTC+8): 20:31:07 there is 12:31:07 UTC on the match's day.
        PaintTimeCode(frame, 0, 1016, new DateTime(2026, 12, 13, 20, 31, 7));
        PlayerLoop.RunFrames(2);
        long expected = liveStart + (long)new TimeSpan(1, 31, 7).TotalMilliseconds;
        Assert.Equal(expected, TimerExecutor.TimeProducer());

        PaintTimeCode(frame, 0, 1016, new DateTime(2026, 12, 13, 20, 31, 8));
        PlayerLoop.RunFrames(1);
        Assert.Equal(expected + 1000, TimerExecutor.TimeProducer());
    }

    [Fact]
    public void SwitchingToAnOctahedralStreamReplacesTheRendererAndTheCodec()
    {
        VideoInterface video = Builder.BuildInstance(PlayerType.IjkPlayer, RendererType.Sphere180, ColorFetcherType.Liner);
        PlayerLoop.RunFrames(1);

        Builder.ChangeRendererType(video, RendererType.Octahedron360);
        Builder.ChangeTimecodeType(video, ColorFetcherType.Liner);
        PlayerLoop.RunFrames(1);

        Assert.IsType<VideoRenderOctahedron360>(video.VideoRenderer);
        Assert.Single(video.gameObject.GetComponentsInChildren<IVideoRenderer>());
        Assert.Same(video.VideoTimeCodec, Assert.Single(video.gameObject.GetComponentsInChildren<ITimeCodec>()));
    }
}
