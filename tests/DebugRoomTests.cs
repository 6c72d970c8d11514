using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DebugRoomTests : Host, IDisposable
{
    // WWW's one HttpClient reads the default proxy at its first request, so one proxy is set for the
    // process and each test points it at its own server.
    static readonly WebProxy proxy = new WebProxy("http://127.0.0.1:1");
    static DebugRoomTests() { HttpClient.DefaultProxy = proxy; }

    StageServer server;

    void IDisposable.Dispose()
    {
        if (server != null) server.Stop();
        Dispose();
    }

    void Serve(string folder)
    {
        server = new StageServer(folder, 0);
        server.Start();
        proxy.Address = new Uri("http://127.0.0.1:" + server.Port);
    }

    static string Saved(string name) { return Path.Combine(Application.persistentDataPath, name); }

    // Runs frames on wall-clock time too, as the downloads run in the background.
    static void Until(Func<bool> done)
    {
        for (var clock = Stopwatch.StartNew(); !done() && clock.ElapsedMilliseconds < 10000; Thread.Sleep(1)) EngineLoop.Frame();
        Assert.True(done());
    }

    static Transform OverlayBase()
    {
        return NowLoadingSimple.Instance.transform.FindChild("Base");
    }

    // The debug room as its scene file makes it.
    static StageSelect Room()
    {
        Loading();
        Make<Text>("Text", new GameObject("CostumeSwitch").transform);
        new GameObject("Contens", typeof(RectTransform));
        Make<Text>("SelectedStageName");
        var prefab = EngineLoop.Prefab("StageButton", typeof(RectTransform), typeof(Text), typeof(StageSelectNodeButton));
        return Make<StageSelect>(null, null, s => s.prefabStageButton = prefab);
    }

    void PullAndReload()
    {
        var room = Room();
        EngineLoop.Frame();
        room.OnClickPullStage();
        Assert.Equal(Vector3.zero, OverlayBase().localPosition);
        Until(() => Application.loadedLevelName == "SceneDebugRoom");
        Assert.Equal(100000f, OverlayBase().localPosition.x);
    }

    [Fact]
    public void PulledStagesAreListedPickedAndPlayed()
    {
        Serve(Path.Combine(AppContext.BaseDirectory, "www"));
        PullAndReload();
        Assert.All(new[] { "maplist.json", "mapData31.json", "mapData32.json", "mapData33.json" }, f => Assert.True(File.Exists(Saved(f))));

        var room = Room();
        var list = GameObject.Find("Contens").transform;
        Until(() => list.childCount == 3);
        Assert.Equal(new[] { "dl:mapData31", "dl:mapData32", "dl:mapData33" }, list.Cast<Transform>().Select(t => t.GetComponent<Text>().text));
        EngineLoop.Frame();
        SaveManager.saveSelectedStageNumber(7);
        list.GetChild(1).GetComponent<StageSelectNodeButton>().OnClick();
        Assert.Equal("dl:mapData32", SaveManager.loadSelectedStage());
        Assert.Equal("dl:mapData32", GameObject.Find("SelectedStageName").GetComponent<Text>().text);
        Assert.Equal(0, SaveManager.loadSelectedStageNumber());

        room.OnClickStartButton();
        RunUntilLoaded("ScenePlayingGame");
        GameMain game = null;
        Make<SceneHopping>(null, null, h => (game = h.gameObject.AddComponent<GameMain>()).enabled = false);
        EngineLoop.Frame();
        var need = Get<Dictionary<StagePlayRecord.Rank, long>>(game, "rankNeedScore");
        var allow = Get<Dictionary<StagePlayRecord.Rank, bool>>(game, "rankAllowDeath");
        Assert.Equal(new long[] { 40000, 28000, 18000, 9000, 3000 }, new[] { need[StagePlayRecord.Rank.S], need[StagePlayRecord.Rank.A], need[StagePlayRecord.Rank.B], need[StagePlayRecord.Rank.C], need[StagePlayRecord.Rank.D] });
        Assert.False(allow[StagePlayRecord.Rank.S]);
        Assert.True(allow[StagePlayRecord.Rank.A]);
    }

    [Fact]
    public void NameOutsideTheDataFolderIsNotWritten()
    {
        string escape = Guid.NewGuid() + ".json";
        var folder = Directory.CreateDirectory(Saved("server")).FullName;
        File.WriteAllText(Path.Combine(folder, "maplist.json"), "{\"list\": [\"../" + escape + "\", \"mapData31.json\"]}");
        File.WriteAllText(Path.Combine(folder, escape), "{}");
        File.WriteAllText(Path.Combine(folder, "mapData31.json"), "{}");
        Serve(folder);
        PullAndReload();
        Assert.True(File.Exists(Saved("mapData31.json")));
        Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(Application.persistentDataPath), escape)));
    }

    [Fact]
    public void WithNoServerTheOverlayIsHiddenAndTheRoomReloaded()
    {
        Serve(Application.persistentDataPath);
        server.Stop();
        PullAndReload();
        Assert.False(File.Exists(Saved("maplist.json")));
    }

    [Fact]
    public void DeleteRemovesTheListAndStagesAndReloads()
    {
        File.WriteAllText(Saved("maplist.json"), "{\"list\": [\"mapData31.json\"]}");
        File.WriteAllText(Saved("mapData31.json"), "{}");
        File.WriteAllText(Saved("other.json"), "{}");
        var room = Room();
        EngineLoop.Frame();
        room.OnClickDeleteStage();
        RunUntilLoaded("SceneDebugRoom");
        Assert.False(room);
        Assert.Equal(new[] { "other.json" }, Directory.GetFiles(Application.persistentDataPath).Select(Path.GetFileName));
    }

    [Theory]
    [InlineData(TreasureButton.COSTUME.COSTUME_NUM_01, TreasureButton.COSTUME.COSTUME_NUM_02)]
    [InlineData(TreasureButton.COSTUME.COSTUME_NUM_25, TreasureButton.COSTUME.COSTUME_NUM_01)]
    public void CostumeSwitchMovesOn(TreasureButton.COSTUME from, TreasureButton.COSTUME to)
    {
        SaveManager.saveCurrentCostume(from);
        var room = Room();
        EngineLoop.Frame();
        room.OnCostumeSwitch();
        Assert.Equal(to, SaveManager.loadCurrentCostume());
        Assert.Equal("Costume: " + to, GameObject.Find("CostumeSwitch").GetComponentInChildren<Text>().text);
    }

    static InputField[][] Fields(SceneDebugGroomParameter g)
    {
        return new[] { g.jumpPowers, g.moveSpeedLimits, g.acceleratingPower, g.panelSpeedLimit, g.joypadSensitives, new[] { g.noDamageTime } };
    }

    static string[] Texts(SceneDebugGroomParameter g)
    {
        return Fields(g).Select(f => string.Join(",", f.Select(i => i.text))).ToArray();
    }

    [Fact]
    public void TuningIsSavedAndLoadsBack()
    {
        var tuning = Make<SceneDebugGroomParameter>();
        EngineLoop.Frame();
        Assert.Equal(new[] { "8", "5", "10", "3", "1", "2" }, Texts(tuning).Select(t => t.Split(',')[0]));
        int n = 0;
        foreach (var f in Fields(tuning).SelectMany(f => f)) f.text = (n++ + 0.5f).ToString();
        var entered = Texts(tuning);
        tuning.OnClickEnter();
        RunUntilLoaded("SceneDebugRoom");
        Assert.Equal(4.5f, SaveManager.loadDebugGroomParameterJumpPower(4));
        Assert.Equal(30.5f, SaveManager.loadDebugGroomParameterNoDamage());

        tuning = Make<SceneDebugGroomParameter>();
        EngineLoop.Frame();
        Assert.Equal(entered.Take(4), Texts(tuning).Take(4));
        Assert.Equal(new[] { "24.5", "25.5" }, tuning.joypadSensitives.Take(2).Select(f => f.text));
        Assert.Equal("30.5", tuning.noDamageTime.text);
    }

    [Fact]
    public void DefaultDeletesTheTuningAndShowsTheDefaults()
    {
        Application.LoadLevel("SceneDebugRoomGroomParameter");
        RunUntilLoaded("SceneDebugRoomGroomParameter");
        SaveManager.saveDebugGroomParameterJumpPower(0, 1f);
        SaveManager.saveDebugGroomParameterNoDamage(5f);
        var tuning = Make<SceneDebugGroomParameter>();
        EngineLoop.Frame();
        Assert.Equal("1", tuning.jumpPowers[0].text);
        tuning.OnClickDefault();
        EngineLoop.Run(0.05f);
        Assert.False(tuning);
        Assert.Equal("SceneDebugRoomGroomParameter", Application.loadedLevelName);
        tuning = Make<SceneDebugGroomParameter>();
        EngineLoop.Frame();
        Assert.Equal("8", tuning.jumpPowers[0].text);
        Assert.Equal("2", tuning.noDamageTime.text);
        Assert.Equal(SaveManager.DEFAULT_NO_DAMAGE, SaveManager.loadDebugGroomParameterNoDamage());
    }

    [Fact]
    public void TextThatIsNotANumberStopsTheSaveThere()
    {
        var tuning = Make<SceneDebugGroomParameter>();
        EngineLoop.Frame();
        tuning.jumpPowers[0].text = "9";
        tuning.moveSpeedLimits[0].text = "fast";
        tuning.moveSpeedLimits[1].text = "7";
        Assert.Throws<FormatException>(() => tuning.OnClickEnter());
        EngineLoop.Run(0.1f);
        Assert.Equal(9f, SaveManager.loadDebugGroomParameterJumpPower(0));
        Assert.Equal(5f, SaveManager.loadDebugGroomParameterMoveSpeedLimit(1));
        Assert.Equal("", Application.loadedLevelName);
    }

    [Fact]
    public void ItemCostumeAndCoinButtons()
    {
        var tuning = Make<SceneDebugGroomParameter>();
        SaveManager.saveGetCostume(3);
        tuning.OnClickItemNum90Reset();
        Assert.Equal(new[] { 90, 90, 90, 90 }, new[] { SaveManager.loadUpTDrink(), SaveManager.loadHopupTimer(), SaveManager.loadStand(), SaveManager.loadCoinWorld() });
        tuning.OnClickItemNumReset();
        Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { SaveManager.loadUpTDrink(), SaveManager.loadHopupTimer(), SaveManager.loadStand(), SaveManager.loadCoinWorld() });
        tuning.OnClickCostumeReset();
        Assert.False(SaveManager.loadGetCostume(3));
        tuning.OnClickCoinGetReset();
        tuning.OnClickCoinGetReset();
        Assert.Equal(1000000, SaveManager.loadCoinCount());
    }

    [Theory]
    [InlineData("OnClickTobioShopGrassButton", 0)]
    [InlineData("OnClickTobioShopDesertButton", 1)]
    [InlineData("OnClickTobioShopVolcanoButton", 2)]
    public void ShopButtonsSetTheContinentAndLoadTheShop(string button, int continent)
    {
        Loading();
        SceneWorld.StageKind = -1;
        Make<SceneDebugGroomParameter>().SendMessage(button);
        Assert.Equal(continent, SceneWorld.StageKind);
        Assert.Equal(Vector3.zero, OverlayBase().localPosition);
        RunUntilLoaded("SceneShop");
        Assert.Equal(100000f, OverlayBase().localPosition.x);
    }
}
