/*
 * Handles system panel actions: fading the skybox to another material, opening the camera context,
 * toggling screen recording through PluginInterface, and returning home through ContextManager.
 * ChangeSkyBox hands a two-phase coroutine to a Task object. The coroutine first fades the current
 * skybox's exposure down, then swaps in the new material and fades its exposure up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RallaLia.UI;

public class UISystemPanelHandler : MonoBehaviour
{
    public Dictionary<string, Material> skyboxDic = new Dictionary<string, Material>();
    public static UISystemPanelHandler _instance;

    public void Awake()
    {
    }

    public void Start()
    {
        if (PluginInterface.isRecording())
        {
        }
    }

    public void Update()
    {
    }

    public void ChangeSkyBox(Material skybox, float WaitForSeconds)
    {
        // Both phases last WaitForSeconds each, so a call with 2 takes about 4 seconds in all.
        new Task(ChangeSkyBoxSmooth(skybox, WaitForSeconds), false, true);
    }

    IEnumerator ChangeSkyBoxSmooth(Material skybox, float WaitForSeconds)
    {
        float transTime = WaitForSeconds;

        // With 2 seconds, the exposure falls from 1 toward 0 frame by frame; the last step can dip
        // slightly below 0.
        while (transTime >= 0)
        {
            transTime -= Time.deltaTime;
            float fExp = transTime / WaitForSeconds;
            RenderSettings.skybox.SetFloat("_Exposure", fExp);
            yield return null;
        }

        float upTime = 0f;
        while (upTime <= WaitForSeconds)
        {
            upTime += Time.deltaTime;
            float fExp = upTime / WaitForSeconds;
            // The new material replaces the old one only after the old exposure has reached zero,
            // which hides the swap.
            RenderSettings.skybox = skybox;
            RenderSettings.skybox.SetFloat("_Exposure", fExp);
            yield return null;
        }
    }

    public void OpenCamera()
    {
        Singleton<ContextManager>.Instance.Show(ContextDefine.scene_Camera);
    }

    public void Recording()
    {
        // The same method starts recording when none is running and stops it otherwise.
        if (!PluginInterface.isRecording())
        {
            PluginInterface.initParameter(Screen.width, Screen.height, 1920000, 25, 1, (int)Screen.dpi);

            // The name uses whole seconds since start: for example, Time.time 12.7 gives
            // "/ScreenRecordFolder/12recordFile.mp4".
            string mfd = "/ScreenRecordFolder/" + (int)Time.time + "recordFile.mp4";

            PluginInterface.startRecord(mfd);

            Debug.Log("Application.persistentDataPat = " + Application.persistentDataPath);
        }
        else
        {
            PluginInterface.stopRecord();
        }
    }

    public void ShowSettingPanel()
    {
    }

    public void BackToHomeView()
    {
        Debug.Log("BackHome");
        Singleton<ContextManager>.Instance.BackToHomeView();
    }

    public void Search()
    {
    }
}
