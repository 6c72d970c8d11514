/*
 * Covers the dressing room, the profile and the credit scene links. The costume tests mark each
 * costume's placeholder model with a named child, save which costume is worn and which is owned,
 * press a TouchCostumeButton and then fire the change animation's events with SendMessage. The
 * profile and credit tests build objects under the names and child paths they later look up, check
 * each button's effects and their undoing, and finish by loading SceneOption.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The dressing room, the profile and the credits.
public class RoomTests : Host
{
    // Marks a costume's model placeholder with a child named after it, to tell the built model by.
    static void Model(string name)
    {
        // The marker is parented under the model loaded from Resources, so any copy built from it
        // carries a child named after the costume, found later at Model/ plus that name.
        EngineLoop.Prefab(name).transform.SetParent(((GameObject)Resources.Load("KohaneModels/" + name)).transform, false);
    }

    [Fact]
    public void AnOwnedCostumeIsWornThroughTheChangeAnimation()
    {
        Model("kohaneModelSailor");
        Model("kohaneModelMizugi");
        // Costume 02 is worn and 9 owned: the room first builds the Sailor model, and pressing the
        // 09 button switches to Mizugi.
        SaveManager.saveCurrentCostume(TreasureButton.COSTUME.COSTUME_NUM_02);
        SaveManager.saveGetCostume(9);
        var room = Make<CostumeChenge>("Kohane");
        var pause = Make<ChangePause>(null, null, p => { p.voice.AddComponent<AudioSource>(); p.changeSe.AddComponent<AudioSource>().clip = new AudioClip(); });
        var button = Make<TouchCostumeButton>(null, null, b => Set(b, "costume", TreasureButton.COSTUME.COSTUME_NUM_09));
        var panel = Get<GameObject>(button, "transparencyPanel");
        // The panel starts inactive so the click's effect on it shows.
        panel.SetActive(false);
        EngineLoop.Frame();
        Assert.NotNull(room.transform.Find("Model/kohaneModelSailor"));
        Assert.Same(room.kohaneAnimator, GameObject.Find("Model").GetComponent<Animator>().runtimeAnimatorController);

        button.OnClickCostumeButton();
        Assert.True(panel.activeSelf);
        Assert.Equal(TreasureButton.COSTUME.COSTUME_NUM_09, SaveManager.loadCurrentCostume());
        Assert.True(GameObject.Find("Model").GetComponent<Animator>().GetBool("change_trigger"));

        pause.SendMessage("CostumeChangeTiming"); // the change animation's events
        Assert.True(pause.changeSe.GetComponent<AudioSource>().isPlaying);
        // Within 0.1 s the Mizugi model replaces Sailor, leaving a single Animator, and the panel
        // is hidden again.
        EngineLoop.Run(0.1f);
        Assert.NotNull(room.transform.Find("Model/kohaneModelMizugi"));
        Assert.Single(room.GetComponentsInChildren<Animator>());
        Assert.False(panel.activeSelf);
        pause.SendMessage("ChangePauseKind");
        EngineLoop.Run(0.6f);
        // The pose trigger is named from the drawn lot plus one; for example, lot 0 sets
        // change_pause01_trigger.
        Assert.True(GameObject.Find("Model").GetComponent<Animator>().GetBool("change_pause0" + (TouchCostumeButton.changePauseLot + 1) + "_trigger"));
        Assert.True(pause.voice.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AnUnownedCostumeDoesNothing()
    {
        CostumeChenge.costumeChange = TreasureButton.COSTUME.COSTUME_NUM_02;
        var button = Make<TouchCostumeButton>(null, null, b => Set(b, "costume", TreasureButton.COSTUME.COSTUME_NUM_09));
        var panel = Get<GameObject>(button, "transparencyPanel");
        panel.SetActive(false);
        button.OnClickCostumeButton();
        Assert.Equal(TreasureButton.COSTUME.COSTUME_NUM_02, CostumeChenge.costumeChange);
        Assert.Equal(TreasureButton.COSTUME.COSTUME_NUM_00, SaveManager.loadCurrentCostume());
        Assert.False(panel.activeSelf);
    }

    /// <summary>
    /// Lots 0 to 3 give poses 1, 2, 3 and none, with voice clips 2, 0, 1 and none; lot 1's voice
    /// waits 0.5 s, so at 0.4 s only the undelayed voices play and by 0.6 s every set clip does.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 2, 0f)]
    [InlineData(1, 2, 0, 0.5f)]
    [InlineData(2, 3, 1, 0f)]
    [InlineData(3, 0, -1, 0f)]
    public void EachDrawnPoseHasItsTriggerAndVoice(int lot, int pose, int clip, float delay)
    {
        // The pose Animator is on an object named Model, the same name the room test looks up.
        var animator = Make<Animator>("Model");
        var pause = Make<ChangePause>(null, null, p => p.voice.AddComponent<AudioSource>());
        var voice = pause.voice.GetComponent<AudioSource>();
        TouchCostumeButton.changePauseLot = lot;
        pause.ChangePauseKind();
        for (int i = 1; i <= 3; i++) Assert.Equal(i == pose, animator.GetBool("change_pause0" + i + "_trigger"));
        Assert.Same(clip < 0 ? null : pause.voiceAudioClip[clip], voice.clip);
        EngineLoop.Run(0.4f);
        Assert.Equal(clip >= 0 && delay == 0f, voice.isPlaying);
        EngineLoop.Run(0.2f);
        Assert.Equal(clip >= 0, voice.isPlaying);
    }

    [Fact]
    public void UpSpotlightsTheCharacterAndBackUndoesIt()
    {
        Loading();
        // The black Image, the board under Boards (hidden at first) and the ExitButton are named
        // as in the profile scene.
        var black = Make<ProfileBlack>("profile_black", null, b => b.gameObject.AddComponent<Image>()).GetComponent<Image>();
        var board = new GameObject("Kohane");
        board.transform.SetParent(Make<ProfileBoardManager>("Boards").transform, false);
        board.SetActive(false);
        var exit = Make<Button>("ExitButton");
        var chara = Make<ProfileCharacter>("Kohane", null, c => { c.gameObject.AddComponent<Animator>(); c.gameObject.AddComponent<AudioSource>().clip = new AudioClip(); });
        var animator = chara.GetComponent<Animator>();
        var renderers = new Renderer[] { Make<MeshRenderer>("Body", chara.transform), Make<SkinnedMeshRenderer>("Hair", chara.transform), Make<MeshRenderer>("Eyes", chara.transform) };
        foreach (var r in renderers) r.sharedMaterial = new Material(Shader.Find(r.name == "Eyes" ? "Standard" : "Toon/Lit Outline"));
        EngineLoop.Frame();
        // After one frame both renderers with the outline shader read _Outline 0.001, and the
        // Standard one reads 0.
        Assert.Equal(new[] { 0.001f, 0.001f, 0f }, System.Array.ConvertAll(renderers, r => r.material.GetFloat("_Outline")));

        // Up sets the Up bool, enables the black Image, shows the board, disables exit and plays
        // the voice; Back reverses all of these but the voice.
        chara.Up();
        Assert.True(animator.GetBool("Up"));
        Assert.True(black.enabled);
        Assert.True(board.activeSelf);
        Assert.False(exit.interactable);
        Assert.True(chara.GetComponent<AudioSource>().isPlaying);
        chara.Back();
        Assert.True(animator.GetBool("Back"));
        Assert.False(black.enabled);
        Assert.False(board.activeSelf);
        Assert.True(exit.interactable);

        Make<SceneProfile>().Exit();
        RunUntilLoaded("SceneOption");
    }

    [Fact]
    public void ASampleVoiceIsOneOfTheCharactersClips()
    {
        var sample = Make<ProfileSampleVoice>(null, null, s => s.gameObject.AddComponent<AudioSource>());
        var source = sample.GetComponent<AudioSource>();
        // Fill gave voices six blank clips, and a press plays one of them; with an empty list no
        // clip is set.
        sample.OnClickSampleVoiceButton();
        Assert.Contains(source.clip, sample.voices);
        Assert.True(source.isPlaying);

        var silent = Make<ProfileSampleVoice>(null, null, s => { s.gameObject.AddComponent<AudioSource>(); s.voices = new AudioClip[0]; });
        silent.OnClickSampleVoiceButton();
        Assert.Null(silent.GetComponent<AudioSource>().clip);
    }

    static OpenBrowserDialog Dialog()
    {
        var dialog = Make<OpenBrowserDialog>("OpenBrowserDialog");
        // The dialog's image sits at Window/Url, the path the tests read it from.
        var window = new GameObject("Window", typeof(RectTransform));
        window.transform.SetParent(dialog.transform, false);
        new GameObject("Url", typeof(RectTransform), typeof(Image)).transform.SetParent(window.transform, false);
        return dialog;
    }

    [Fact]
    public void ALinkAsksBeforeOpeningItsAddress()
    {
        Loading();
        var dialog = Dialog();
        var credit = Make<SceneCredit>();
        EngineLoop.Frame();
        // Hidden means y 10000 and shown means y 0; Yes opens the address once and hides the
        // dialog again.
        Assert.Equal(10000f, dialog.transform.localPosition.y);

        credit.OnClickLinkUrlButton("http://www.link-two.example/");
        Assert.Same(Get<Sprite>(dialog, "urlImageRENDALOR"), dialog.transform.Find("Window/Url").GetComponent<Image>().sprite);
        Assert.Equal(0f, dialog.transform.localPosition.y);
        dialog.OnClickYes();
        Assert.Equal(new[] { "http://www.link-two.example/" }, Application.openedURLs);
        Assert.Equal(10000f, dialog.transform.localPosition.y);

        credit.OnClickExitButton();
        RunUntilLoaded("SceneOption");
    }

    /// <summary>
    /// The two addresses differ only by a trailing slash, yet each chooses a different sprite.
    /// </summary>
    [Theory]
    [InlineData("http://www.link-one.example/", "urlImageSyleTorAc")]
    [InlineData("http://www.link-one.example", "urlImageEldeTix")]
    public void EachLinkShowsItsImageAndNoOpensNothing(string url, string image)
    {
        var dialog = Dialog();
        EngineLoop.Frame();
        dialog.Show(url);
        Assert.Same(Get<Sprite>(dialog, image), dialog.transform.Find("Window/Url").GetComponent<Image>().sprite);
        // No hides the dialog and leaves openedURLs empty.
        dialog.OnClickNo();
        Assert.Equal(10000f, dialog.transform.localPosition.y);
        Assert.Empty(Application.openedURLs);
    }
}
