/*
 * Drives the story windows on the world map and after a stage, then checks which page, sprite and
 * voice clip each step gives. Window builds a tutorial window with the Animator, AudioSource and
 * Image that it and its child objects need. Heard samples an AudioSource once per frame to list
 * the distinct clips it plays in turn. The tests open and close a chapter's scenario, flip pages
 * and replay the voices, then compare what is heard with each chapter's clips. SaveManager's
 * selected stage decides which chapter the next-stage window voices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : Host
{
    // A tutorial window (world map or treasure room) as the scene makes it.
    static T Window<T>() where T : MonoBehaviour
    {
        return Make<T>(null, null, w =>
        {
            w.gameObject.AddComponent<Animator>();
            w.gameObject.AddComponent<AudioSource>();
            Get<GameObject>(w, "ScenarioWindowObj").AddComponent<Animator>();
            Get<GameObject>(w, "ScenarioObj").AddComponent<Image>();
            // Only TutorialWindow has mapScenarioObj, the object whose own source plays the
            // chapter voices.
            if (w is TutorialWindow) (w as TutorialWindow).mapScenarioObj.AddComponent<AudioSource>();
        });
    }

    // The clips the source is given over the seconds, in turn.
    static string Heard(AudioSource source, float seconds)
    {
        var heard = new List<string>();
        // t adds one frame time per sample, so the list includes one last sample taken at or just
        // past the given seconds.
        for (float t = 0; ; t += EngineLoop.frameTime)
        {
            // The Voice/ prefix is stripped to keep the expected lists short, and frames with no
            // clip add nothing.
            var name = source.clip == null ? null : source.clip.name.Replace("Voice/", "");
            // A clip is added only when it differs from the last one added, so a clip held over
            // many frames counts once, but one that plays again after another counts again.
            if (name != null && (heard.Count == 0 || heard[heard.Count - 1] != name)) heard.Add(name);
            if (t >= seconds) return string.Join(",", heard);
            EngineLoop.Frame();
        }
    }

    [Fact]
    public void ChapterOneOpensItsPageThenTheTutorialOnce()
    {
        var window = Window<TutorialWindow>();
        var scenario = Make<Scenario>(null, null, s => s.tutorialWindow = window);
        var animator = window.GetComponent<Animator>();
        var voice = window.GetComponent<AudioSource>();
        var chapterVoice = window.mapScenarioObj.GetComponent<AudioSource>();
        var pages = Get<GameObject[]>(window, "pages");
        EngineLoop.Frame();

        // The click opens the scenario window; opening chapter 1 then shows scenario_01 and sets
        // the scenario_open trigger.
        scenario.OnClick();
        Assert.True(scenario.window.activeSelf);
        window.Stage1ScenarioOpen(1);
        Assert.True(window.ScenarioWindowObj.activeSelf);
        Assert.Equal("Scenario/scenario_01", window.ScenarioObj.GetComponent<Image>().sprite.name);
        Assert.True(window.ScenarioWindowObj.GetComponent<Animator>().GetBool("scenario_open"));
        // The chapter voice plays on mapScenarioObj's source, not on the window's own source.
        scenario.ScenarioVoice();
        Assert.True(chapterVoice.isPlaying);
        EngineLoop.Run(1);

        // The first close opens the tutorial, saves it as played and starts page 1's voice on the
        // window's source.
        window.Stage1ScenarioClose(true);
        Assert.False(window.ScenarioWindowObj.activeSelf);
        Assert.True(animator.GetBool("Open"));
        Assert.True(SaveManager.loadPlayedTutorialInWorld());
        Assert.True(pages[0].activeSelf && voice.isPlaying);
        Assert.Same(Get<AudioClip>(window, "voiceP1"), voice.clip);
        Assert.Equal("Kohane/kohane2_026", Heard(chapterVoice, 4));

        window.FlipForward();
        Assert.True(pages[1].activeSelf && !pages[0].activeSelf);
        // Page 2 plays its two clips in turn within 3.1 s.
        Assert.Equal("voiceP2_1,voiceP2_2", Heard(voice, 3.1f));
        window.FlipBack();
        Assert.True(pages[0].activeSelf);
        Assert.False(voice.isPlaying);
        window.Close();
        Assert.True(animator.GetBool("Close"));

        // The trigger is reset so the next close can be checked; since the tutorial is now saved
        // as played, closing does not set Open again.
        animator.ResetTrigger("Open");
        window.Stage1ScenarioOpen(1);
        window.Stage1ScenarioClose(true);
        Assert.False(animator.GetBool("Open"));
        // An explicit Open still shows the tutorial and starts again from page 1's voice.
        window.Open();
        Assert.True(animator.GetBool("Open"));
        Assert.Same(Get<AudioClip>(window, "voiceP1"), voice.clip);
        Assert.True(voice.isPlaying);
    }

    [Fact]
    public void NextStageVoiceFollowsTheStageAfterTheSelectedOneAndIsMuted()
    {
        // With stage 5 selected the next stage is 6, the first stage of chapter 2, whose first
        // clip is hop_0016_B.
        SaveManager.saveSelectedStageNumber(5);
        var window = Window<TutorialWindowNextStage>();
        var scenario = Make<ScenarioNextStage>(null, null, s => s.tutorialWindow = window);
        var voice = window.GetComponent<AudioSource>();
        EngineLoop.Frame();

        scenario.ScenarioVoice();
        Assert.Equal("Voice/Hop/hop_0016_B", voice.clip.name);
        // The scenario plays the clip at full volume, and the window's own ScenarioVoice then sets
        // the volume to 0.
        Assert.Equal(1f, voice.volume);
        window.ScenarioVoice();
        Assert.Equal(0f, voice.volume);
    }

    // Each chapter's voices in turn, on the world map (chapter opened) and after a stage (the
    // stage after the selected one: chapter n begins at stage 5n-4, other stages have none).
    [Theory]
    [InlineData(0, "")]
    [InlineData(1, "Kohane/kohane2_026,Kohane/kohane2_057")]
    [InlineData(2, "Hop/hop_0016_B,Kohane/kohane2_058,Tobio/tobi2_011")]
    [InlineData(3, "Kohane/kohane2_059,Tobio/tobi_0020,Tobio/tobi2_007")]
    [InlineData(4, "Kohane/kohane2_060,Hop/hop2_007,Tobio/tobi_0023")]
    [InlineData(5, "Hop/hop2_010,Kohane/kohane2_061,Hop/hop2_011,Tobio/tobi_0021")]
    [InlineData(6, "Kohane/kohane2_062,Hop/hop2_009,Tobio/tobi_0022_B")]
    public void ChapterVoicesPlayInTurn(int chapter, string clips)
    {
        // A selected stage of 5n - 5 makes the next stage 5n - 4, the first of chapter n; chapter
        // 0 uses stage 1, and its next stage, 2, starts no chapter, so nothing is heard.
        SaveManager.saveSelectedStageNumber(chapter == 0 ? 1 : chapter * 5 - 5);
        var world = Window<TutorialWindow>();
        var next = Window<TutorialWindowNextStage>();
        EngineLoop.Frame();

        world.Stage1ScenarioOpen(chapter);
        // Thirteen seconds is long enough for every list here to play through.
        world.VoiceScenario();
        Assert.Equal(clips, Heard(world.mapScenarioObj.GetComponent<AudioSource>(), 13));
        // After a restart and a close, only the first clip is heard, because the close stops the
        // sequence; for chapter 0, "".Split(',')[0] is "", which still matches.
        world.VoiceScenario();
        world.Stage1ScenarioClose();
        Assert.Equal(clips.Split(',')[0], Heard(world.mapScenarioObj.GetComponent<AudioSource>(), 13));
        // The next-stage window plays the same list on its own source.
        next.VoiceScenario();
        Assert.Equal(clips, Heard(next.GetComponent<AudioSource>(), 13));
    }
}
