/*
 * Tests the settings panel's step bars for volume and brightness, and the system panel's screen
 * recording and skybox fade, against the test engine's frame loop. Bar builds a bar object by
 * hand, and Lit and Percent read back its lit cells and its percent text. Each test that posts or
 * observes the volume notification removes its observers in a finally block so that the global
 * NotificationCenter does not carry them into later tests. Timing comes from PlayerLoop.RunFrames,
 * which steps frames with an optional frame time.
 */
using RallaLia;
using UnityEngine;
using UnityEngine.Android;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Warn;
using Xunit;
using static TestStart;

public class DevicePanelTests : EngineTest
{
    /// <summary>
    /// Gives each sprite a name so that tests can check which sprite a component shows by comparing
    /// names.
    /// </summary>
    static Sprite Named(string name)
    {
        Sprite s = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
        s.name = name;
        return s;
    }

    /// The settings panel's bar: title, percent, the mute button and ten cells.
    static CustomStepSlider Bar(CustomStepSlider.StepSliderType type)
    {
        var go = new GameObject("Bar", typeof(RectTransform));
        go.SetActive(false);
        TestStart.Child(go.transform, "Text-Title").gameObject.AddComponent<Text>();
        TestStart.Child(go.transform, "Text-Percent").gameObject.AddComponent<Text>();
        GameObject mute = TestStart.Child(go.transform, "BtnNoSound").gameObject;
        mute.AddComponent<Image>().sprite = Named("sound");
        NewButton muteButton = mute.AddComponent<NewButton>();
        SpriteState states = muteButton.spriteState;
        // The button's highlighted sprite is named "nosound", and the mute test expects the
        // button's Image to show that name after muting.
        states.highlightedSprite = Named("nosound");
        muteButton.spriteState = states;
        for (int i = 0; i < 10; i++)
        {
            GameObject cell = TestStart.Child(go.transform, "Step" + i).gameObject;
            cell.AddComponent<Image>();
            CustomStep step = cell.AddComponent<CustomStep>();
            step.normalSprite = Named("normal");
            step.selectSprite = Named("select");
            step.transitionSprite = Named("transition");
        }
        CustomStepSlider bar = go.AddComponent<CustomStepSlider>();
        bar.sliderType = type;
        bar.NoSoundTip = TestStart.Child(go.transform, "Tip").gameObject.AddComponent<Text>();
        go.SetActive(true);
        return bar;
    }

    static int Lit(CustomStepSlider bar)
    {
        int n = 0;
        // A cell counts as lit only in the Select state; cells in the transition state are not
        // counted.
        foreach (CustomStep s in bar.GetComponentsInChildren<CustomStep>()) if (s.State == CustomStep.CustomStepState.Select) n++;
        return n;
    }

    static string Percent(CustomStepSlider bar) { return bar.transform.FindChild("Text-Percent").GetComponent<Text>().text; }

    [Fact]
    public void VolumeBarSetsTheHeadsetVolumeMutesAndFollowsOutsideChanges()
    {
        SettingTool.MaxVolume = 15;
        SettingTool.Volume = 7;
        CustomStepSlider bar = Bar(CustomStepSlider.StepSliderType.TYPE_VOLUMN);
        try
        {
            // One frame lets the bar read the current volume; 7 of 15 is about 47%, which the test
            // expects to show as 5 cells and "50%".
            PlayerLoop.RunFrames(1);
            Assert.Equal(5, Lit(bar));
            Assert.Equal("50%", Percent(bar));

            Click(bar.transform.FindChild("Step7"));
            // Clicking the eighth cell gives 8 of 10 steps, and 0.8 × 15 = 12.
            Assert.Equal(12, SettingTool.Volume);
            Assert.Equal(8, Lit(bar));
            Assert.Equal("80%", Percent(bar));

            bar.ClickNoSound();
            Assert.Equal(0, SettingTool.Volume);
            Assert.Equal("取消静音", bar.NoSoundTip.text);
            Assert.Equal("nosound", bar.transform.FindChild("BtnNoSound").GetComponent<Image>().sprite.name);
            PlayerLoop.RunFrames(1);
            bar.ClickNoSound();
            // Unmuting brings back the level in use before muting, here 12.
            Assert.Equal(12, SettingTool.Volume);
            Assert.Equal("静音", bar.NoSoundTip.text);

            SettingTool.Volume = 3;
            // A volume change made outside the bar shows on the next frame: 3 of 15 is 20%, so 2
            // cells.
            PlayerLoop.RunFrames(1);
            Assert.Equal("20%", Percent(bar));
            Assert.Equal(2, Lit(bar));
        }
        finally
        {
            // Passing null removes every observer of the volume notification, including ones this
            // bar added.
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.GLOBAL_NOTIFY_VOLUMN, null);
        }
    }

    [Fact]
    public void ADestroyedVolumeBarNoLongerChangesTheVolume()
    {
        SettingTool.MaxVolume = 15;
        SettingTool.Volume = 7;
        CustomStepSlider bar = Bar(CustomStepSlider.StepSliderType.TYPE_VOLUMN);
        try
        {
            PlayerLoop.RunFrames(1);
            Object.Destroy(bar.gameObject);
            // Object.Destroy takes effect at the end of a frame, so a frame must pass before the
            // notification is posted.
            PlayerLoop.RunFrames(1);
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.GLOBAL_NOTIFY_VOLUMN, 1);
            Assert.Equal(7, SettingTool.Volume);
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.GLOBAL_NOTIFY_VOLUMN, null);
        }
    }

    [Fact]
    public void BrightnessBarShowsAndSetsTheScreenBrightnessInTenths()
    {
        // 102 of 255 is 0.4, so the bar is expected to show 40% and 4 lit cells without a frame
        // being run.
        SettingTool.Brightness = 102;
        CustomStepSlider bar = Bar(CustomStepSlider.StepSliderType.TYPE_BRIGHTNESS);
        try
        {
            Assert.Equal("亮     度", bar.transform.FindChild("Text-Title").GetComponent<Text>().text);
            Assert.Equal("40%", Percent(bar));
            Assert.Equal(4, Lit(bar));
            Click(bar.transform.FindChild("Step4"));
            // The fifth cell gives 0.5 × 255 = 127.5, which the test expects to be stored as 128.
            Assert.Equal(128, SettingTool.Brightness);
            Assert.Equal("50%", Percent(bar));
        }
        finally
        {
            NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.GLOBAL_NOTIFY_VOLUMN, null);
        }
    }

    [Fact]
    public void SystemPanelRecordsTheScreenIntoTheRecordingFolderAndFadesTheSky()
    {
        TestStart.Splash();
        // These factories stand in for the prefabs that the panel loads, and the WarningInfo
        // object needs a child Text so the message can be read.
        PlayerLoop.Prefabs["Prefabs/Items/FullScreenMask"] = () => new GameObject("FullScreenMask").AddComponent<UIFullScreenMask>().gameObject;
        PlayerLoop.Prefabs["Prefabs/Items/WarningInfo"] = () =>
        {
            var go = new GameObject("WarningInfo", typeof(RectTransform));
            go.AddComponent<UIWarnning>();
            TestStart.Child(go.transform, "Text").gameObject.AddComponent<Text>();
            return go;
        };
        var panel = new GameObject("SystemPanel").AddComponent<UISystemPanelHandler>();
        PlayerLoop.RunFrames(2, 0.5f);
        // The file count is taken before recording starts, so the new file is the one at index
        // files.
        int files = MediaProjector.Files.Count;

        panel.Recording();
        Assert.True(PluginInterface.isRecording());
        Assert.Equal(new[] { Screen.width, Screen.height, 1920000, 25, 1, 320 }, MediaProjector.Parameters);
        string file = MediaProjector.Files[files];
        Assert.Matches(@"^/ScreenRecordFolder/\d+recordFile\.mp4$", file);
        Assert.Equal("您已经开始录屏....", GameObject.Find("WarningInfo").GetComponentInChildren<Text>().text);
        // A frame runs between the two Recording calls, so the second call stops the recording
        // instead of landing in the same frame as the first.
        PlayerLoop.RunFrames(1);
        panel.Recording();
        Assert.False(PluginInterface.isRecording());
        Assert.Equal("录屏结束，请在本地视频查看", GameObject.Find("WarningInfo").GetComponentInChildren<Text>().text);

        Material old = RenderSettings.skybox;
        var night = new Material(Shader.Find("Skybox/6 Sided")) { name = "Night" };
        panel.ChangeSkyBox(night, 1f);
        // Six frames of 0.1 s reach 0.6 s of the 1 s fade, when the old sky is still shown with
        // its exposure partly lowered.
        PlayerLoop.RunFrames(6, 0.1f);
        Assert.Same(old, RenderSettings.skybox);
        Assert.InRange(old.GetFloat("_Exposure"), 0.3f, 0.6f);
        PlayerLoop.RunFrames(20, 0.1f);
        Assert.Same(night, RenderSettings.skybox);
        Assert.InRange(night.GetFloat("_Exposure"), 0.99f, 1.2f);
        // RenderSettings is global to the engine, so the skybox found at the start is put back.
        RenderSettings.skybox = old;
    }
}
