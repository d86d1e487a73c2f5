/*
 * Settings window for volume or brightness, drawn as a row of segments. SetCurSettingType reads
 * the current value from the plugin, shows it times ten as a percent and lights the segments.
 * Hovering previews a level, leaving restores the stored one, and clicking stores the segment's
 * index and sends it to the plugin. Window messages pick the setting type, and a native "volume"
 * message re-reads the volume while that setting is shown. The native listener is attached on each
 * show and removed on destroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SoccerVR;

public class SettingWindow : UIWindow
{
    public enum SettingType
    {
        Volume,
        Brightness,
    }

    private string windowName = "SettingWindow";

    [HideInInspector]
    private SettingType curType = SettingType.Volume;

    [SerializeField]
    private List<SettingPercentImage> percentImages = new List<SettingPercentImage>();

    [SerializeField]
    private Text valueText;

    /// <summary>
    /// A segment index, not a percent: it is shown times ten, so 7 reads "70%".
    /// </summary>
    private int currentPercent;

    float brightness = 0f;
    private void Awake()
    {
        foreach (var item in percentImages)
        {
            item.enterAction = PercentEnterAction;
            item.exitAction = PercentExitAction;
            item.clickAction = PercentClickAction;
        }
    }

    public void SetCurSettingType(SettingType type)
    {
        curType = type;
        currentPercent = 0;
        if (type == SettingType.Brightness)
        {
            brightness = 0;
            // On failure the level stays 0, so the bar shows 0%.
            if (!PluginManager.Plugin.GetBrightnessPercent(ref brightness))
            {
                currentPercent = 0;
                Debug.Log("获取亮度失败");
            }
            else
            {
                // The float brightness is rounded to the nearest step, so 6.6 becomes 7.
                currentPercent = Mathf.RoundToInt(brightness);
            }
        }
        else
        {
            if (!PluginManager.Plugin.GetCurrentVolumePercent(ref currentPercent))
            {
                currentPercent = 0;
                Debug.Log("获取音量失败");
            }
        }
        valueText.text = string.Format("{0}%", currentPercent * 10);
        UpdateView();
    }

    private void UpdateView()
    {
        for (int i = 0; i < percentImages.Count; i++)
        {
            // Segment i is lit when i is at most the level, so level 3 lights segments 0 to 3, and
            // level 0 still lights segment 0.
            if (currentPercent >= i)
            {
                percentImages[i].SetState(SettingPercentImage.ImageState.Selected);
            }
            else
            {
                percentImages[i].SetState(SettingPercentImage.ImageState.UnSelected);
            }
        }
    }

    private void PercentEnterAction(GameObject o)
    {
        for (int i = 0; i < percentImages.Count; i++)
        {
            // Hovering the segment at sibling index 5 shows the transition on segments 0 to 5 and
            // unlights every segment after it.
            if (i <= o.transform.GetSiblingIndex())
            {
                percentImages[i].SetTransitionEnable(true);
            }
            else
            {
                percentImages[i].SetTransitionEnable(false);
                percentImages[i].SetState(SettingPercentImage.ImageState.UnSelected);
            }
        }

    }

    private void PercentExitAction(GameObject o)
    {
        for (int i = 0; i < percentImages.Count; i++)
        {
            percentImages[i].SetTransitionEnable(false);
            // Uses the same rule as UpdateView to restore the stored level once the hover ends.
            if (i <= currentPercent)
            {
                percentImages[i].SetState(SettingPercentImage.ImageState.Selected);
            }
            else
            {
                percentImages[i].SetState(SettingPercentImage.ImageState.UnSelected);
            }
        }
    }
    
    private void PercentClickAction(GameObject o)
    {
        // The level is the segment's place among its siblings, so the child order has to match the
        // list order for the lit segments to agree with the value.
        currentPercent = o.transform.GetSiblingIndex();
        valueText.text = string.Format("{0}%", currentPercent * 10);
        if (curType == SettingType.Brightness)
        {
            PluginManager.Plugin.SetScreenBrightness(currentPercent);
        }
        else
        {
            PluginManager.Plugin.SetCurrentVolume(currentPercent);
        }
    }


    public override void ReceiveMessage(int msg, object param)
    {
        base.ReceiveMessage(msg, param);
        if(msg == (int)WindowMsgDef.Setting_Brightness)
        {
            SetCurSettingType(SettingType.Brightness);
        }else if(msg == (int)WindowMsgDef.Setting_Sound)
        {
            SetCurSettingType(SettingType.Volume);
        }
    }

    void ReceiveNativeMessage(string msg)
    {
        // Only re-reads the value when the volume setting is the one on screen.
        if(msg == "volume")
        {
            if(curType == SettingType.Volume)
            {
                SetCurSettingType(curType);
            }
        }
    }
    protected override void OnHide()
    {
    }

    protected override void OnShow()
    {
        // Removing before adding keeps repeated shows from registering the listener twice.
        PluginManager.Dispather.RemoveListner("SettingWindow_ReceiveNativeMessage", ReceiveNativeMessage);
        PluginManager.Dispather.AddListener("SettingWindow_ReceiveNativeMessage", ReceiveNativeMessage);
        // curType persists between shows, so the last chosen setting is re-read from the plugin.
        SetCurSettingType(curType);
    }

    private void OnDestroy()
    {
        PluginManager.Dispather.RemoveListner("SettingWindow_ReceiveNativeMessage", ReceiveNativeMessage);
    }

    public override void Create()
    {
        SceneManager.CurScene.Events.AddListener(SceneFootball.Event_OnSlotSwitch, OnSwitch);
    }

    private void OnSwitch(object msg)
    {
        Show();
        Event_OnSwitchArgs param = msg as Event_OnSwitchArgs;
        if (param == null || param.cur == null)
            return;
        UIConfig slotWindow = NavigationWindow.GetWindowConfigBySlot(scene, param.cur, windowName);
        AppliedFrom(slotWindow);
    }
}
