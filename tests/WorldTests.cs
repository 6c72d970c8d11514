/*
 * Builds the world map scene, its stage symbols, the stage dialog and the item picker, then checks
 * what each shows and saves. The helpers give each object the components its scene would hold:
 * World adds the lottery and scroll views, and Dialog links the dialog to a world and gives its
 * number displays their digits. Symbol builds a stage button with its children, and Rank stores a
 * record that has only a rank. SaveManager and PlayerPrefs carry the state: each test sets records
 * or stocks, builds, runs one frame so start-up reads them, then clicks and reads back.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : Host
{
    static GameObject Child(Component parent, string name, params Type[] types)
    {
        // SetParent with false keeps the child's local values, so it sits at the parent's origin.
        var go = new GameObject(name, types);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Add<T>(params GameObject[] objects) where T : Component
    {
        foreach (var o in objects) o.AddComponent<T>();
    }

    static void Rank(int stage, StagePlayRecord.Rank rank)
    {
        // Only the rank is set; the time and score keep their defaults.
        SaveManager.saveStageRecord(stage, new StagePlayRecord { rank = rank });
    }

    static ScrollRect Scroll(GameObject list) { return list.GetComponent<ScrollRect>(); }

    // The value a PictureNumber or ItemPictureNumber was last given.
    static int Shown(object number) { return Get<int>(number, "currentValue"); }

    // The world map scene: the ad helper, the loading overlay and SceneWorld with its lottery.
    static SceneWorld World()
    {
        // Loading and the ad helper are made before SceneWorld, so they already exist at its first
        // frame.
        Loading();
        Make<VungleCommon>();
        return Make<SceneWorld>(null, null, w =>
        {
            w.gameObject.AddComponent<LottelyTreasure>();
            Add<Image>(w.worldFarCloud, w.worldFarCloud01);
            // Each continent list needs a ScrollRect, because the tests read and set its vertical
            // position.
            Add<ScrollRect>(w.grassRectTransform, w.desertRectTransform, w.volcanoRectTransform);
        });
    }

    // The stage dialog on the world map, its number displays given their digits.
    static StageSelectDialog Dialog()
    {
        var world = World();
        return Make<StageSelectDialog>(null, null, d =>
        {
            // rankProvision is a private field read through Get; it and the dialog each need an
            // Animator for their In and Out triggers.
            Add<Animator>(d.gameObject, Get<Component>(d, "rankProvision").gameObject);
            d.gameObject.AddComponent<AudioSource>();
            Add<Image>(d.costumeKind, d.costumeName, d.worldName);
            // The dialog reaches SceneWorld through this object, which is how the start test reads
            // the grass scroll.
            d.sceneWorldObject = world.gameObject;
            Digits(d);
        });
    }

    static WorldItemSelect Items()
    {
        return Make<WorldItemSelect>(null, null, s =>
        {
            s.itemInfoObj.AddComponent<Image>();
            // Every check mark starts hidden, so only the marks the picker turns on are seen.
            foreach (var c in s.checkObj) c.SetActive(false);
        });
    }

    static StageSymbol Symbol(int number, StageSelectDialog dialog)
    {
        var go = new GameObject("Stage" + number);
        // The object stays inactive while its fields and children are set; Unity defers Awake and
        // OnEnable until it is activated below, so start-up sees all of them.
        go.SetActive(false);
        var s = go.AddComponent<StageSymbol>();
        s.number = number;
        Set(s, "stageSelectDialog", dialog);
        // One sprite for each rank letter S, A, B, C and D, fetched later by the field name
        // rankIcon plus the letter.
        foreach (var rank in "SABCD") Set(s, "rankIcon" + rank, Resources.Load<Sprite>("rank" + rank));
        // The button starts non-interactable, so the checks show whether the symbol unlocks it.
        Child(s, "Button", typeof(Button)).GetComponent<Button>().interactable = false;
        Child(s, "Locker");
        Child(s, "ClearRank", typeof(Image));
        go.SetActive(true);
        return s;
    }

    [Fact]
    public void ClearedStagesOpenDoorAndCloudAndBackSavesTheScroll()
    {
        // Stages 5 and 10 are ranked D and C, and the grass shop then shows open, with its locker
        // and cloud hidden.
        Rank(5, StagePlayRecord.Rank.D);
        Rank(10, StagePlayRecord.Rank.C);
        SaveManager.saveScrollPosition(0.3f);
        var world = World();
        EngineLoop.Frame();
        // With no continent saved, only grass is shown.
        Assert.Equal(new[] { true, false, false }, new[] { world.grass, world.desert, world.volcano }.Select(g => g.activeSelf));
        Assert.True(world.grassTobioShop.activeSelf);
        Assert.False(world.grassTobioShopLocker.activeSelf);
        Assert.False(world.grassCloud.activeSelf);
        // The ad button shows here; in the next test, with no network, it is hidden.
        Assert.True(Get<GameObject>(world, "buttonVungle").activeSelf);
        Assert.Equal(0.3f, Scroll(world.grassRectTransform).verticalNormalizedPosition);

        // Back saves the scroll as it stands at the click, 0.7, not the 0.3 loaded at start.
        Scroll(world.grassRectTransform).verticalNormalizedPosition = 0.7f;
        world.OnClickBackButton();
        Assert.Equal(0.7f, SaveManager.loadScrollPosition());
        RunUntilLoaded("SceneTitle");
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void SavedContinentComesBackWithItsScrollAndLockedDoor(int kind)
    {
        SaveManager.saveStageKindSceneWorld(kind);
        SaveManager.saveScrollPosition(0.4f);
        // No network, which the ad button check at the end relies on.
        Application.internetReachability = NetworkReachability.NotReachable;
        var world = World();
        EngineLoop.Frame();
        Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == kind), new[] { world.grass, world.desert, world.volcano }.Select(g => g.activeSelf));
        // Only the saved continent's list gets the saved scroll of 0.4; the other two stay at 0.
        Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == kind ? 0.4f : 0f),
            new[] { world.grassRectTransform, world.desertRectTransform, world.volcanoRectTransform }.Select(l => Scroll(l).verticalNormalizedPosition));
        // With no stage ranked, the saved continent's shop stays closed behind its locker and the
        // cloud shows.
        Assert.False(new[] { world.grassTobioShop, world.desertTobioShop, world.volcanoTobioShop }[kind].activeSelf);
        Assert.True(new[] { world.grassTobioShopLocker, world.desertTobioShopLocker, world.volcanoTobioShopLocker }[kind].activeSelf);
        Assert.True(world.grassCloud.activeSelf);
        Assert.False(Get<GameObject>(world, "buttonVungle").activeSelf);
    }

    [Fact]
    public void ContinentButtonsShowOneContinentAndSaveItAndItsScroll()
    {
        var world = World();
        EngineLoop.Frame();
        // The buttons are indexed by kind, grass 0, sand 1 and volcano 2, and are visited in the
        // order 1, 2, 0 so that each switch moves away from a different continent.
        var buttons = new Action[] { world.OnClickChangeGrassButton, world.OnClickChangeSandButton, world.OnClickChangeVolcanoButton };
        var lists = new[] { world.grassRectTransform, world.desertRectTransform, world.volcanoRectTransform };
        foreach (int kind in new[] { 1, 2, 0 })
        {
            buttons[kind]();
            Assert.Equal(kind, SaveManager.loadStageKindSceneWorld());
            Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == kind), new[] { world.grass, world.desert, world.volcano }.Select(g => g.activeSelf));
            // The far cloud is opaque only on grass.
            Assert.Equal(kind == 0 ? 1f : 0f, world.worldFarCloud.GetComponent<Image>().color.a);
            // Each continent gets its own scroll, 0.5, 0.75 and 0.25 for kinds 1, 2 and 0, which
            // shows that ScrollPosSave reads the list now shown.
            Scroll(lists[kind]).verticalNormalizedPosition = 0.25f * (kind + 1);
            world.ScrollPosSave();
            Assert.Equal(0.25f * (kind + 1), SaveManager.loadScrollPosition());
        }
    }

    [Fact]
    public void TreasureDrawsARewardAndLoadsTheBox()
    {
        var world = World();
        EngineLoop.Frame();
        // Seed 5 draws kind 3, coins, which go straight into the empty wallet before the box scene
        // loads.
        UnityEngine.Random.InitState(5);
        world.OnClickTreasure();
        Assert.Equal(3, SaveManager.loadItemKind());
        Assert.True(SaveManager.loadGetCoinNum() > 0);
        Assert.Equal(SaveManager.loadGetCoinNum(), SaveManager.loadCoinCount());
        RunUntilLoaded("SceneTreasureBox");
    }

    [Fact]
    public void StageOpensAfterThePreviousRankAndOnlyThenClickShowsTheDialog()
    {
        // Stage 1 ranked B opens stage 2; stage 3 stays locked because stage 2 has no rank.
        Rank(1, StagePlayRecord.Rank.B);
        var dialog = Dialog();
        var open = Symbol(2, dialog);
        var locked = Symbol(3, dialog);
        EngineLoop.Frame();
        Assert.False(open.transform.FindChild("Locker").gameObject.activeSelf);
        Assert.True(open.transform.FindChild("Button").GetComponent<Button>().interactable);
        // Stage 2 has no rank of its own yet, so its rank mark stays hidden.
        Assert.False(open.transform.FindChild("ClearRank").gameObject.activeSelf);
        Assert.True(locked.transform.FindChild("Locker").gameObject.activeSelf);
        Assert.False(locked.transform.FindChild("Button").GetComponent<Button>().interactable);

        // Clicking the locked symbol does nothing, while the open one shows the dialog for its own
        // number.
        locked.OnClick();
        Assert.False(dialog.GetComponent<Animator>().GetBool("In"));
        open.OnClick();
        Assert.True(dialog.GetComponent<Animator>().GetBool("In"));
        Assert.Equal(2, Shown(Get<PictureNumber>(dialog, "numberLabel")));
    }

    [Theory]
    [InlineData(StagePlayRecord.Rank.S)]
    [InlineData(StagePlayRecord.Rank.A)]
    [InlineData(StagePlayRecord.Rank.B)]
    [InlineData(StagePlayRecord.Rank.C)]
    [InlineData(StagePlayRecord.Rank.D)]
    public void FirstStageIsOpenAndShowsItsOwnRank(StagePlayRecord.Rank rank)
    {
        // Stage 1 has no earlier stage and is open with any rank; its ClearRank image takes the
        // sprite for its own rank.
        Rank(1, rank);
        var symbol = Symbol(1, null);
        EngineLoop.Frame();
        Assert.False(symbol.transform.FindChild("Locker").gameObject.activeSelf);
        Assert.Same(Get<Sprite>(symbol, "rankIcon" + rank), symbol.transform.FindChild("ClearRank").GetComponent<Image>().sprite);
    }

    [Fact]
    public void DialogShowsTheRecordAndStartSavesTheChoiceAndLoadsThePlay()
    {
        // 83.456 s splits into 1 minute, 23 seconds and 45 hundredths, the three time displays
        // checked below.
        SaveManager.saveStageRecord(12, new StagePlayRecord { time = 83.456f, totalScore = 12345, rank = StagePlayRecord.Rank.B });
        // The costume for stage 12 is marked owned; it is number 13, as the icon check below
        // shows.
        SaveManager.saveGetCostume(TreasureButton.stageGetCostumeTable[12]);
        // Two drinks and one saveGetStand02 call, shown below as 2 drinks and 90 in the stand
        // display.
        SaveManager.saveGetUpTDrink();
        SaveManager.saveGetUpTDrink();
        SaveManager.saveGetStand02();
        var dialog = Dialog();
        var items = Items();
        EngineLoop.Frame();
        dialog.Show(12);
        // The expected numbers follow the field names in order: stage 12, score 12345, time
        // 1:23.45, drinks 2, timer 0, stand 90 and coin world 0.
        Assert.Equal(new[] { 12, 12345, 1, 23, 45, 2, 0, 90, 0 },
            new[] { "numberLabel", "bestScore", "bestTimeMin", "bestTimeSecond", "bestTimeThird", "itemTDrink", "itemUpTimer", "itemStand", "itemCoinWorld" }
                .Select(f => Shown(Get<Component>(dialog, f))));
        var rankIcon = Get<Image>(dialog, "clearRankIcon");
        // Rank B selects rankSprites[2], at full alpha.
        Assert.Same(Get<Sprite[]>(dialog, "rankSprites")[2], rankIcon.sprite);
        Assert.Equal(1f, rankIcon.color.a);
        Assert.Equal("CostumeIcon/room_costume_icon_13", dialog.costumeKind.GetComponent<Image>().sprite.name);
        Assert.True(dialog.alreadyGetCostume.activeSelf);
        Assert.Same(dialog.worldNameSprite[1], dialog.worldName.GetComponent<Image>().sprite);
        Assert.True(dialog.GetComponent<Animator>().GetBool("In"));

        var world = dialog.sceneWorldObject.GetComponent<SceneWorld>();
        Scroll(world.grassRectTransform).verticalNormalizedPosition = 0.6f;
        // A chosen drink is spent at start, so the two in stock become one.
        items.OnClickItemTDrinkButton();
        dialog.OnClickStartButton();
        // Start saves the stage as mapData12 with its number, the continent kind 1 and the chosen
        // item 1.
        Assert.Equal("mapData12", SaveManager.loadSelectedStage());
        Assert.Equal(12, SaveManager.loadSelectedStageNumber());
        Assert.Equal(1, PlayerPrefs.GetInt("StageKind"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectItem"));
        Assert.Equal(1, SaveManager.loadUpTDrink());
        Assert.Equal(0.6f, SaveManager.loadScrollPosition());
        Assert.Contains(dialog.GetComponent<AudioSource>().clip, Get<AudioClip[]>(dialog, "voiceEnter"));
        // Nothing has loaded after 3.9 s; the load comes later.
        EngineLoop.Run(3.9f);
        Assert.Equal("", Application.loadedLevelName);
        RunUntilLoaded("ScenePlayingGame");
    }

    [Theory]
    [InlineData(6, 0)]
    [InlineData(20, 1)]
    [InlineData(30, 2)]
    public void DialogForAStageWithoutRankHidesIconAndMarkUntilARankedOne(int stage, int worldName)
    {
        // Stage 12 is the only ranked stage, so the stages shown here have no rank: the icon is
        // transparent and no costume mark shows.
        Rank(12, StagePlayRecord.Rank.S);
        var dialog = Dialog();
        EngineLoop.Frame();
        dialog.Show(stage);
        var rankIcon = Get<Image>(dialog, "clearRankIcon");
        Assert.Equal(0f, rankIcon.color.a);
        Assert.False(dialog.alreadyGetCostume.activeSelf);
        Assert.Same(dialog.worldNameSprite[worldName], dialog.worldName.GetComponent<Image>().sprite);
        // Stage 6 hides the window and stages 20 and 30 show it; only stage 30 shows its
        // thumbnail.
        Assert.Equal(stage != 6, dialog.window.activeSelf);
        Assert.Equal(stage == 30, dialog.stage30Thumnail.activeSelf);
        // Showing a ranked stage afterwards brings the icon back to full alpha, so the hidden
        // state does not stick.
        dialog.Show(12);
        Assert.Equal(1f, rankIcon.color.a);
    }

    [Fact]
    public void RankButtonShowsTheStageThresholdsAndFinishOutBringsBackClose()
    {
        var dialog = Dialog();
        EngineLoop.Frame();
        dialog.Show(3);
        dialog.OnClickRankProvisionShowButton();
        var ranks = Get<StageSelectDialogRankProvision>(dialog, "rankProvision");
        // Stage 3's thresholds for S down to D are 65000, 50000, 35000, 20000 and 0.
        Assert.Equal(new[] { 65000, 50000, 35000, 20000, 0 }, "SABCD".Select(c => Shown(Get<PictureNumber>(ranks, "score" + c))));
        var close = Get<GameObject>(ranks, "baseDialogCloseButton");
        var animator = ranks.GetComponent<Animator>();
        // The close button stays hidden while the panel is in; OnFinishOut, sent after Out, brings
        // it back.
        Assert.False(close.activeSelf);
        Assert.True(animator.GetBool("In"));
        ranks.OnClickCloseButton();
        Assert.True(animator.GetBool("Out"));
        ranks.SendMessage("OnFinishOut");
        Assert.True(close.activeSelf);
    }

    [Fact]
    public void ItemInStockIsChosenAndChosenAgainToDrop()
    {
        // One stand in stock makes the stand selectable: kind 3, check mark 2 and info sprite 3.
        SaveManager.saveGetStand();
        var items = Items();
        EngineLoop.Frame();
        var info = items.itemInfoObj.GetComponent<Image>();
        items.OnClickItemStandButton();
        Assert.Equal(3, WorldItemSelect.itemKind);
        Assert.True(items.checkObj[2].activeSelf);
        Assert.Same(items.itemInfoSprite[3], info.sprite);
        // A second click drops the choice back to kind 0 and the default info sprite.
        items.OnClickItemStandButton();
        Assert.Equal(0, WorldItemSelect.itemKind);
        Assert.False(items.checkObj[2].activeSelf);
        Assert.Same(items.itemInfoSprite[0], info.sprite);
    }

    [Fact]
    public void EmptyStocksAreBeltedAndIgnoredAndCloseClearsTheChoice()
    {
        SaveManager.saveGetUpTDrink();
        SaveManager.saveGetStand();
        // A stale static kind of 2 is reset to 0 by the picker's start-up.
        WorldItemSelect.itemKind = 2;
        var items = Items();
        EngineLoop.Frame();
        Assert.Equal(0, WorldItemSelect.itemKind);
        // Belts cover the empty timer and coin-world stocks, in the order drink, timer, stand,
        // coin world.
        Assert.Equal(new[] { false, true, false, true }, items.worldItemBlackBeltObj.Take(4).Select(b => b.activeSelf));
        // Drink selects kind 1, and the clicks on the empty timer and coin-world items leave it
        // unchanged.
        items.OnClickItemTDrinkButton();
        items.OnClickItemUpTimerButton();
        items.OnClickItemCoinWorldButton();
        Assert.Equal(1, WorldItemSelect.itemKind);
        // Choosing the stand replaces the drink, so only its check mark shows.
        items.OnClickItemStandButton();
        Assert.Equal(3, WorldItemSelect.itemKind);
        Assert.Equal(new[] { false, false, true, false }, items.checkObj.Take(4).Select(c => c.activeSelf));
        // Closing clears the kind, every check mark and the info sprite.
        items.OnClickClosedButton();
        Assert.Equal(0, WorldItemSelect.itemKind);
        Assert.DoesNotContain(items.checkObj, c => c.activeSelf);
        Assert.Same(items.itemInfoSprite[0], items.itemInfoObj.GetComponent<Image>().sprite);
    }
}
