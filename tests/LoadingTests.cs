/*
 * Exercises the two loading overlays: the simple one must survive a scene load, drop any copy made
 * after it and hide by moving its Base, while the rich one sets an Animator bool for each step and
 * starts its voice about a second after PlayVoice.
 */
using UnityEngine;
using Xunit;

public class LoadingTests : Host
{
    [Fact]
    public void OneOverlayOutlivesSceneLoadsAndANewCopyIsRemovedAndHidesIt()
    {
        var first = Loading();
        var baseRect = first.transform.FindChild("Base");
        Assert.Equal(100000f, baseRect.localPosition.x);
        NowLoadingSimple.Show();
        Assert.True(baseRect.localPosition == Vector3.zero);

        Application.LoadLevel("SceneWorld");
        EngineLoop.Frame();
        Assert.True(first);
        var copy = Loading();
        EngineLoop.Frame();
        // A destroyed Unity object compares false, so the copy made after the load is gone one
        // frame later while the first stays as Instance.
        Assert.False(copy);
        Assert.Same(first, NowLoadingSimple.Instance);
        Assert.Equal(100000f, baseRect.localPosition.y);
    }

    [Fact]
    public void RichOverlayPlaysItsTriggersAndSpeaksASecondLater()
    {
        var rich = Make<NowLoadingRich>(null, null, r =>
        {
            r.gameObject.AddComponent<Animator>();
            r.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
        });
        EngineLoop.Frame();
        var animator = rich.GetComponent<Animator>();
        rich.Show();
        rich.Idle();
        rich.Close();
        Assert.True(animator.GetBool("In") && animator.GetBool("Idle") && animator.GetBool("Out"));

        var voice = rich.GetComponent<AudioSource>();
        rich.PlayVoice();
        EngineLoop.Run(0.9f);
        Assert.False(voice.isPlaying);
        EngineLoop.Run(0.2f);
        Assert.True(voice.isPlaying);

        rich.Erase();
        EngineLoop.Frame();
        Assert.False(rich);
    }
}
