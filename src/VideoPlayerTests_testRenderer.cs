/*
 * An integration test that swaps renderers while one video plays: 360 sphere, then 180 sphere,
 * then octahedron 360, 5 s each. The first-frame event binds the texture to whichever renderer is
 * current, and AttachRenderer binds it at creation if a texture already exists. It passes if a
 * first frame arrived.
 */
using System.Collections;
using UnityEngine;
using VideoPlayer;

public class VideoPlayerTests_testRenderer : MonoBehaviour
{
    VideoPlayer.IVideoPlayer player;
    IVideoRenderer videoRenderer;
    GameObject rendererNode;
    bool playFirstFrame = false;

    void Start()
    {
        player = Builder.BuildPlayer();
        player.Load("streamasset://ed_1024_512kb.mp4");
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
            // videoRenderer is set in Start, because the coroutine runs CreateRenderer360 before
            // its first yield.
            videoRenderer.SetSource(player.GetTexture());
            playFirstFrame = true;
        });
        StartCoroutine(check());
    }
    void CreateRenderer360()
    {
        GameObject videoSphere = new GameObject();
        videoRenderer = videoSphere.AddComponent<VideoRendererSphere360>();
        AttachRenderer(videoSphere);
    }

    void CreateRenderer180()
    {
        GameObject videoSphere = new GameObject();
        videoRenderer = videoSphere.AddComponent<VideoRendererSphere180>();
        AttachRenderer(videoSphere);
    }

    void CreateRendererOctahedron360()
    {
        GameObject videoSphere = new GameObject();
        videoRenderer = videoSphere.AddComponent<VideoRenderOctahedron360 >();

        AttachRenderer(videoSphere);
    }

    /// <summary>
    /// Renderers created after the first frame miss that event, so an existing texture is bound
    /// here. Unity's bool conversion skips null or destroyed textures.
    /// </summary>
    void AttachRenderer(GameObject o)
    {
        o.transform.parent = this.gameObject.transform;
        Texture playerTexture = player.GetTexture();
        if (playerTexture)
            videoRenderer.SetSource(playerTexture);
        rendererNode = o;
    }

    /// <summary>
    /// Clears rendererNode so a second call does nothing.
    /// </summary>
    void DestoryRenderer()
    {
        if (rendererNode)
        {
            Destroy(rendererNode);
            rendererNode = null;
        }
    }


    void Update()
    {

    }

    IEnumerator check()
    {
        CreateRenderer360();
        yield return new WaitForSeconds(5);
        DestoryRenderer();
        // Destroy is deferred to the end of the frame, so waiting lets the old renderer go before
        // the next is built.
        yield return new WaitForEndOfFrame();
        CreateRenderer180();
        yield return new WaitForSeconds(5);
        DestoryRenderer();
        yield return new WaitForEndOfFrame();
        CreateRendererOctahedron360();
        yield return new WaitForSeconds(5f);

        if (playFirstFrame) IntegrationTest.Pass();
        else IntegrationTest.Fail();
    }
}
