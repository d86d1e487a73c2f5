/*
 * On start, builds a player with a 360 sphere renderer and a grid color fetcher, then loads the
 * stream asset named by VideoFileName.
 */
using System;
using VideoPlayer;
using UnityEngine;



public class TimeCodeTest_LocalVideoPlayer : MonoBehaviour
{
    public String VideoFileName;
    public Rect TimeCodecArea;
    VideoInterface videoInterface;

    void InitPlayer()
    {
        videoInterface = Builder.BuildInstance(PlayerType.IjkPlayer, RendererType.Sphere360,ColorFetcherType.Grid);
        var player = videoInterface.VideopPlayer;

        player.Load("streamasset://" + VideoFileName);
        player.Events.AddListener(IVideoPlayer.Event.EVENT_READY, x =>
        {
            Debug.Log("VideoReady");
            // Loop is set in the ready handler, before Play, so the file restarts at its end.
            player.Loop = true;
            player.Play();

        });
        player.Events.AddListener(IVideoPlayer.Event.EVENT_ERROR, x =>
        {
            Debug.LogError("Video Error" + x);
        });

    }


    void Start()
    {
        InitPlayer();
    }

    void Update()
    {

    }
}
