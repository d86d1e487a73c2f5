/*
 * An integration test that passes when the default-built player reports ready for a bundled stream
 * asset and fails on an error event; it never starts playback.
 */
using UnityEngine;
using VideoPlayer;

public class VideoPlayerTests_testLoad : MonoBehaviour
{
    void Start()
    {
        var player = VideoPlayer.Builder.BuildPlayer();
        player.Load("streamasset://logo.mp4");
        player.Events.AddListener(IVideoPlayer.Event.EVENT_READY, x =>
        {
            Debug.Log("VideoReady");
            IntegrationTest.Pass();
        });


        player.Events.AddListener(IVideoPlayer.Event.EVENT_ERROR, x =>
        {
            Debug.Log("VideoFailed");
            IntegrationTest.Fail();
        });
    }
}
