/*
 * While the object is active, shows the current value of TimerExecutor.TimeProducer in a text
 * field on every frame. Enabling the object starts the loop, and disabling or destroying it clears
 * CountTime so the loop exits. ToogleActive therefore also starts or stops the display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugObjectControl : MonoBehaviour
{
    [SerializeField] RawImage colorFetch;
    [SerializeField] Text TimeCounter;

    private bool CountTime;

    private void OnEnable()
    {
        StartCoroutine(CountingTime());
    }

    IEnumerator CountingTime()
    {
        CountTime = true;
        // Skips one frame before the first read.
        yield return 1;

        while(CountTime)
        {
            long time = SoccerVR.TimerExecutor.TimeProducer();
            TimeCounter.text = time.ToString();
            yield return new WaitForEndOfFrame();
        }
    }
    void OnDisable()
    {
        CountTime = false;
    }

    private void OnDestroy()
    {
        CountTime = false;
    }


    public void ToogleActive()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
