/*
 * Test scene that builds an AvPro video instance with a Sphere180 renderer and Liner color
 * fetcher, then after a frame's delay attaches its picture-in-picture output to DropDownScreen. A
 * frame later it loads a stream and reveals the virtual screen once the first frame arrives.
 */
using UnityEngine;
using System.Collections;
using SoccerVR;
using RallaLia;
using VideoPlayer;
using R;
using UnityEngine.UI;

public class NewPipMeshTest: BaseScene<NewPipMeshTest>
{
    private IEnumerator CallDelay()
    {
        yield return null;

        Preload();
        yield return null;

        Loaded();
    }

    private void Start()
    {
        VRApplication.CreateSingleton();
        // Built before the coroutine starts because OnPreload and OnLoaded both use it.
        _instance = Builder.BuildInstance(PlayerType.AvPro,
          RendererType.Sphere180,
          ColorFetcherType.Liner);
        StartCoroutine(CallDelay());
    }

    public override IEnumerator Wait()
    {
        throw new System.NotImplementedException();
    }

    protected override void OnLoaded()
    {
        
        _instance.VideopPlayer.Load("http://media.example/live/stream.m3u8");
        _instance.VideopPlayer.Events.AddListener("EVENT_FIRSTFRAME", (Player) =>
        {
            // Activated only on the first-frame event, so the screen stays hidden until video is
            // decoded.
            _instance.VitrualScreen.gameObject.SetActive(true);
        });
    }

    protected override void OnPreload()
    {

        // The second material is used, so DropDownScreen needs at least two materials or indexing
        // throws.
        var m = DropDownScreen.materials[1];
        Builder.AttachPipToMesh(_instance, DropDownScreen, m);
    }

    protected override void OnSceneReturn()
    {
        throw new System.NotImplementedException();
    }

    protected override void OnUnload()
    {
        
    }

    private void Update()
    {
        
    }


    public Renderer DropDownScreen;
    private VideoInterface _instance;
}
