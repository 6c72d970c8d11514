/*
 * Checks the treasure-box lottery and the box scene that shows its result. Box saves the stage,
 * seeds UnityEngine.Random and runs LottlyManager, which draws a reward and stores it in
 * SaveManager. It then builds TreasureButton with the reward objects hidden, so the scene's first
 * frame reads the stored draw. The tests step through the push, skip, OK and navigation buttons,
 * comparing box textures, card sprites and teasers with the drawn kind. One test walks every lot
 * value once to check how often each kind comes and its colour and teaser.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TreasureTests : PartsHost
{
    // The draw the world map (or the goal) makes, then the box scene as its file makes it.
    static TreasureButton Box(int stage, int seed)
    {
        SaveManager.saveSelectedStageNumber(stage);
        // The seed fixes the draw, so each seed used below stands for one kind on stage 12.
        Random.InitState(seed);
        Make<LottelyTreasure>().LottlyManager();
        var box = Make<TreasureButton>(null, null, t =>
        {
            Fill(t.panel.AddComponent<GetCoin>(), 0);
            Equip(t);
            // Every reward icon and teaser starts hidden, so the checks see which ones the scene
            // turns on.
            foreach (var hidden in new[] { t.item01, t.item02, t.item03, t.item04, t.coinIcon, t.yokokuBoxEf, t.yokokuStar, t.yokokuTobio, t.yokokuCutIn })
                hidden.SetActive(false);
        });
        EngineLoop.Frame();
        return box;
    }

    // The play items' stocks, in the order of the drawn play item 0 to 3.
    static int[] Stock() { return new[] { SaveManager.loadUpTDrink(), SaveManager.loadHopupTimer(), SaveManager.loadStand(), SaveManager.loadCoinWorld() }; }

    static Texture Texture(GameObject go) { return go.GetComponent<MeshRenderer>().material.mainTexture; }

    [Fact]
    public void DrawnCoinsAreShownAndAddedOnceThenSkipOkAndReturn()
    {
        Loading();
        // Seed 7 on stage 12 draws coins, and the 2000 are already in the wallet at the draw,
        // before any button is pressed.
        var box = Box(12, 7);
        Assert.Equal(2000, SaveManager.loadCoinCount());
        // On stage 12, box01 uses box texture 0, while the ground and the sky use index 1.
        Assert.Same(box.boxTexture[0], Texture(box.box01));
        Assert.Same(box.groundTexture[1], Texture(box.ground));
        Assert.Same(box.skyBgTexture[1], Texture(box.skyBg));

        // Skip jumps straight to the treasure_box_in state and hides the skip button.
        box.OnClickSkipButton();
        Assert.Equal("treasure_box_in", Anim(box.boxIn).playedState);
        Assert.False(box.skipButton.activeSelf);
        box.OnClickTreasurePushButton();
        // A coin reward shows item02 and the coin icon, the panel reads 2000, and no teaser is
        // shown.
        Assert.True(box.item02.activeSelf && box.coinIcon.activeSelf);
        Assert.Equal("2000", Shown(box.panel.GetComponent<GetCoin>()));
        Assert.False(box.yokokuBoxEf.activeSelf || box.yokokuStar.activeSelf || box.yokokuTobio.activeSelf || box.yokokuCutIn.activeSelf);

        box.OnClickSkipButtonTreasureOpen();
        Assert.True(Anim(box.item02).GetBool("icon_loop_skip") && Anim(box.panel).GetBool("item_get_skip"));
        box.OnClickOKButton();
        Assert.True(Anim(box.panel).GetBool("isOkButton"));
        box.OnClickReturnWorldButton();
        RunUntilLoaded("SceneWorld");
        // Returning does not add the coins a second time; the wallet still holds 2000.
        Assert.Equal(2000, SaveManager.loadCoinCount());
    }

    // Seeds give kinds 0, 1, 2, 4 (play item 3) and 5 on stage 12, whose costume is 13.
    [Theory]
    [InlineData(1, 0, "item03", 0, "", "Treasure/takarabako_item_12_01")]
    [InlineData(0, 4, "item04", 1, "yokokuBoxEf", "Treasure/playitem03")]
    [InlineData(2, 1, "item03", 1, "yokokuStar", "Treasure/takarabako_item_12_02")]
    [InlineData(8, 2, "item03", 2, "yokokuTobio", "Treasure/takarabako_item_12_03")]
    [InlineData(12, 5, "item01", 2, "yokokuCutIn", "CostumeIcon/room_costume_icon_13")]
    public void EachKindHasItsBoxCardAndTeaser(int seed, int kind, string slot, int colour, string teaser, string icon)
    {
        // box02's colour follows the kind: 0 for kind 0, 1 for kinds 4 and 1, and 2 for kinds 2
        // and 5.
        var box = Box(12, seed);
        Assert.Same(box.boxTexture[colour], Texture(box.box02));
        box.OnClickTreasurePushButton();
        Assert.True(Get<GameObject>(box, slot).activeSelf);
        Assert.Equal(icon, (kind == 5 ? box.getCostume : box.getItem).GetComponent<Image>().sprite.name);
        // The card's index is the kind itself, except that kind 4 uses card 3.
        Assert.Equal("Treasure/Card/takarabako_popup_mul_0" + (kind == 4 ? 3 : kind), box.getItemBg.GetComponent<Image>().sprite.name);
        // Only kind 5 grants stage 12's costume, number 13.
        Assert.Equal(kind == 5, SaveManager.loadGetCostume(13));
        foreach (var name in new[] { "yokokuBoxEf", "yokokuStar", "yokokuTobio", "yokokuCutIn" })
            Assert.Equal(name == teaser, Get<GameObject>(box, name).activeSelf);
        // After the push, the stored kind, box colour and teaser kind read back as 0 in total.
        Assert.Equal(0, SaveManager.loadItemKind() + SaveManager.loadBoxColor() + SaveManager.loadYokokuKind());

        var voice = box.yokokuVoiceObj.GetComponent<AudioSource>();
        Assert.False(voice.isPlaying);
        // By 2.6 s the teaser voice is playing for the star, Tobio and cut-in teasers, but not for
        // the box effect or for no teaser.
        EngineLoop.Run(2.6f);
        Assert.Equal(teaser == "yokokuStar" || teaser == "yokokuTobio" || teaser == "yokokuCutIn", voice.isPlaying);
    }

    [Fact]
    public void RarerRewardsComeLessOftenWithStrongerTeasersAndTheirCoinsGoToTheWallet()
    {
        var lottery = Make<LottelyTreasure>();
        var count = new int[6];
        var seen = new Dictionary<int, (int colour, int teaser)>();
        int wallet = 0;
        var playItems = new HashSet<int>();
        // Lots 0 to 99 are each drawn once, so count[kind] is how many of the hundred lots give
        // that kind.
        for (int lot = 0; lot < 100; lot++)
        {
            // Each of the hundred lots once: a seed whose first Range(0, 100) gives it.
            int seed = 0;
            // Finds the smallest seed whose first Range(0, 100) equals lot, then seeds again so
            // that LottlyManager's draw begins with that same value.
            do Random.InitState(++seed); while (Random.Range(0, 100) != lot);
            Random.InitState(seed);
            var stock = Stock();
            lottery.LottlyManager();
            int kind = SaveManager.loadItemKind();
            var draw = (SaveManager.loadBoxColor(), SaveManager.loadYokokuKind());
            count[kind]++;
            // The first colour and teaser seen for a kind are kept, and every later lot of that
            // kind must match them.
            if (!seen.TryAdd(kind, draw)) Assert.Equal(seen[kind], draw);
            if (kind == 3)
            {
                // A coin draw gives 100 to 9999 coins; the wallet is never reset in this loop, so
                // it must equal the running sum.
                Assert.InRange(SaveManager.loadGetCoinNum(), 100, 9999);
                wallet += SaveManager.loadGetCoinNum();
            }
            if (kind == 4)
            {
                // A play-item draw adds one to that item's stock; other kinds leave all four
                // stocks unchanged.
                playItems.Add(SaveManager.loadLotExpendItem());
                stock[SaveManager.loadLotExpendItem()]++;
            }
            Assert.Equal(stock, Stock());
            Assert.Equal(wallet, SaveManager.loadCoinCount());
        }
        // All six kinds and all four play items appear among the hundred lots.
        Assert.Equal(6, seen.Count);
        Assert.Equal(4, playItems.Count);
        // For any pair of kinds, the one with the stronger teaser comes on fewer lots and has a
        // box colour at least as high.
        foreach (var a in seen)
            foreach (var b in seen)
                if (a.Value.teaser > b.Value.teaser)
                {
                    Assert.True(count[a.Key] < count[b.Key]);
                    Assert.True(a.Value.colour >= b.Value.colour);
                }
    }

    [Fact]
    public void NextStageOpensTheStoryEveryFifthStageAndShowsItsDialogThenRetry()
    {
        // Stage 5 ends chapter 1, so the next stage opens the story with scenario_02 and the
        // dialog for stage 6.
        var box = Box(5, 1);
        var dialog = Get<StageSelectDialog>(box, "stageSelectDialog");
        box.OnClickNextStageButton();
        Assert.True(box.ScenarioWindowObj.activeSelf && Anim(box.ScenarioWindowObj).GetBool("scenario_open"));
        Assert.Equal("Scenario/scenario_02", box.ScenarioObj.GetComponent<Image>().sprite.name);
        Assert.Equal("6", Shown(Get<PictureNumber>(dialog, "numberLabel")));
        Assert.True(dialog.GetComponent<Animator>().GetBool("In"));

        box.ScenarioWindowObj.SetActive(false);
        // With stage 30 selected, no story window opens and the dialog shows stage30Thumnail.
        SaveManager.saveSelectedStageNumber(30);
        box.OnClickNextStageButton();
        Assert.False(box.ScenarioWindowObj.activeSelf);
        Assert.True(dialog.stage30Thumnail.activeSelf);

        box.OnClickRetryButton();
        RunUntilLoaded("ScenePlayingGame");
    }
}
