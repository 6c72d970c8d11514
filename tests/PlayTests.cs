/*
 * Plays stages through GameMain from the start line to a goal or game over and checks the goal
 * dialog, the saved StagePlayRecord, the coin wallet and the analytics events. Play saves the
 * selected stage and wires GameMain's filled children the way the scene links them; Start runs a
 * frame, GamePreStart and the start line; Goal ends a run with no time left. Stage 7 is ranked by
 * its map data, stage 0 by a debug map written to persistentDataPath, and stage 30 changes its
 * obstacle phases by the player's position.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Events = UnityEngine.Analytics.Analytics;

public class PlayTests : Host
{
    // The play scene of stage n as the stage dialog starts it (0: the debug room's "dl:mapData31").
    static GameMain Play(int stage)
    {
        SaveManager.saveSelectedStage(stage > 0 ? "mapData" + stage : "dl:mapData31");
        SaveManager.saveSelectedStageNumber(stage);
        Make<MaxComboCount>();
        Make<Score>();
        return Make<GameMain>(null, null, g =>
        {
            g.gameObject.AddComponent<AudioSource>();
            g.gameObject.AddComponent<LottelyTreasure>();
            g.gameObject.AddComponent<SceneHopping>();
            // Fill gave GameMain and its joystick separate PlayerControl objects; the joystick's
            // own is switched off and replaced by GameMain's, and that player's life is pointed at
            // GameMain's MyLife, so the joystick, the life count and GameMain share one player.
            var player = Get<PlayerControl>(g, "playerControl");
            Set(player, "myLife", Get<MyLife>(g, "life"));
            Get<PlayerControl>(g.joystick, "playerControl").gameObject.SetActive(false);
            Set(g.joystick, "playerControl", player);
            Get<CoinDisplay>(g, "coinDisplay").gameObject.AddComponent<PictureNumber>();
            g.goalDialog.gameObject.AddComponent<Animator>();
            // Fill would have left each Beam array at six loose children; these rows replace them
            // with the stage counts, each parented under its group so removing a group object also
            // removes its row.
            g.Beam1 = Row(g.Beam1Obj, 14);
            g.Beam2 = Row(g.Beam2Obj, 20);
            g.Beam3 = Row(g.Beam3Obj, 7);
            g.Beam4 = Row(g.Beam4Obj, 68);
            g.Beam5 = Row(g.Beam5Obj, 60);
            Digits(g);
        });
    }

    // The scene's obstacles, one group under each Beam object (the same scene serves every stage).
    static GameObject[] Row(GameObject group, int count)
    {
        return Enumerable.Range(0, count).Select(i =>
        {
            var go = new GameObject("Beam" + i);
            go.transform.SetParent(group.transform, false);
            return go;
        }).ToArray();
    }

    static int Shown(object display, string field) { return Get<int>(Get<object>(display, field), "currentValue"); }

    static void Start(GameMain main)
    {
        // The frame lets Start methods run; the start line counts only after GamePreStart, as the
        // first test shows.
        EngineLoop.Frame();
        main.GamePreStart();
        main.OnTriggerEnterStartLine();
    }

    // A goal with no time left, the points given as combo points and the lives left.
    static void Goal(GameMain main, int points, int lives)
    {
        // Zero time left means no time bonus, so the total is the life bonus plus the points
        // given; with 3 lives that bonus is 8000, so 60000 points total 68000.
        Get<TimeValue>(main, "timeValue").leftTime = 0;
        Get<MyLife>(main, "life").nokori_life = lives;
        UnityEngine.Object.FindObjectOfType<Score>().now_score_combo = points;
        main.Goal();
    }

    static Sprite Rank(GameMain main, int index) { return Get<Sprite[]>(main.goalDialog, "rankSprites")[index]; }
    static Sprite RankShown(GameMain main) { return Get<Image>(main.goalDialog, "rankIcon").sprite; }

    [Fact]
    public void StageIsPlayedToTheGoalSavedAndReadBackByTheStageDialog()
    {
        Loading();
        var main = Play(7);
        EngineLoop.Frame();
        main.OnTriggerEnterStartLine();
        Assert.Null(Get<Animator>(main, "reachStartLineMessage").playedState);
        Start(main);
        Assert.Equal("Show", Get<Animator>(main, "reachStartLineMessage").playedState);
        Assert.False(main.Beam1Obj.activeSelf);
        EngineLoop.Run(2f);
        var player = Get<PlayerControl>(main, "playerControl");
        // The dialog and the record report the longest combo, 12, not the current 5.
        player.longestCombo = 12;
        player.currentCombo = 5;
        var score = UnityEngine.Object.FindObjectOfType<Score>();
        score.now_score_combo = 1200;
        score.now_score_coin = 500;
        Get<CoinDisplay>(main, "coinDisplay").coin = 50;
        main.OnEnterGoalArea();
        // The second spent after OnEnterGoalArea is not counted: the record keeps 2 s and the
        // dialog shows 118 s left at 1000 points each.
        EngineLoop.Run(1f);
        main.Goal();

        // 118 s left, 3 lives: 118000 + 8000 + 1200 + 500.
        var dialog = main.goalDialog;
        Assert.True(dialog.GetComponent<Animator>().GetBool("In"));
        Assert.Equal(118000, Shown(dialog, "timePoint"));
        Assert.Equal(8000, Shown(dialog, "lifePoint"));
        Assert.Equal(12, Shown(dialog, "comboNumber"));
        Assert.Equal(127700, Shown(dialog, "totalScore"));
        Assert.Same(Rank(main, 0), RankShown(main));
        Assert.True(Get<GameObject>(dialog, "newRecordMark").activeSelf);
        var record = SaveManager.loadStageRecord(7);
        Assert.Equal((StagePlayRecord.Rank.S, 127700, 12, 3), (record.rank, record.totalScore, record.combo, record.life));
        Assert.Equal(2f, record.time, 2);
        // The wallet gains the run's 50 coins plus whatever loadGetCoinNum reports.
        Assert.Equal(50 + SaveManager.loadGetCoinNum(), SaveManager.loadCoinCount());
        // One goal event is sent, with values in the key order listed below; its hi score equals
        // this total because the run is the new best.
        var sent = Events.events.Single();
        Assert.Equal("kohanechan.goal", sent.Key);
        Assert.Equal(new object[] { 7, 3, 12, 127700, 50, 0, 0, 127700 },
            new[] { "stage number", "leftover life", "longest combo", "total score", "got coin", "lost life", "continue count", "hi score" }.Select(k => sent.Value[k]));

        // Within 4.5 s no scene has loaded yet; the treasure box scene then loads within
        // RunUntilLoaded's ten seconds of game time.
        EngineLoop.Run(4.5f);
        Assert.Equal("", Application.loadedLevelName);
        RunUntilLoaded("SceneTreasureBox");

        var stageDialog = Make<StageSelectDialog>(null, null, d =>
        {
            d.gameObject.AddComponent<Animator>();
            d.worldName.AddComponent<Image>();
            d.costumeKind.AddComponent<Image>();
            d.costumeName.AddComponent<Image>();
            Digits(d);
        });
        EngineLoop.Frame();
        stageDialog.Show(7);
        Assert.Equal(127700, Shown(stageDialog, "bestScore"));
        Assert.Same(Get<Sprite[]>(stageDialog, "rankSprites")[0], Get<Image>(stageDialog, "clearRankIcon").sprite);
    }

    // mapData7: S 65000 without deaths, A 50000, B 35000, C 20000, D 0; 3 lives to start.
    [Theory]
    [InlineData(60000, 3, 0)]
    [InlineData(60000, 2, 1)]
    [InlineData(28000, 3, 2)]
    [InlineData(20000, 3, 3)]
    [InlineData(0, 0, 4)]
    public void RankFollowsTheMapDataThresholdsAndAllowDeath(int points, int lives, int rankIndex)
    {
        // With 3 lives adding 8000, 68000 reaches S, 36000 B and 28000 C; the same 60000 with a
        // life lost stops at A, and 0 points with no lives is D.
        var main = Play(7);
        Start(main);
        Goal(main, points, lives);
        Assert.Same(Rank(main, rankIndex), RankShown(main));
        // currentRank counts down from S in the same order as rankSprites, so index 0 to 4 is S to
        // D.
        Assert.Equal(StagePlayRecord.Rank.S - rankIndex, GameMain.currentRank);
    }

    [Fact]
    public void RecordIsMergedFieldByFieldWithTheSavedOne()
    {
        // Saved S, 200000, combo 50, life 1, 30 s against this run's D, 8000, combo 5, 3 lives, 2
        // s: each field keeps its better value, giving S, 200000, 50, 3 and 2 s, with no new
        // record mark, and the event's hi score is the saved 200000.
        SaveManager.saveStageRecord(7, new StagePlayRecord { combo = 50, life = 1, rank = StagePlayRecord.Rank.S, time = 30f, totalScore = 200000 });
        SaveManager.addCoinCount(100);
        var main = Play(7);
        Start(main);
        EngineLoop.Run(2f);
        Get<PlayerControl>(main, "playerControl").currentCombo = 5;
        Get<CoinDisplay>(main, "coinDisplay").coin = 50;
        Goal(main, 0, 3);

        var record = SaveManager.loadStageRecord(7);
        Assert.Equal((StagePlayRecord.Rank.S, 200000, 50, 3), (record.rank, record.totalScore, record.combo, record.life));
        Assert.Equal(2f, record.time, 2);
        Assert.False(Get<GameObject>(main.goalDialog, "newRecordMark").activeSelf);
        Assert.Equal(150 + SaveManager.loadGetCoinNum(), SaveManager.loadCoinCount());
        Assert.Equal(200000, Events.events.Single().Value["hi score"]);
    }

    [Fact]
    public void DebugStageUsesDefaultThresholdsAndIsNeitherSavedNorRewarded()
    {
        // An empty map file gives the debug stage default thresholds, under which 68000 still
        // ranks D; nothing is saved for stage 0 and the run's 50 coins are not added.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "mapData31.json"), "{}");
        var main = Play(0);
        Start(main);
        Get<CoinDisplay>(main, "coinDisplay").coin = 50;
        Goal(main, 60000, 3);

        Assert.Same(Rank(main, 4), RankShown(main));
        Assert.Equal(0, SaveManager.loadStageRecord(0).totalScore);
        Assert.Equal(SaveManager.loadGetCoinNum(), SaveManager.loadCoinCount());
        Assert.Equal(68000, Events.events.Single().Value["hi score"]);
    }

    [Fact]
    public void GameOverPlaysOnceAndContinueIsTakenOnlyFromItAndForcesD()
    {
        var main = Play(7);
        Start(main);
        // A Continue before the game over is ignored, so the event below still counts 0 continues.
        main.Continue();
        main.GameOver();

        var music = main.GetComponent<AudioSource>();
        var player = Get<PlayerControl>(main, "playerControl");
        var time = Get<TimeValue>(main, "timeValue");
        Assert.Same(main.audioClipBgm, music.clip);
        Assert.True(music.isPlaying);
        Assert.True(main.gameover_board.gameObject.activeSelf);
        Assert.False(player.IsMovable);
        var sent = Events.events.Single();
        Assert.Equal("kohanechan.gameover", sent.Key);
        Assert.Equal(0, sent.Value["continue count"]);
        float stopped = time.march_time;
        // Within 1.1 s the music has stopped, and march_time stands still throughout.
        EngineLoop.Run(1.1f);
        Assert.False(music.isPlaying);
        Assert.Equal(stopped, time.march_time);

        // Two Continues count as one, closing the board, freeing the player and restarting the
        // clock; the goal after it is forced to D despite its 68000.
        main.Continue();
        main.Continue();
        Assert.False(main.gameover_board.gameObject.activeSelf);
        Assert.True(player.IsMovable);
        EngineLoop.Run(1f);
        Assert.True(time.march_time > stopped + 0.9f);
        Goal(main, 60000, 3);
        Assert.Same(Rank(main, 4), RankShown(main));
        Assert.Equal(1, Events.events.Last().Value["continue count"]);
    }

    [Fact]
    public void Stage30ObstaclePhasesFollowThePlayerAndTheLastRemovesTheFirstFourGroups()
    {
        var main = Play(30);
        Start(main);
        var player = Get<PlayerControl>(main, "playerControl").transform;
        // Rows 7 and 9 start level at -240 so equal z afterwards shows they moved at one speed;
        // row 0 at -245 sits between the -260 and -230 checks.
        main.Beam2[0].transform.localPosition = new Vector3(0, 0, -245f);
        main.Beam2[7].transform.localPosition = main.Beam2[9].transform.localPosition = new Vector3(0, 0, -240f);
        // Player z to beamState: -400 gives 0, -280 gives 1, -260 gives 5, -230 gives 2 and -150
        // gives 3.
        foreach (var (z, phase) in new[] { (-400f, 0), (-280f, 1), (-260f, 5), (-230f, 2), (-150f, 3) })
        {
            player.localPosition = new Vector3(0, 0, z);
            EngineLoop.Run(0.05f);
            Assert.Equal(phase, GameMain.beamState);
        }
        Assert.True(main.Beam1[0].transform.localPosition.z < 0);
        Assert.True(main.Beam1Obj);
        // The second half's rows start once Beam2[0] passes, and row 9 keeps its first-half speed.
        Assert.True(main.Beam2[9].transform.localPosition.z > -240f);
        Assert.Equal(main.Beam2[7].transform.localPosition.z, main.Beam2[9].transform.localPosition.z);

        player.localPosition = new Vector3(0, 0, -50f);
        EngineLoop.Run(0.05f);
        Assert.Equal(4, GameMain.beamState);
        // At -50, phase 4 destroys the first four group objects, which then compare false, keeps
        // Beam5 moving and switches the player's music to bgmClips[4].
        Assert.False(main.Beam1Obj || main.Beam2Obj || main.Beam3Obj || main.Beam4Obj);
        Assert.True(main.Beam5Obj && main.Beam5[0].transform.localPosition.z < 0);
        Assert.Same(Get<AudioClip[]>(player.GetComponent<PlayerControl>(), "bgmClips")[4], Get<AudioSource>(player.GetComponent<PlayerControl>(), "bgmSource").clip);
    }
}
