/*
 * An integration test that starts playback on READY and passes only if the first-frame event has
 * fired by the time the 5-second check runs. A 360 sphere renderer receives the texture at that
 * first frame.
 */
using UnityEngine;
using VideoPlayer;

public class VideoPlayerTests_testPlay : MonoBehaviour
{
    VideoPlayer.IVideoPlayer player;
    IVideoRenderer videoRenderer;
    bool playFirstFrame = false;
    void Start()
    {
        player = Builder.BuildPlayer();

        GameObject videoSphere = new GameObject();
        videoRenderer = videoSphere.AddComponent<VideoRendererSphere360>();
        videoSphere.transform.parent = this.gameObject.transform;

        player.Load("streamasset://logo.mp4");
        player.Events.AddListener(IVideoPlayer.Event.EVENT_READY, x =>
        {
            Debug.Log("VideoReady");
            x.Play();
        });


        player.Events.AddListener(IVideoPlayer.Event.EVENT_ERROR, x =>
        {
            Debug.Log("VideoFailed");
            IntegrationTest.Fail();
        });
        player.Events.AddListener(IVideoPlayer.Event.EVENT_FIRSTFRAME, x =>
        {
            videoRenderer.SetSource(player.GetTexture());
            // This flag is the only thing check inspects; an error event fails the test
            // separately.
            playFirstFrame = true;
        });
        // Counted from Start, not from READY, so loading and the first frame must both finish
        // within 5 s.
        base.Invoke("check", 5);
    }

    void Update()
    {

    }

    void check()
    {
        if (playFirstFrame) IntegrationTest.Pass();
        else IntegrationTest.Fail();
    }
}
