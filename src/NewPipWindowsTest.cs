/*
 * Test scene that builds an AvPro video instance with a Sphere180 renderer and Liner color
 * fetcher, then after one frame adds a UGUI picture-in-picture window for it and hands its screen
 * to DropDownScreen. A frame later it loads a stream and shows the screen on the first frame.
 */
using System.Collections;
using R;
using RallaLia;
using SoccerVR;
using UnityEngine;
using VideoPlayer;

public class NewPipWindowsTest: BaseScene<NewPipWindowsTest>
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
        // Created before the coroutine because OnPreload and OnLoaded depend on it.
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
            // Revealed only when the first frame arrives.
            _instance.VitrualScreen.gameObject.SetActive(true);
        });
    }

    protected override void OnPreload()
    { 
        // Must run before the next line, which reads the virtual screen's transform.
        Builder.AddUGUIPIPWindow(_instance);

   
        DropDownScreen.OnAddPipWindow(_instance.VitrualScreen.transform, true);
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


    public DropDownWindowControl DropDownScreen;
    private VideoInterface _instance;
}
