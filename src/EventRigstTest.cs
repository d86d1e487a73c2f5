/*
 * Test scene that, on Start, creates the VR application singleton and adds an EventRegist
 * component on a new child object.
 */
using UnityEngine;
using System.Collections;
using SoccerVR;
using RallaLia;

public class EventRigstTest : BaseScene<EventRigstTest>
{
    public override IEnumerator Wait()
    {
        throw new System.NotImplementedException();
    }

    protected override void OnLoaded()
    {
        throw new System.NotImplementedException();
    }

    protected override void OnPreload()
    {

    }

    protected override void OnSceneReturn()
    {
        throw new System.NotImplementedException();
    }

    protected override void OnUnload()
    {
        throw new System.NotImplementedException();
    }

    private void Start()
    {
        VRApplication.CreateSingleton();
        var ui = UIRoot;
        var b = new GameObject("EventRigst");
        // Parented under this scene object at zero local offset, so it sits at this object's
        // origin.
        b.transform.parent = transform;
        b.transform.localPosition = Vector3.zero;
        b.AddComponent<EventRegist>();
     
    }

    private void Update()
    {

    }
}
