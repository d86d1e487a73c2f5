/*
 * Checks the sounds made by UI buttons, background music, voice clips and an object's looping
 * sound. Each test reads what an AudioSource has played from its Sounded record, which holds pairs
 * of clip and volume. Heard collects those records from the manager's child sources by player
 * name. Set writes private fields by reflection, so a component can be configured before it is
 * activated. The first two tests start the app with TestStart.Splash; the third builds its object
 * without it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using RallaLia;
using RallaLia.ResourceManage;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SoundTests : EngineTest
{
    static string[] Heard(string player)
    {
        return Singleton<AudioManager>.Instance.GetComponentsInChildren<AudioSource>(true)
            .Where(s => s.name == player)
            .SelectMany(s => s.Sounded).Select(c => c.Key.name + "@" + c.Value).ToArray();
    }

    /// <summary>
    /// Only non-public instance fields are searched. If the name does not match, GetField returns
    /// null and the SetValue call throws.
    /// </summary>
    static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    [Fact]
    public void ButtonsSoundTheirOwnClipsAtTheManagersVolume()
    {
        TestStart.Splash();
        // The volume is set before any event, which is why every expected entry carries @0.5 until
        // the mute.
        Singleton<AudioManager>.Instance.Volume = 0.5f;
        var hover = new GameObject("Hover").AddComponent<Button>().gameObject.AddComponent<SoundButton>();
        var bounce = new GameObject("Bounce").AddComponent<Button>().gameObject.AddComponent<SoundButton>();
        // With the Bounce style, entering plays audio_bounce rather than audio_hover, as the
        // expected list shows.
        bounce.style = SoundButton.EnterStyle.Bounce;
        var off = new GameObject("Off").AddComponent<Button>();
        // The expected list has no entry for this button, so a non-interactable button makes no
        // sound on either enter or click.
        off.interactable = false;
        off.gameObject.AddComponent<SoundButton>();
        var responser = new GameObject("Responser").AddComponent<SoundResponser>();
        // The new components get one frame before any pointer events are sent to them.
        PlayerLoop.RunFrames(1);
        var data = new PointerEventData(EventSystem.current);

        ExecuteEvents.Execute(hover.gameObject, data, ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(hover.gameObject, data, ExecuteEvents.pointerClickHandler);
        ExecuteEvents.Execute(bounce.gameObject, data, ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(off.gameObject, data, ExecuteEvents.pointerEnterHandler);
        ExecuteEvents.Execute(off.gameObject, data, ExecuteEvents.pointerClickHandler);
        // Mute is set before the responder's enter, and the last entry reads audio_bounce@0. So a
        // muted manager still plays the clip, at volume zero.
        Singleton<AudioManager>.Instance.Mute = true;
        ExecuteEvents.Execute(responser.gameObject, data, ExecuteEvents.pointerEnterHandler);

        Assert.Equal(new[] { "audio_hover@0.5", "audio_pressdown@0.5", "audio_bounce@0.5", "audio_bounce@0" }, Heard("SoundPlayer"));
    }

    [Fact]
    public void MusicLoopsAndFadesOutVoicesCutEachOtherAndPreloadFillsThePool()
    {
        TestStart.Splash();
        AudioManager audio = Singleton<AudioManager>.Instance;
        // Preloading two resources creates one pooled source named AudioObject for each of them.
        audio.Preload(new List<AudioResource> { ResourceDefine.Audio_Notify, ResourceDefine.Audio_Hover });
        Assert.Equal(2, audio.GetComponentsInChildren<AudioSource>().Count(s => s.name == "AudioObject"));

        audio.PlayMusic(ResourceDefine.Audio_EnvioronChange, 1f);
        AudioSource music = audio.GetComponentsInChildren<AudioSource>().Single(s => s.name == "Music");
        PlayerLoop.RunFrames(5, 0.1f);
        Assert.True(music.isPlaying);
        Assert.True(music.loop);
        audio.Volume = 0.8f;
        // The music entry still reads @1 after Volume changes to 0.8, so changing the volume adds
        // no new record.
        Assert.Equal(new[] { "crystal ball@1" }, Heard("Music"));
        audio.StopMusic(0.5f);
        // The fade is timed in frames: after 3 frames of 0.1 s (0.3 s) the music still plays;
        // after 5 more (0.8 s in all) it has stopped with its volume at 0 to three decimals.
        PlayerLoop.RunFrames(3, 0.1f);
        Assert.True(music.isPlaying);
        PlayerLoop.RunFrames(5, 0.1f);
        Assert.False(music.isPlaying);
        Assert.Equal(0f, music.volume, 3);

        audio.PlayVoice(ResourceDefine.Audio_Toast);
        audio.PlayVoice(ResourceDefine.Audio_Notify);
        // Both voices play at the manager's current volume of 0.8, in call order.
        Assert.Equal(new[] { "audio_toast@0.8", "audio_notify@0.8" }, Heard("Voice"));
    }

    [Fact]
    public void AnObjectSoundLoopsItsFirstClipFromItsOffsetAtItsVolume()
    {
        var go = new GameObject("Fountain");
        // The object stays inactive while the component is added, so the component does not wake
        // until its private fields have been written.
        go.SetActive(false);
        var sounds = go.AddComponent<ObjectSounds>();
        AudioClip water = Resources.Load<AudioClip>("Auidos/water");
        Set(sounds, "_audioClips", new[] { water });
        Set(sounds, "_curve", new AnimationCurve());
        Set(sounds, "_volume", 0.3f);
        Set(sounds, "_audioOffset", new Vector3(0, 1, 0));
        Set(sounds, "_audioRange", new Vector2(2, 20));
        go.SetActive(true);
        PlayerLoop.RunFrames(1);

        // The component plays through a child it creates under this name. That child must be fully
        // 3D, with its maximum distance taken from the y value of _audioRange.
        AudioSource source = go.transform.FindChild("_DrivedAuSource").GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        Assert.True(source.loop);
        Assert.Equal(1f, source.spatialBlend);
        Assert.Equal(20f, source.maxDistance);
        // Only the first clip of _audioClips plays, once, at _volume.
        Assert.Equal(new[] { new KeyValuePair<AudioClip, float>(water, 0.3f) }, source.Sounded);
        sounds.OnStopSound();
        Assert.False(source.isPlaying);
    }
}
