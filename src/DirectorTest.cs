/*
 * Drives a director-controlled match scene. Start runs the base-scene lifecycle in order: Preload
 * reads LiveBeheavor to pick live or replay mode and passes the match query to VRData. Wait then
 * blocks until VRData has pulled every path in ReqUrls. Loaded adds the camera components and
 * subscribes to director pushes. Each push is parsed as JSON and routed by its Action, Shutdown or
 * ChangeStream keys to a scene switch or to an end-of-match dialog that returns to the welcome
 * scene.
 */
using UnityEngine;
using System.Collections;
using SoccerVR;
using RallaLia;
using System;
using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using System.IO;
using SoccerVR.LitJson;
using UnityEngine.UI;

public class DirectorTest : BaseScene<DirectorTest>
{
    public enum LivingStatus
    {
        None,
        Preview,
        Living,
        Review,
    }
    /// <summary>
    /// VRData path whose pushes invoke HandleDirectorAction; it is registered only in OnLoaded.
    /// </summary>
    protected static readonly string RegPath = "Data/GameInformation/RealTime/Push/Director";
    /// <summary>
    /// Parsed by OnPreload, which requires it to start with the live or replay prefix or it throws.
    /// </summary>
    public string LiveBeheavor;
    protected LivingStatus status = LivingStatus.None;
    /// <summary>
    /// Data paths Wait blocks on, so Loaded runs only after all four have been pulled.
    /// </summary>
    public string[] ReqUrls = new string[] { "Data/GameInformation/RealTime/Pull_Push/TeamInformation", "Data/GameInformation/RealTime/Pull_Push/TeamPlayerInformation", "Data/GameInformation/RealTime/Pull/Statistic", "Data/GameInformation/Initial" };

    /// <summary>
    /// Gets the living status.
    /// </summary>
    public LivingStatus Status
    {
        get
        {
            return status;
        }
    }

    /// <summary>
    /// Gets or sets the CameraSlot.
    /// </summary>
    public FootballCameraSlot CameraSlot { get; protected set; }

    /// <summary>
    /// Gets or sets the Transition.
    /// </summary>
    public CameraSlotTransition Transition { get; protected set; }

    /// <summary>
    /// Gets or sets the Player.
    /// </summary>
    public FootballPlayer Player { get; protected set; }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    void Awake()
    {
        VRApplication.CreateSingleton();
    }


    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        StartCoroutine(RunLocalTest());
    }


    /// <summary>
    /// One frame is yielded before Preload so Awake and Start have finished. Loaded must follow
    /// Wait because it registers listeners that expect pulled data to exist.
    /// </summary>
    private IEnumerator RunLocalTest()
    {
        yield return null;
        Preload();
        yield return Wait();

        Loaded();
        yield return null;
        yield return null;
        yield return null;
        yield return null;
    }

    private void HandleDirectorAction(string DirectorAction)
    {
        // The callback's argument is used as a path and the result stored there is re-read and
        // parsed as one JSON object.
        string result = VRSingleton<VRData>.Instance.GetResultWithPath(DirectorAction).ToString();
        JsonData Scene = JsonMapper.ToObject(result);
        
        if (Scene.Keys.Contains("Action"))
        {
            string Action = "";
            // An object-valued Action is re-serialized to JSON text. For example, Action
            // {"SwitchScene":"X"} becomes that text, which HandleSwitchScene parses again.
            // SwitchScene and Shutdown are substring matches, while Blackout must match exactly.
            if (Scene["Action"].IsString)
            {
                Action = Scene["Action"].ToString();
            }else
            {
                Action = Scene["Action"].ToJson();
            }

            if (Action.Contains("SwitchScene"))
            {
                HandleSwitchScene(Action);
            }
            else if(Action == "Blackout")
            {
                HandleBlackout();            }
            else if (Action.Contains("Shutdown"))
            {
                HandleShutdown(Action);
            }

        }else if (Scene.Keys.Contains("Shutdown"))
        {
            
                // A Shutdown key with no Action: the whole message is re-serialized so
                // HandleShutdown can read its Shutdown field.
                string Action = "";
                Action = Scene.ToJson();
                HandleShutdown(Action);
        }

        // Checked independently of the branches above, so one message can carry both an action and
        // a stream change.
        if(Scene.Keys.Contains("ChangeStream"))
        {
            HandleChangeStream(Scene["ChangeStream"]); 
        }
    }

    private void HandleSwitchScene(string sceneNameJson)
    {
        Debug.Log("Select Scene" + sceneNameJson );
        JsonData data = JsonMapper.ToObject(sceneNameJson);
        // Expects JSON like {"SwitchScene":"name"}. It uses CameraSlot, which is set in OnLoaded,
        // so this only works after Loaded.
        CameraSlot slot = CameraSlot.GetSlotByName(data["SwitchScene"].ToString());

        CameraSlot.SwithSlot(slot.VisualBackgroundType);
    }

    private void HandleBlackout()
    {
    }

    private void HandleShutdown(string sceneNameJson)
    {


        JsonData data = JsonMapper.ToObject(sceneNameJson);
        if (data["Shutdown"] !=null)
        {
            // Only the text "True" or "true" triggers shutdown; any other value does nothing.
            if (data["Shutdown"].ToString() == "True" || data["Shutdown"].ToString() == "true")
            {
                var uiComp = VRSingleton<GlobalUIManager>.Instance;
                // Shows a localized end-of-match message whose callback loads the welcome scene.
                uiComp.Show(Localization.Get(R.Lang.EndMatch), () => BaseScene<SceneWelcome>.Goto("SoccerVR/Scenes/Welcome"));
            }
        }
         
        
    }

    private void HandleChangeStream(JsonData prams)
    {
    }


    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {

    }

   
    public override IEnumerator Wait()
    {
        // Suspends the coroutine until VRData reports the ReqUrls pulls done, then yields one
        // extra frame.
        yield return VRSingleton<VRData>.Instance.WaitForPullData(ReqUrls);
        yield return null;
    }

    protected override void OnUnload()
    {
        throw new NotImplementedException();
    }

    protected override void OnLoaded()
    {
        // Components are added before the listener is registered, so director handlers find
        // CameraSlot and Transition already set.
        CameraSlot = gameObject.AddComponent<FootballCameraSlot>();
        Transition = gameObject.AddComponent<CameraSlotTransition>();
       
        VRSingleton<VRData>.Instance.RegisterListener(RegPath, this.HandleDirectorAction);
        
       

    }

    protected override void OnPreload()
    {
        VRSingleton<TimerExecutor>.Create();
        Behavior behavior = Behavior.CreateWithString(LiveBeheavor);

        if (behavior.behaviorData.StartsWith("live://live?MatchID="))
        {
            status = LivingStatus.Living;
            string Matchpath = behavior.behaviorData.Replace("live://live", string.Empty);
            VRSingleton<VRData>.Instance.SetURLParameter(Matchpath);
        }
        else if (behavior.behaviorData.StartsWith("replay://replay?MatchID="))
        {
            status = LivingStatus.Review;
            string Matchpath = behavior.behaviorData.Replace("replay://replay", string.Empty);
            VRSingleton<VRData>.Instance.SetURLParameter(Matchpath);
        }
        else
        {
            throw new NotImplementedException(
                string.Format("SceneFootball Error Behaviour:{0}", behavior.behaviorData));
        }
    }

    protected override void OnSceneReturn()
    {
        throw new NotImplementedException();
    }
}
