/*
 * Runs the opening scene from the saved volumes to the title. From PlayerPrefs the mixer's Bgm, Se
 * and Voice groups get decibel values, SceneWarmUp.info gets device details, the opening voice
 * plays at once, and the scenario animation starts within half a second. Skip stops the voice,
 * freezes the animator and, after a hold longer than 2.1 s, loads the title.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class WarmUpTests : Host
{
    [Fact]
    public void OpeningSetsVolumesPlaysTheVoiceAndSkipLoadsTheTitle()
    {
        PlayerPrefs.SetFloat("SoundVolumeBgm", 0.5f);
        PlayerPrefs.SetFloat("SoundVolumeSe", 0f);
        // info is static, so it is cleared first; the values checked below then come from this
        // run.
        Array.Clear(SceneWarmUp.info);
        Loading();
        var warmUp = Make<SceneWarmUp>(null, null, w =>
        {
            w.gameObject.AddComponent<AudioSource>();
            w.ScenarioObj.AddComponent<Animator>();
            w.scenarioViice.AddComponent<AudioSource>();
        });
        EngineLoop.Frame();
        var mixer = Get<AudioMixer>(warmUp, "mixer");
        // db starts at 1, and a group that GetFloat cannot read also maps to 1, so a missing group
        // fails the check.
        float db = 1;
        // Bgm 0.5 gives about -9 dB, Se 0 silence, Voice unsaved full volume.
        Assert.Equal(new[] { -9.03, -80, 0 }, new[] { "Bgm", "Se", "Voice" }.Select(n => mixer.GetFloat(n, out db) ? Math.Round(db, 2) : 1));
        Assert.Equal(new[] { SystemInfo.deviceModel, "1024", "4096" }, new[] { SceneWarmUp.info[0], SceneWarmUp.info[5], SceneWarmUp.info[6] });
        var voice = warmUp.scenarioViice.GetComponent<AudioSource>();
        var animator = warmUp.ScenarioObj.GetComponent<Animator>();
        Assert.Same(warmUp.audioClipDo, voice.clip);
        Assert.True(voice.isPlaying);
        Assert.False(animator.GetBool("scenario_start"));
        EngineLoop.Run(0.5f);
        Assert.True(animator.GetBool("scenario_start"));

        warmUp.OnClickSkipButton();
        Assert.False(voice.isPlaying);
        // Skip stops the animation as well, by setting the animator's speed to 0.
        Assert.Equal(0f, animator.speed);
        EngineLoop.Run(2.1f);
        Assert.Equal("", Application.loadedLevelName);
        RunUntilLoaded("SceneTitle");
    }
}
