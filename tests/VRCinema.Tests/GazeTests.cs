/*
 * Tests gaze and laser pointing at UI, with a small raycaster that reports a hit on whichever
 * object the test names, so the test chooses what the head looks at. GazeRig builds an EventSystem
 * with GazeInputModule and returns that raycaster. Each test then sets lookAt and runs frames of
 * 0.1 s, so a frame count maps straight to seconds of gaze. Tests cover dwell clicks by button
 * tag, repeated clicks, hiding the reticle during playback errors, and the laser clicking only on
 * the trigger.
 */
using System.Collections.Generic;
using System.Reflection;
using RallaLia;
using RallaLia.VR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GazeTests : EngineTest
{
    /// The engine's physics raycaster, reduced to the one object the head looks at.
    class LookRaycaster : BaseRaycaster
    {
        public GameObject lookAt;
        public override Camera eventCamera { get { return Camera.main; } }
        /// <summary>
        /// Appends exactly one hit, at distance 2 and the object's own position, or none when
        /// lookAt is null, which the input module sees as looking at nothing.
        /// </summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            if (lookAt != null)
                resultAppendList.Add(new RaycastResult { gameObject = lookAt, module = this, distance = 2f, worldPosition = lookAt.transform.position });
        }
    }

    static LookRaycaster GazeRig()
    {
        TestStart.Splash();
        var es = new GameObject("EventSystem");
        es.AddComponent<EventSystem>();
        es.AddComponent<GazeInputModule>();
        // The returned raycaster is the test's handle for steering the gaze.
        return es.AddComponent<LookRaycaster>();
    }

    [Fact]
    public void GazingAtAButtonForItsDwellTimeClicksItOnce()
    {
        LookRaycaster ray = GazeRig();
        var button = new GameObject("Play").AddComponent<Button>();
        button.transform.position = new Vector3(0, 0, 2);
        button.tag = GazeReticle.strTagGazeTime2s;
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        PlayerLoop.RunFrames(2, 0.1f);
        // After two frames, with no laser active, the input module's pointer is a GazeReticle.
        Assert.IsType<GazeReticle>(GazeInputModule.gazePointer);

        ray.lookAt = button.gameObject;
        // 10 frames of 0.1 s is one second, short of the two-second dwell the tag asks for, so
        // nothing has clicked yet.
        PlayerLoop.RunFrames(10, 0.1f);
        Assert.Equal(0, clicks);
        // 20 frames in all make two seconds of dwell, which gives the first click.
        PlayerLoop.RunFrames(10, 0.1f);
        Assert.Equal(1, clicks);
        // Three more seconds on the same button add no click, so one gaze clicks only once.
        PlayerLoop.RunFrames(30, 0.1f);
        Assert.Equal(1, clicks);

        // Looking away for two frames and back starts a new gaze, which clicks again after another
        // two seconds.
        ray.lookAt = null;
        PlayerLoop.RunFrames(2, 0.1f);
        ray.lookAt = button.gameObject;
        PlayerLoop.RunFrames(20, 0.1f);
        Assert.Equal(2, clicks);
    }

    [Fact]
    public void ShortDwellTagClicksAgainWhileGazedAndPlainObjectsNeverClick()
    {
        LookRaycaster ray = GazeRig();
        var button = new GameObject("Next").AddComponent<Button>();
        button.tag = GazeReticle.strTagGazeTime1_5s;
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        // The wall carries no dwell tag and no button, so four seconds on it must not produce a
        // click.
        ray.lookAt = new GameObject("Wall");
        PlayerLoop.RunFrames(40, 0.1f);

        ray.lookAt = button.gameObject;
        PlayerLoop.RunFrames(40, 0.1f);
        // Four seconds on the 1.5 s tag must give at least three clicks, so this tag keeps
        // clicking while the gaze stays put.
        Assert.True(clicks >= 3, "clicks " + clicks);
    }

    [Fact]
    public void ReticleHidesWhilePlaybackHasAnError()
    {
        GazeRig();
        // The private static count in VRUtil is set to 1 by reflection before the controller is
        // built.
        typeof(VRUtil).GetField("refCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 1);
        var recticle = new RecticleController();
        try
        {
            MeshRenderer ring = VrInterface.GetReticle().GetComponent<MeshRenderer>();
            Assert.True(ring.enabled);
            recticle.SetExceptionMode(ErrorInfo.EI_NETWORKERROR);
            Assert.False(ring.enabled);
            Assert.False(recticle.GetRecticleShow);
            recticle.SetExceptionMode(ErrorInfo.EI_NOERROR);
            Assert.True(ring.enabled);
        }
        finally
        {
            // End runs in finally so the controller is torn down even when an assertion fails.
            recticle.End();
        }
    }

    [Fact]
    public void LaserClicksOnTheTriggerAndNeverByDwelling()
    {
        LookRaycaster ray = GazeRig();
        var laserGo = new GameObject("Laser");
        // The object stays inactive while components and private fields are set, so the laser's
        // Awake and OnEnable run only after it is fully wired.
        laserGo.SetActive(false);
        laserGo.AddComponent<MeshFilter>();
        laserGo.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Unlit/Color"));
        GazeLaser laser = laserGo.AddComponent<GazeLaser>();
        var dot = new GameObject("Dot");
        dot.AddComponent<SpriteRenderer>();
        typeof(GazeLaser).GetField("mSpriteReticle", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(laser, dot);
        LineRenderer line = new GameObject("Line").AddComponent<LineRenderer>();
        typeof(GazeLaser).GetField("mLineRenderer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(laser, line);
        laserGo.SetActive(true);
        PlayerLoop.RunFrames(2, 0.1f);
        laser.TurnActivete(true);
        // Turning the laser on makes it the input module's pointer in place of the reticle.
        Assert.Same(laser, GazeInputModule.gazePointer);
        Assert.True(line.enabled);

        var button = new GameObject("Buy").AddComponent<Button>();
        button.transform.position = new Vector3(0, 0, 2);
        int clicks = 0;
        button.onClick.AddListener(() => clicks++);
        ray.lookAt = button.gameObject;
        // Five seconds on an untagged button give no click, but the dot follows the hit and sits
        // at the button's position, (0, 0, 2).
        PlayerLoop.RunFrames(50, 0.1f);
        Assert.Equal(0, clicks);
        Assert.True(dot.activeSelf);
        Assert.Equal(button.transform.position, dot.transform.position);

        // Pressing and releasing Mouse0 over the button clicks it once.
        Input.PressKey(KeyCode.Mouse0);
        PlayerLoop.RunFrames(2, 0.1f);
        Input.ReleaseKey(KeyCode.Mouse0);
        PlayerLoop.RunFrames(2, 0.1f);
        Assert.Equal(1, clicks);
        ray.lookAt = null;
        PlayerLoop.RunFrames(2, 0.1f);
        // With no hit the dot is hidden.
        Assert.False(dot.activeSelf);
    }
}
