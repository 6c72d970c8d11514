// The host's part for the play scene "ScenePlayingGame": it makes the scene's objects as the scene file
// would, runs the engine stand-in's player loop and gives the events that the UI and the physics give.
// Usage: dotnet run --project example -- [stage number, default 1] [save folder]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the play scene's objects in code, fills their serialized fields by name through
/// reflection, then drives a scripted run to the goal and prints what the goal dialog shows and
/// what was saved.
/// </summary>
static class Program
{
    /// <summary>
    /// Ten sprites named "0" to "9", so index i holds digit i; Shown turns the sprite names back
    /// into digits, so each sprite's name must be its digit. Every PictureNumber and the combo
    /// number share this array.
    /// </summary>
    static readonly Sprite[] numberImages = Enumerable.Range(0, 10).Select(i => Asset<Sprite>(i.ToString())).ToArray();

    static int Main(string[] args)
    {
        // int.Parse throws on a first argument that is not a whole number; with no arguments stage
        // 1 is played. Stage 7 saves "mapData7" as the selected stage, and the record is later
        // read back under 7.
        int stage = args.Length > 0 ? int.Parse(args[0]) : 1;
        Application.persistentDataPath = args.Length > 1 ? args[1]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-example");
        // CreateDirectory does nothing when the folder already exists, so a second run with the
        // same folder goes on without error.
        Directory.CreateDirectory(Application.persistentDataPath);

        // As the world map's stage dialog does before it loads the play scene.
        SaveManager.saveSelectedStage("mapData" + stage);
        SaveManager.saveSelectedStageNumber(stage);
        string nextScene = null;
        // Each scene load overwrites nextScene; the wait loop near the end stops at the first load
        // it sees.
        SceneManager.sceneLoaded += (scene, mode) => nextScene = scene.name;

        var player = Add<PlayerControl>(Obj("Player"));
        var goalDialog = MakeGoalDialog();
        // Add puts the AudioSource on first, so it is already on the object when GameMain is
        // added; MakeScene later hands this same AudioSource to the player as its music source.
        var main = Add<GameMain>(Obj("GameMain"), typeof(AudioSource));
        Add<SceneHopping>(main.gameObject);
        Add<LottelyTreasure>(main.gameObject);
        MakeScene(main, player, goalDialog);

        // One frame before the start button, so that PlayerControl's Start records the starting
        // lives and GoalDialog's Start finds its Animator before the run begins.
        EngineLoop.Frame();
        main.GamePreStart();                       // the start button
        EngineLoop.Run(1f);
        main.OnTriggerEnterStartLine();            // the physics: the player crosses the start line
        // The press and the move fall on separate frames: GetMouseButtonDown sees the press at
        // (200, 200) as the pad's centre, and the next frame's pointer at (200, 300) is a drag of
        // 100 upward, which HoppingJoypad.Move turns into the direction +z.
        Input.SetMouse(true, new Vector3(200, 200, 0));
        EngineLoop.Frame();
        Input.SetMouse(true, new Vector3(200, 300, 0));
        // At HoppingJoypad's default 5 units a second, 30 seconds of movement covers 150 units,
        // more than the 105 from the player's z of -5 to the goal line at z 100; past the goal
        // PositionBar clamps its progress at 1.
        EngineLoop.Run(30f);                       // some seconds of play, the pad held forward
        Input.SetMouse(false, new Vector3(200, 300, 0));
        player.longestCombo = player.currentCombo = 12;   // what the hopping would have counted
        // MakeScene keeps no reference to Score or CoinDisplay, so each is found by type; there is
        // one of each in the scene.
        UnityEngine.Object.FindObjectOfType<Score>().now_score_combo = 2400;
        UnityEngine.Object.FindObjectOfType<Score>().now_score_coin = 500;
        UnityEngine.Object.FindObjectOfType<CoinDisplay>().coin = 5;
        main.OnEnterGoalArea();                    // the physics: the goal area, then the goal
        main.Goal();
        EngineLoop.Frame();

        Console.WriteLine("Stage " + stage + " goal");
        Console.WriteLine("  time   " + Shown(goalDialog, "timeNumber") + " s  points " + Shown(goalDialog, "timePoint"));
        Console.WriteLine("  lives  " + Shown(goalDialog, "lifeNumber") + "    points " + Shown(goalDialog, "lifePoint"));
        Console.WriteLine("  combo  " + Shown(goalDialog, "comboNumber") + "   points " + Shown(goalDialog, "comboPoint"));
        Console.WriteLine("  total  " + Shown(goalDialog, "totalScore"));
        Console.WriteLine("  rank   " + Get<Image>(goalDialog, "rankIcon").sprite.name);
        Console.WriteLine("  new record: " + (Get<GameObject>(goalDialog, "newRecordMark").activeSelf ? "yes" : "no"));
        var record = SaveManager.loadStageRecord(stage);
        Console.WriteLine("Saved record: rank " + StagePlayRecord.Rank2String(record.rank) + ", score " + record.totalScore
            + ", time " + record.time.ToString("0.00") + " s, combo " + record.combo + ", lives " + record.life);
        Console.WriteLine("Coins: " + SaveManager.loadCoinCount());

        // Waits at most 60 * 20 = 1200 frames for a scene load; exit code 1 means none came.
        for (int frame = 0; frame < 60 * 20 && nextScene == null; frame++) EngineLoop.Frame();
        Console.WriteLine("Next scene: " + nextScene);
        return nextScene == null ? 1 : 0;
    }

    static void MakeScene(GameMain main, PlayerControl player, GoalDialog goalDialog)
    {
        var life = Add<MyLife>(Obj("Life"));
        var time = Add<TimeValue>(Obj("Time"));
        // PictureNumber is put on the object before CoinDisplay, which looks it up with
        // GetComponent in its Start.
        var coins = Add<CoinDisplay>(PictureNumber(Obj("Coin")).gameObject);
        Set(player, "myLife", life);
        Set(player, "bgmSource", main.GetComponent<AudioSource>());
        Set(player, "bgmClips", Enumerable.Range(0, 5).Select(i => Asset<AudioClip>("Bgm" + i)).ToArray());
        // The player starts at z -5; the start line stays at z 0, where Obj leaves a new object,
        // and the goal line is put at z 100.
        player.transform.localPosition = new Vector3(0, 0, -5);

        var joypad = Add<HoppingJoypad>(Obj("Joypad"));
        Set(joypad, "padBase", Obj("Base", joypad.transform).GetComponent<RectTransform>());
        Set(joypad, "playerControl", player);

        var bar = Add<PositionBar>(Obj("PositionBar"));
        Set(bar, "player", player.transform);
        Set(bar, "startLine", Obj("StartLine").transform);
        var goalLine = Obj("GoalLine").transform;
        goalLine.localPosition = new Vector3(0, 0, 100);
        Set(bar, "goalLine", goalLine);
        foreach (var part in new[] { "marker", "barBegin", "barEnd" })
            Set(bar, part, Obj(part, bar.transform).GetComponent<RectTransform>());

        var panels = Add<StagePanelRoot>(Obj("StagePanelRoot"));
        for (int i = 0; i < 3; i++) Add<Animator>(Obj("Panel" + i, panels.transform));
        Add<MaxComboCount>(Obj("MaxComboCount"));
        Add<Score>(Obj("Score"));

        var loading = Obj("NowLoading");
        Obj("Base", loading.transform);
        Add<NowLoadingSimple>(loading);

        Set(main, "goalDialog", goalDialog);
        Set(main, "gameover_board", Add<GameOverDialog>(Obj("GameOverDialog")));
        Set(main, "joystick", joypad);
        Set(main, "playerControl", player);
        Set(main, "positionBar", bar);
        Set(main, "timeValue", time);
        Set(main, "life", life);
        Set(main, "coinDisplay", coins);
        Set(main, "reachStartLineMessage", Add<Animator>(Obj("StartLineMessage")));
        Set(main, "StagePanelRoot", panels);
        Set(main, "audioClipBgm", Asset<AudioClip>("GameOver"));
        // The obstacle groups are in every play scene; GameMain shows them on stage 30 only.
        int[] sizes = { 14, 20, 7, 68, 60 };
        for (int g = 1; g <= 5; g++)
        {
            var group = Obj("Beam" + g);
            Set(main, "Beam" + g + "Obj", group);
            // ToArray runs the lambda at once, so each child name uses this pass's g; for g = 4 it
            // makes Beam4_0 to Beam4_67 under Beam4.
            Set(main, "Beam" + g, Enumerable.Range(0, sizes[g - 1]).Select(i => Obj("Beam" + g + "_" + i, group.transform)).ToArray());
        }
    }

    static GoalDialog MakeGoalDialog()
    {
        var dialog = Add<GoalDialog>(Obj("GoalDialog"), typeof(Animator));
        foreach (var field in new[] { "timeNumber", "timePoint", "lifeNumber", "lifePoint", "comboPoint", "totalScore" })
            Set(dialog, field, PictureNumber(Obj(field, dialog.transform)));
        var combo = Add<PictureNumberMaxCombo>(Obj("comboNumber", dialog.transform));
        Set(combo, "numberImages", numberImages);
        Set(combo, "digit", 3);
        Set(combo, "ComboDigits", Enumerable.Range(0, 3).Select(i => Obj("Digit" + i, combo.transform, typeof(Image))).ToArray());
        Set(combo, "coinIcon", Obj("Icon", combo.transform));
        Set(dialog, "comboNumber", combo);
        Set(dialog, "rankIcon", Obj("Rank", dialog.transform, typeof(Image)).GetComponent<Image>());
        // The order S, A, B, C, D matches the indexes GoalDialog.SetRank uses, and the sprite
        // names are what Main prints as the rank.
        Set(dialog, "rankSprites", new[] { "S", "A", "B", "C", "D" }.Select(Asset<Sprite>).ToArray());
        Set(dialog, "newRecordMark", Obj("NewRecord", dialog.transform));
        return dialog;
    }

    static PictureNumber PictureNumber(GameObject go)
    {
        Obj("Number", go.transform);
        var number = Add<PictureNumber>(go);
        Set(number, "prefabDigit", EngineLoop.Prefab("Digit", typeof(RectTransform), typeof(Image)));
        Set(number, "numberImages", numberImages);
        Set(number, "digit", 6);
        return number;
    }

    // The number a PictureNumber or PictureNumberMaxCombo shows, read off its digit images.
    static string Shown(GoalDialog dialog, string field)
    {
        // Only child Images holding a sprite count, and each sprite's name is its digit. Six
        // digits "001234" trim to "1234", while all zeros trim to "" and give "0"; the combo's
        // digits are read reversed, so "210" gives "012" and then "12".
        var digits = Get<MonoBehaviour>(dialog, field).GetComponentsInChildren<Image>().Where(i => i.sprite != null).Select(i => i.sprite.name);
        var text = string.Concat(field == "comboNumber" ? digits.Reverse() : digits).TrimStart('0');
        return text == "" ? "0" : text;
    }

    static GameObject Obj(string name, Transform parent = null, params Type[] components)
    {
        // Every object gets a RectTransform ahead of the named components; SetParent with false
        // keeps the local position, so a child starts at its parent's origin.
        var go = new GameObject(name, components.Prepend(typeof(RectTransform)).ToArray());
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(GameObject go, params Type[] with) where T : Component
    {
        foreach (var type in with) go.AddComponent(type);
        return go.AddComponent<T>();
    }

    static T Asset<T>(string name) where T : UnityEngine.Object
    {
        var asset = (T)Activator.CreateInstance(typeof(T), true);
        asset.name = name;
        return asset;
    }

    static FieldInfo Field(object target, string name)
    {
        // Finds a public or private instance field declared on the object's type. GetField returns
        // null for a wrong name or for a private field of a base class, and Set and Get then throw
        // NullReferenceException.
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }
    static void Set(object target, string name, object value) { Field(target, name).SetValue(target, value); }
    static T Get<T>(object target, string name) { return (T)Field(target, name).GetValue(target); }
}
