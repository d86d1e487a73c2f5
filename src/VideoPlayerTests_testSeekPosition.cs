/*
 * An integration test of seeking. On READY it plays briefly, pauses, seeks to 0 and expects an
 * exact position of 0. It then resumes, seeks to 40000 and expects the position to have moved past
 * 41000 after 5 s. A 360 sphere renderer gets the texture at the first frame.
 */
using System.Collections;
using UnityEngine;
using VideoPlayer;

public class VideoPlayerTests_testSeekPosition : MonoBehaviour
{

    VideoPlayer.IVideoPlayer player;
    IVideoRenderer videoRenderer;

    void InitPlayer()
    {
        player = Builder.BuildPlayer();

        GameObject videoSphere = new GameObject();
        videoRenderer = videoSphere.AddComponent<VideoRendererSphere360>();
        videoSphere.transform.parent = this.gameObject.transform;

        player.Load("streamasset://ed_1024_512kb.mp4");
        player.Events.AddListener(IVideoPlayer.Event.EVENT_READY, x =>
        {
            Debug.Log("VideoReady");
            StartCoroutine(DoTests());

        });


        player.Events.AddListener(IVideoPlayer.Event.EVENT_ERROR, x =>
        {
            Debug.Log("VideoFailed");
            IntegrationTest.Fail("Video player has error" + player.GetError());
        });

        player.Events.AddListener(IVideoPlayer.Event.EVENT_FIRSTFRAME, x =>
        {
            videoRenderer.SetSource(player.GetTexture());
        });
    }
    void Start()
    {
        InitPlayer();

    }

    IEnumerator DoTests()
    {
        player.Play();
        yield return new WaitForSeconds(0.2f);
        player.Pause();
        // The seek happens while paused, so the position should stay at exactly 0 for the 0.2 s
        // check.
        DoSeek(0);
        yield return new WaitForSeconds(0.2f);
        IsPosition(0);
        player.Resume();

        yield return new WaitForSeconds(2.2f);
        // The 5 s wait gives playback time to advance beyond 41000 from the 40000 target; the
        // check is strict, so exactly 41000 fails.
        DoSeek(40000);
        yield return new WaitForSeconds(5f);
        IsGreaterThanPosition(41000);
        IntegrationTest.Pass();

    }


    void DoSeek(long pos)
    {
        player.SeekPos(pos);
    }
    void IsPosition(long pos)
    {
        // Exact equality, so any offset left by the seek fails the test and the actual position is
        // logged.
        if (player.CurPos() != pos)
        {
            Debug.Log($"IsPosition expect {pos} actully {player.CurPos()}");
            IntegrationTest.Fail("IsPosition");
        }
    }
    void IsGreaterThanPosition(long pos)
    {
        if (player.CurPos() <= pos)
        {
            Debug.Log($"IsGreaterThanPosition expect {pos} actully {player.CurPos()}");
            IntegrationTest.Fail("IsGreaterThanPosition");
        }
    }
    void Update()
    {
    }
}
