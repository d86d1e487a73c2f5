/*
 * An integration test. Once the player is ready it plays, then uses timed Invoke calls to pause
 * and resume, and passes only if the player reports PLAYING afterwards. A 360 sphere renderer is
 * created under this object and gets the player texture on the first frame.
 */
using UnityEngine;
using VideoPlayer;

public class VideoPlayerTests_testPauseAndResume : MonoBehaviour
{
    VideoPlayer.IVideoPlayer player;
    IVideoRenderer videoRenderer;

    void Start()
    {
        player = Builder.BuildPlayer();

        GameObject videoSphere = new GameObject();
        videoRenderer = videoSphere.AddComponent<VideoRendererSphere360>();
        videoSphere.transform.parent = this.gameObject.transform;

        player.Load("streamasset://ed_1024_512kb.mp4");
        player.Events.AddListener(IVideoPlayer.Event.EVENT_READY, x =>
        {
            Debug.Log("VideoReady");
            Play();
            // Invoke finds methods by name, so renaming Pause, Resume or CheckResume breaks these
            // calls. The delays count from READY: pause at 3 s, resume at 4.5 s, and check at 6 s,
            // which leaves 1.5 s after resuming.
            base.Invoke("Pause", 3);
            base.Invoke("Resume", 4.5f);
            base.Invoke("CheckResume", 6f);

        });


        player.Events.AddListener(IVideoPlayer.Event.EVENT_ERROR, x =>
        {
            Debug.Log("VideoFailed");
            IntegrationTest.Fail();
        });

        player.Events.AddListener(IVideoPlayer.Event.EVENT_FIRSTFRAME, x =>
        {
            // The renderer is bound only when the first frame arrives, and the texture is taken at
            // that point.
            videoRenderer.SetSource(player.GetTexture());
        });



    }

    void FixedUpdate()
    {
    }
    void Play()
    {
        player.Play();
        Debug.Log("Play");
    }

    void Pause()
    {
        player.Pause();
        Debug.Log("Pause");
    }
    void Resume()
    {
        player.Resume();
        Debug.Log("Resume");
    }
    void CheckResume()
    {
        if (player.CurState() == PlayState.PLAYING) IntegrationTest.Pass();
        else IntegrationTest.Fail();
    }
}
