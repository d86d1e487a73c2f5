/*
 * Runs a test scene that checks the arch slider against a fast clock. Start creates the
 * VRApplication singleton and replaces the TimerExecutor time source with FastTimeProdeucer. That
 * clock adds nine extra milliseconds for every real one. A coroutine then initializes the slider
 * with its event handler. The scene lifecycle overrides are empty, so the scene loads, unloads and
 * returns without extra work.
 */
using System;
using UnityEngine;
using SoccerVR;
using RallaLia;
using System.Collections;

public class ArchSliderTest : BaseScene<ArchSliderTest>
{
    public ArchSliderController ArchSlider;
    public ArchLineEventHandler ArchSliderEvent;

    public override IEnumerator Wait()
    {
        yield break;
    }

    protected override void OnLoaded()
    {
    }

    protected override void OnPreload()
    {
    }

    protected override void OnSceneReturn()
    {
    }

    protected override void OnUnload()
    {
    }

    // Use this for initialization
    public void Start()
    {
        VRApplication.CreateSingleton();
        // The time source is swapped before the slider is initialized, so every time the slider
        // reads through TimerExecutor comes from the accelerated clock.
        TimerExecutor.TimeProducer = FastTimeProdeucer;
        StartCoroutine(WaitFrames(3));
    }

    TimeSpan ShiftTime;
    TimeSpan TimeShift = TimeSpan.FromMinutes(1.5);
    /// <summary>
    /// Set when the component is constructed, so the first call also counts the time that passed
    /// before Start.
    /// </summary>
    long lastLongTime = TimerExecutor.GetNowLocalUnixTime();
    /// <summary>
    /// Each call adds the real time since the previous call, multiplied by 0.0001 × 90000 = 9, to
    /// ShiftTime. For example, 100 ms of real time adds 900 ms. It then returns the real time plus
    /// the whole shift, so the returned time moves ten times faster than real time.
    /// </summary>
    private long FastTimeProdeucer()
    {
        ShiftTime += TimeSpan.FromMilliseconds((TimerExecutor.GetNowLocalUnixTime() - lastLongTime) * 0.0001 * TimeShift.TotalMilliseconds);
        lastLongTime = TimerExecutor.GetNowLocalUnixTime();
        var time = TimerExecutor.GetNowLocalUnixTime() + (long)ShiftTime.TotalMilliseconds;

        return time;
    }


    IEnumerator WaitFrames(int f)
    {
        // Unity treats a yielded integer as a one-frame wait, so Init runs on the next frame
        // whatever the value of f.
        yield return f;
        ArchSlider.Init(ArchSliderEvent);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
