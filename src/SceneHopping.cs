using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Sits beside GameMain. At Start it hands GameMain the selected stage's rank rules from its map
/// data; at the goal it draws the treasure and moves on to the treasure box.
/// </summary>
public class SceneHopping : MonoBehaviour
{
    // ゴールダイアログを読ませるための待ち時間（秒）
    [SerializeField]
    private float goalDialogTime = 5.0f;

    void Start()
    {
        GameMain gameMain = GetComponent<GameMain>();

        var jsonData = MiniJSON.Json.Deserialize(LoadMapData(SaveManager.loadSelectedStage())) as Dictionary<string, object>;

        // Without a "rank" object the thresholds are what the rank dialog shows then: S to C
        // 99999 and D 0. Without "allowDeath" every rank allows deaths.
        var rankNeedScore = new Dictionary<StagePlayRecord.Rank, long>();
        rankNeedScore[StagePlayRecord.Rank.S] = 99999;
        rankNeedScore[StagePlayRecord.Rank.A] = 99999;
        rankNeedScore[StagePlayRecord.Rank.B] = 99999;
        rankNeedScore[StagePlayRecord.Rank.C] = 99999;
        rankNeedScore[StagePlayRecord.Rank.D] = 0;
        if (jsonData.ContainsKey("rank"))
        {
            var root = jsonData["rank"] as Dictionary<string, object>;
            // MiniJSON gives whole numbers as long.
            rankNeedScore[StagePlayRecord.Rank.S] = (long)root["S"];
            rankNeedScore[StagePlayRecord.Rank.A] = (long)root["A"];
            rankNeedScore[StagePlayRecord.Rank.B] = (long)root["B"];
            rankNeedScore[StagePlayRecord.Rank.C] = (long)root["C"];
            rankNeedScore[StagePlayRecord.Rank.D] = (long)root["D"];
        }

        var rankAllowDeath = new Dictionary<StagePlayRecord.Rank, bool>();
        rankAllowDeath[StagePlayRecord.Rank.S] = true;
        rankAllowDeath[StagePlayRecord.Rank.A] = true;
        rankAllowDeath[StagePlayRecord.Rank.B] = true;
        rankAllowDeath[StagePlayRecord.Rank.C] = true;
        rankAllowDeath[StagePlayRecord.Rank.D] = true;
        if (jsonData.ContainsKey("allowDeath"))
        {
            var root = jsonData["allowDeath"] as Dictionary<string, object>;
            rankAllowDeath[StagePlayRecord.Rank.S] = (bool)root["S"];
            rankAllowDeath[StagePlayRecord.Rank.A] = (bool)root["A"];
            rankAllowDeath[StagePlayRecord.Rank.B] = (bool)root["B"];
            rankAllowDeath[StagePlayRecord.Rank.C] = (bool)root["C"];
            rankAllowDeath[StagePlayRecord.Rank.D] = (bool)root["D"];
        }

        gameMain.SetRankNeedScores(rankNeedScore);
        gameMain.SetRankAllowDeath(rankAllowDeath);
    }

    /// <summary>
    /// "mapData7" is read from Resources; "dl:mapData31" is the file the debug room downloaded,
    /// mapData31.json in persistentDataPath.
    /// </summary>
    string LoadMapData(string stageName)
    {
        if (stageName.StartsWith("dl:"))
        {
            return File.ReadAllText(Application.persistentDataPath + "/" + stageName.Substring(3) + ".json");
        }
        TextAsset jsonFile = Resources.Load(stageName) as TextAsset;
        return jsonFile.text;
    }

    //ゴールしたら宝箱の抽選をして宝箱の部屋へ
    public void OnGoal()
    {
        // Needs a LottelyTreasure on this object, as on the world map.
        LottelyTreasure lottelyTreasure = GetComponent<LottelyTreasure>();
        lottelyTreasure.LottlyManager();

        StartCoroutine(LoadSceneTreasureBox());
    }

    IEnumerator LoadSceneTreasureBox()
    {
        // The goal dialog stays readable before the loading screen covers it.
        yield return new WaitForSeconds(goalDialogTime);

        NowLoadingSimple.Show();

        AsyncOperation asyncState = Application.LoadLevelAsync("SceneTreasureBox");

        asyncState.allowSceneActivation = false;

        // Progress stops at 0.9 until activation is allowed.
        while (asyncState.progress < 0.9f)
        {
            yield return null;
        }

        yield return new WaitForSeconds(2.0f);
        asyncState.allowSceneActivation = true;

        NowLoadingSimple.Hide();
        yield return asyncState;
    }
}
