/*
 * Runs the title scene's voices and its two buttons: se01 plays first, and se02 follows within 4.6
 * s. Each button stops the voice and, after a hold longer than 1.5 s, loads its own scene.
 */
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class TitleTests : Host
{
    [Theory]
    [InlineData("OnClickStartButton", "SceneWorld")]
    [InlineData("OnClickOptionButton", "SceneOption")]
    public void VoicesPlayInTurnAndEachButtonLoadsItsSceneAfterTheHold(string button, string scene)
    {
        Loading();
        var title = Make<SceneTitle>();
        title.voice.AddComponent<AudioSource>();
        EngineLoop.Frame();
        var source = title.voice.GetComponent<AudioSource>();
        Assert.Same(title.audioClipSe01, source.clip);
        EngineLoop.Run(4.6f);
        Assert.Same(title.audioClipSe02, source.clip);
        title.SendMessage(button);
        Assert.False(source.isPlaying);
        EngineLoop.Run(1.5f);
        Assert.Equal("", Application.loadedLevelName);
        RunUntilLoaded(scene);
        // A destroyed object converts to false, so the title went away with its scene.
        Assert.False(title);
    }
}
