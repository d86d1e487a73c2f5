using UnityEngine;
using System.Collections;
using SoccerVR;
using RallaLia;
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.IO;
using UnityEngine.UI;

/// <summary>
/// Test scene that opens the persistent push connection and appends every push under RegPath to a
/// text field.
/// </summary>
public class PersistentTest : BaseScene<PersistentTest>
{
    public enum LivingStatus
    {
        None,
        Preview,
        Living,
        Review,
    }

   

    protected static readonly string RegPath = "Data/GameInformation/RealTime/Push";
    protected LivingStatus status = LivingStatus.None;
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
    /// Gets or sets the Player.
    /// </summary>
    public FootballPlayer Player { get; protected set; }


    

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
        VRApplication.CreateSingleton();
        StartCoroutine(RunLocalTest());
    }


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

    /// <summary>
    /// The Action argument is ignored. The latest value at RegPath is read again instead. Any
    /// exception is swallowed, so one bad message does not stop later ones from showing.
    /// </summary>
    private void HandleMessage(string Action)
    {
        try
        {
            string str = VRSingleton<VRData>.Instance.GetResultWithPath(RegPath) + "\n";
            // Text grows with no limit, one line per message.
            Message.text += str;
        }catch
        {
            
        }
 
        
    }


    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update()
    {

    }

    [SerializeField]
    private Text Message;
    public override IEnumerator Wait()
    {
        yield return null;
    }

    protected override void OnUnload()
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The connection is started before the listener is registered, so the first pushes may arrive
    /// before HandleMessage is in place.
    /// </summary>
    protected override void OnLoaded()
    {
       
        PluginManager.Plugin.StartPersistenConnection();
        VRSingleton<VRData>.Instance.RegisterListener(RegPath, this.HandleMessage);
    }

    protected override void OnPreload()
    {
        VRSingleton<TimerExecutor>.Create();
    }

    protected override void OnSceneReturn()
    {
    }
}
