/*
 * Drives a debug stage-selection screen. It cycles and saves the costume, downloads stage data
 * into persistentDataPath, lists downloaded stages as buttons, deletes them, and switches scenes.
 * PullStage fetches maplist.json from the base URL and writes it locally, then runs PullStages.
 * PullStages reads that local copy back, downloads each named file from its "list" array, and
 * writes it under persistentDataPath. Any download or read error hides the loading overlay and
 * reloads SceneDebugRoom. On Start, LoadDownloadedStages reads the same local list to build one
 * button per entry. GetStageFilePath decides whether each listed name may be written at all.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine.UI;

public class StageSelect : MonoBehaviour {
	
	private const string TEST_STAGE_DATA_BASE_URL = "http://stage-data.example/stages/";

    public GameObject prefabStageButton;
    
    private Text costumeSwitchText;
    /// <summary>
    /// The inspector default is replaced by the saved costume in Start.
    /// </summary>
    public TreasureButton.COSTUME costume = TreasureButton.COSTUME.COSTUME_NUM_01;
   
	// Use this for initialization
	void Start () {
        
        costume = SaveManager.loadCurrentCostume();
        costumeSwitchText = GameObject.Find("CostumeSwitch").GetComponentInChildren<Text>();
        // ToString on the enum gives the member name, for example "Costume: COSTUME_NUM_03".
        costumeSwitchText.text = "Costume: "+costume.ToString();
        
		StartCoroutine ("LoadDownloadedStages");
	}
    
    public void OnCostumeSwitch ()
    {
        
        // Each case moves on to the next costume and COSTUME_NUM_25 wraps back to COSTUME_NUM_01;
        // the new costume is then saved and shown.
        switch(costume){
	        case TreasureButton.COSTUME.COSTUME_NUM_01:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_02;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_02:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_03;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_03:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_04;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_04:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_05;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_05:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_06;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_06:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_07;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_07:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_08;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_08:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_09;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_09:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_10;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_10:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_11;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_11:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_12;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_12:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_13;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_13:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_14;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_14:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_15;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_15:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_16;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_16:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_17;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_17:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_18;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_18:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_19;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_19:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_20;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_20:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_21;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_21:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_22;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_22:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_23;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_23:
	        	costume = TreasureButton.COSTUME.COSTUME_NUM_24;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_24:
	         	costume = TreasureButton.COSTUME.COSTUME_NUM_25;break;
	        case TreasureButton.COSTUME.COSTUME_NUM_25:
	            costume = TreasureButton.COSTUME.COSTUME_NUM_01;break;
	        // Any value not listed keeps the current costume, but that value is still saved and
	        // shown below.
	        default:break;
        }
        
        SaveManager.saveCurrentCostume(costume);
        costumeSwitchText.text = "Costume: "+costume.ToString();
    } 
    
	public void OnClickPullStage(){
		// The overlay stays up until PullStage or PullStages hides it just before reloading
		// SceneDebugRoom.
		NowLoadingSimple.Show();
		
		StartCoroutine ("PullStage");
	}
	
	public void OnClickDeleteStage() {
		StartCoroutine (DeleteStage());
	}
	
	IEnumerator PullStage()
	{
		WWW www = new WWW(TEST_STAGE_DATA_BASE_URL+"maplist.json");
		// Yielding the WWW waits until the request finishes, so the progress loop below normally
		// passes at once.
		yield return www;

		while(www.progress < 0.9f)
		{
			yield return null;
		}
		
		// A failed download hides the loading screen and reloads the room, as PullStages does.
		if (!string.IsNullOrEmpty (www.error)) 
		{
			NowLoadingSimple.Hide();
			Application.LoadLevel("SceneDebugRoom");
			yield break;
		}
		
		// The fetched list overwrites any earlier local copy. PullStages and LoadDownloadedStages
		// both read this file.
		File.WriteAllBytes(Application.persistentDataPath+"/maplist.json", www.bytes);
		
		// Yielding the nested coroutine makes PullStage finish only after every stage file is
		// handled.
		yield return StartCoroutine("PullStages");
	}
	
	IEnumerator PullStages()
	{
		WWW filereader = new WWW("file://"+Application.persistentDataPath+"/maplist.json");

		while (filereader.progress < 0.9f) {
			yield return new WaitForSeconds(0.01f);
		}

		if (!string.IsNullOrEmpty (filereader.error)) {
			NowLoadingSimple.Hide();
			Application.LoadLevel("SceneDebugRoom");
			yield break;
		}

		// The list must be a JSON object with a "list" key. Entries that are not strings become
		// null through the as-cast and are skipped below.
		var maplist_dictionary = Json.Deserialize(filereader.text) as Dictionary<string, object>;
		var maplist = maplist_dictionary["list"] as IList;
		
		foreach (var v in maplist)
		{
			string stageFilePath = GetStageFilePath(v as string);
			if (stageFilePath == null)
			{
				continue;
			}

			// The name is appended unchanged to the base URL. Only names that passed
			// GetStageFilePath are fetched.
			WWW www = new WWW(TEST_STAGE_DATA_BASE_URL + v);
			yield return www;

			while(www.progress < 0.9f)
			{
				yield return new WaitForSeconds(0.01f);
			}
			
			// One failed download aborts the remaining downloads. Files already written stay on
			// disk.
			if (!string.IsNullOrEmpty (www.error)) 
			{
				NowLoadingSimple.Hide();
				Application.LoadLevel("SceneDebugRoom");
				yield break;
			}
			
			File.WriteAllBytes(stageFilePath, www.bytes);
		}
		
		NowLoadingSimple.Hide();
		// Reloading the scene runs Start again, so the button list is rebuilt from the new
		// maplist.json.
		Application.LoadLevel("SceneDebugRoom");
		yield return null;
	}

	/// <summary>
	/// Returns the full path under persistentDataPath, or null when the name is empty or resolves
	/// outside it. With base "/data/app/", "mapData1.json" gives "/data/app/mapData1.json", while
	/// "../x.json" resolves to "/data/x.json" and yields null. The trailing separator stops a
	/// sibling such as "/data/apple" from passing the prefix check. The ordinal comparison makes
	/// the check case-sensitive.
	/// </summary>
	private static string GetStageFilePath(string fileName)
	{
		if (string.IsNullOrEmpty(fileName))
		{
			return null;
		}
		string baseDir = Path.GetFullPath(Application.persistentDataPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName));
		return fullPath.StartsWith(baseDir, System.StringComparison.Ordinal) ? fullPath : null;
	}
	
	IEnumerator LoadDownloadedStages() {
		// The buttons are parented to the object named "Contens", which must exist in the scene.
		GameObject stageListViewContentsBox = GameObject.Find("Contens");

		WWW filereader = new WWW("file://"+Application.persistentDataPath+"/maplist.json");

		while (filereader.progress < 0.9f) {
			yield return new WaitForSeconds(0.01f);
		}

		if (!string.IsNullOrEmpty (filereader.error)) 
		{
			// Without a local list, for example before any pull or after DeleteStage, no buttons
			// are built.
			yield break;
		}
		
		var maplist_dictionary = Json.Deserialize(filereader.text) as Dictionary<string, object>;
		var maplist = maplist_dictionary["list"] as IList;

		// The foreach casts each entry to string, so every entry in the list must be a string
		// here.
		foreach (string v in maplist)
		{
			GameObject button = Instantiate (prefabStageButton, new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
			button.transform.SetParent (stageListViewContentsBox.GetComponent<RectTransform> ());
			button.transform.localScale = new Vector3 (1, 1, 1);

			Text t = button.GetComponentInChildren<Text>();
			// The label is "dl:" plus the name without ".json", so "mapData3.json" becomes
			// "dl:mapData3". StageSelectNodeButton saves this label text as the selected stage.
			t.text = "dl:"+v.Replace(".json",string.Empty);
		}
	}

    public void OnClickDebugGroomParameter(){
        Application.LoadLevel("SceneDebugRoomGroomParameter");
    }
    public void OnClickStartButton()
    {
        StartCoroutine("LoadPlayScene");
    }
    
    public void OnClickReturnWorldButton()
    {
        Application.LoadLevel("SceneWorld");
    }
    
    /// <summary>
    /// Unlike the pull flow, this load shows no loading overlay.
    /// </summary>
    IEnumerator LoadPlayScene()
    {
        // 非同期でロード
        AsyncOperation async = Application.LoadLevelAsync("ScenePlayingGame");
        // シーン遷移を許可しない設定
        async.allowSceneActivation = false;

        // 2秒経ってからシーンに切り替えます
        while (async.progress < 0.9f)
        {
            yield return new WaitForSeconds(0);
        }
        yield return new WaitForSeconds(2);
        async.allowSceneActivation = true;
        // シーン遷移の許可
        yield return async;
    }

	/// <summary>
	/// Removes maplist.json and every file in persistentDataPath whose name starts with "mapData".
	/// Downloaded files with other names remain. Reloading the scene then leaves the stage list
	/// empty.
	/// </summary>
	IEnumerator DeleteStage(){
		string maplistPath = Application.persistentDataPath+"/maplist.json";
		
		// File.Delete does not throw when the file is absent, so this also works when nothing was
		// ever pulled.
		File.Delete(maplistPath);
		
		string[] files = Directory.GetFiles(Application.persistentDataPath, "mapData*");
		
		foreach(string f in files)
		{
			File.Delete(f);
		}
		
		Application.LoadLevel("SceneDebugRoom");
		yield return null;
	}
}
