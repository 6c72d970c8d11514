using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The ending and the staff roll; the sound helpers.
public class EndingTests : Host
{
    [Fact]
    public void TheMusicFadesInAndOutAndTheStaffRollLeadsBackToTheOpening()
    {
        var loading = Loading();
        var end = Make<EndScript>(null, null, e => e.gameObject.AddComponent<AudioSource>().clip = new AudioClip());
        var bgm = end.GetComponent<AudioSource>();
        bgm.loop = true;
        EngineLoop.Frame();
        end.SendMessage("SoundEndBgm"); // the ending animation's events
        Assert.True(bgm.isPlaying);
        EngineLoop.Run(0.5f);
        Assert.InRange(bgm.volume, 0.1f, 0.2f);
        EngineLoop.Run(1.5f);
        Assert.InRange(bgm.volume, 0.4f, 0.41f);
        end.SendMessage("SoundEndBgmStop");
        EngineLoop.Run(0.2f);
        Assert.InRange(bgm.volume, 0.15f, 0.25f);
        EngineLoop.Run(0.3f);
        Assert.Equal(0f, bgm.volume);
        end.SendMessage("SoundEndBgm");
        EngineLoop.Run(0.5f);
        Assert.InRange(bgm.volume, 0.1f, 0.2f);

        end.SendMessage("StaffRoll");
        RunUntilLoaded("SceneStaffRoll");
        Assert.Equal(100000f, loading.transform.Find("Base").localPosition.x);
        Make<StaffRoll>().SendMessage("WarmUp");
        RunUntilLoaded("SceneWarmUp");
    }

    [Theory]
    [InlineData("EndScenarioVoice01", "Hop/hop2_005 Tobio/tobi_0026_B Hop/hebi2_015b")]
    [InlineData("EndScenarioVoice02", "Kohane/kohane2_063 Kohane/kohane_0021_B Hop/hebi2_016b")]
    [InlineData("EndScenarioVoice03", "Kohane/kohane2_064 Hop/hop2_013 Tobio/tobi2_012 Tobio/tobi2_013")]
    [InlineData("EndScenarioVoice04", "Kohane/kohane2_065")]
    public void TheScenarioVoicesPlayInOrder(string message, string voices)
    {
        var end = Make<EndScript>(null, null, e => e.gameObject.AddComponent<AudioSource>());
        var voice = end.scenarioVoice.AddComponent<AudioSource>();
        EngineLoop.Frame();
        end.SendMessage(message);
        var heard = new List<string>();
        for (int i = 0; i < 60 * 15; i++, EngineLoop.Frame())
            if (voice.isPlaying && (heard.Count == 0 || heard[heard.Count - 1] != voice.clip.name)) heard.Add(voice.clip.name);
        Assert.Equal(("Voice/" + voices.Replace(" ", " Voice/")).Split(' '), heard);
    }

    [Fact]
    public void SoundHelpersPlayTheirClipsWhenTheySay()
    {
        var player = Make<AudioSourcePlayer>(null, null, p => p.GetComponent<AudioSource>().clip = new AudioClip());
        var sound = Make<Sound>(null, null, s => s.TreasureBoxIn.AddComponent<AudioSource>());
        var yokoku = Make<SeYokoku>(null, null, s => s.seTreasure.AddComponent<AudioSource>().clip = new AudioClip());
        var se = Make<SeTreasure>(null, null, s => { s.seTreasure.AddComponent<AudioSource>().clip = new AudioClip(); s.voiceGetTreasure.AddComponent<AudioSource>().clip = new AudioClip(); });
        EngineLoop.Frame();
        var bgm = sound.TreasureBoxIn.GetComponent<AudioSource>();
        Assert.Same(sound.audioClipBgm, bgm.clip);
        Assert.True(bgm.isPlaying);
        sound.SoundStopBgm();
        Assert.False(bgm.isPlaying);

        player.PlayDelayed(0.5f);
        EngineLoop.Run(0.4f);
        Assert.False(player.GetComponent<AudioSource>().isPlaying);
        EngineLoop.Run(0.2f);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        var yokokuSe = yokoku.seTreasure.GetComponent<AudioSource>();
        Assert.False(yokokuSe.isPlaying);
        EngineLoop.Run(1f); // 1.5 s after its start
        Assert.True(yokokuSe.isPlaying);

        var seSource = se.seTreasure.GetComponent<AudioSource>();
        se.SePlay();
        Assert.True(seSource.isPlaying);
        Assert.NotSame(se.audioClip, seSource.clip);
        se.SePlay02();
        Assert.Same(se.audioClip, seSource.clip);
        Assert.True(seSource.isPlaying);
        se.VoicePlay();
        Assert.True(se.voiceGetTreasure.GetComponent<AudioSource>().isPlaying);
    }
}
