/*
 * An integration test of the state machine. Right after Load the state must be NOT_READY. After
 * READY, a coroutine plays, pauses and stops, and checks the state 0.2 s after each call.
 */
using System.Collections;
using UnityEngine;
using VideoPlayer;

public class VideoPlayerTests_testPlayState : MonoBehaviour
{
    VideoPlayer.IVideoPlayer player;

    void Start()
    {
        player = Builder.BuildPlayer();
        player.Load("streamasset://logo.mp4");
        // Checked synchronously after Load, before any event can have been raised in this frame.
        CheckState(PlayState.NOT_READY);

        player.Events.AddListener(IVideoPlayer.Event.EVENT_READY, x =>
        {
            Debug.Log("VideoReady");
            StartCoroutine(CheckStates());
        });


        player.Events.AddListener(IVideoPlayer.Event.EVENT_ERROR, x =>
        {
            Debug.Log("VideoFailed");
            IntegrationTest.Fail("Video player has error" + player.GetError());
        });

        player.Events.AddListener(IVideoPlayer.Event.EVENT_FIRSTFRAME, x =>
        {

        });

    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Each step allows 0.2 s for the state to settle, so a slower transition fails with the
    /// expected state's name. Pass is reached only after all three checks.
    /// </summary>
    IEnumerator CheckStates()
    {
        player.Play();
        yield return new WaitForSeconds(0.2f);
        CheckState(PlayState.PLAYING);
        player.Pause();
        yield return new WaitForSeconds(0.2f);
        CheckState(PlayState.PAUSED);
        player.Stop();
        yield return new WaitForSeconds(0.2f);
        CheckState(PlayState.STOPPED);
        IntegrationTest.Pass();
    }
    /// <summary>
    /// The failure message is the expected state's name, for example "PAUSED".
    /// </summary>
    void CheckState(PlayState state)
    {
        if (player.CurState() != state) IntegrationTest.Fail(state.ToString());
    }

}
