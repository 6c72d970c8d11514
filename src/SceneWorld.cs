/*
 * Drives the world map screen: it shows one of three continents, reveals clouds and shop doors
 * from saved stage records, and routes buttons to other scenes. Start restores the saved continent
 * and scroll through the same handlers the continent buttons use. All three handlers share one
 * order: set StageKind, save it, toggle the continent objects, refresh the shop door, then refresh
 * the network-dependent button. Several exits save the scroll first, and most load asynchronously
 * behind a loading overlay with a short forced delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

//シーンワールドのスクリプト
//ボタンを制御するスクリプトはボタンが親のオブジェクトにアタッチしてあった。
//だが、相関関係が強いので一つにまとめた。


public class SceneWorld : MonoBehaviour {
	//切り替えたいステージを列挙する
	public enum STAGE_KIND
	{
		GRASS_STAGE,
		DESERT_STAGE,
		VOLCANO_STAGE,
		/// <summary>
		/// Follows the three stages, so its value, 3, equals their count.
		/// </summary>
		MAX_STAGE,
	}
	//ステージのタイプを入れておく　
	public static int StageKind = (int)STAGE_KIND.GRASS_STAGE;

	//ステージ一覧
	//ステージ全体はそれぞれCanvasタグのオブジェクトとしてヒエラルキーに格納されている。
	//どれか一つの大陸だけ描画状態になり、他はインアクティブになる。

    //草原大陸
	public GameObject grass;
	
    //砂漠大陸
	public GameObject desert;
	
    //火山大陸
	public GameObject volcano;

    //ステージの名前の表記パターン
	public GameObject worldName;

    //雲　比較的遠くにあるやつ
	public GameObject worldFarCloud;
	public GameObject worldFarCloud01;

    //草原大陸に張り付いて見える雲
	public GameObject grassCloud;
    //砂漠大陸に張り付いて見える雲
	public GameObject desertCloud;

    //扉（ショップ
    //草原大陸に張り付いて見える扉
	public GameObject grassTobioShop;
    //砂漠大陸に張り付いて見える扉
	public GameObject desertTobioShop;
    //火山大陸に張り付いて見える扉
	public GameObject volcanoTobioShop;

    //鍵がかかった扉の表示
    //草原
	public GameObject grassTobioShopLocker;
    //砂漠
	public GameObject desertTobioShopLocker;
    //火山
	public GameObject volcanoTobioShopLocker;

	StagePlayRecord grassStagePlayRecord;
	StagePlayRecord desertStagePlayRecord;

	void Awake ()
	{
	}
	
	// Use this for initialization
	void Start () {
		// An instance must already be in the scene, because initializeEventHandlers is called on
		// the result right away.
		vungleCommon = FindObjectOfType<VungleCommon>();
		Vungle.init("VUNGLE_ANDROID_APP_ID", "VUNGLE_IOS_APP_ID", "VUNGLE_WINDOWS_APP_ID");

		vungleCommon.initializeEventHandlers();

		ShowButtonsByNetworkState();
	

		//草原の次のステージへ進める雲の表示切替
		NextStageCloudGrass ();
		NextStageClouddesert ();

		// At this point StageKind still holds its earlier static value; the switch below calls
		// TobioShopOpen again after the saved kind is applied.
		TobioShopOpen ();

		scrollPosition = SaveManager.loadScrollPosition ();

		StageKind = SaveManager.loadStageKindSceneWorld();
		// Each case switches to the saved continent and then restores its scroll. A stored value
		// outside 0 to 2 leaves the map as authored.
		switch(StageKind)
		{
		case 0:
			OnClickChangeGrassButton();
			GrassScrollPos(scrollPosition);
			break;
			
		case 1:
			OnClickChangeSandButton();
			DesertScrollPos(scrollPosition);
			break;
			
		case 2:
			OnClickChangeVolcanoButton();
			VolcanoScrollPos(scrollPosition);
			break;
			
		default:
			break;
		}


	}

	/// <summary>
	/// Hides the grass cloud once record 10 has a non-empty rank string, and shows it otherwise;
	/// the desert version below does the same with record 20.
	/// </summary>
	public void NextStageCloudGrass(){
		StagePlayRecord grassStagePlayRecord = SaveManager.loadStageRecord (10);
		string rank = StagePlayRecord.Rank2String(grassStagePlayRecord.rank);
		if (rank != string.Empty) {
			grassCloud.SetActive (false);
		} else {
			grassCloud.SetActive(true);
		}
	}
	public void NextStageClouddesert(){
		StagePlayRecord desertStagePlayRecord = SaveManager.loadStageRecord (20);
		string rank = StagePlayRecord.Rank2String (desertStagePlayRecord.rank);
		
		if (rank != string.Empty) {
			desertCloud.SetActive (false);
		} else {
			desertCloud.SetActive (true);
		}
	}

	//鍵がかかっている表示
	public void TobioShopOpen(){
		// Each continent has its own record (5, 15 or 25). A non-empty rank shows the open door
		// and hides the lock, and an empty one does the reverse, so only one of the pair is
		// active. Other StageKind values change nothing.
		if(StageKind == 0)
		{
			StagePlayRecord EtudesRecord = SaveManager.loadStageRecord (5);
			string rank = StagePlayRecord.Rank2String (EtudesRecord.rank);
			if (rank != string.Empty) {
				
				grassTobioShop.SetActive (true);
				grassTobioShopLocker.SetActive (false);
			} else {
				
				grassTobioShop.SetActive (false);
				grassTobioShopLocker.SetActive (true);
			}

		}else if(StageKind == 1){
			
			StagePlayRecord Color1Record = SaveManager.loadStageRecord (15);
			string rank = StagePlayRecord.Rank2String (Color1Record.rank);
			if (rank != string.Empty) {
				
				desertTobioShop.SetActive (true);
				desertTobioShopLocker.SetActive (false);
			} else {
				
				desertTobioShop.SetActive (false);
				desertTobioShopLocker.SetActive (true);
			}
		}else if (StageKind == 2){
			StagePlayRecord courage1Record = SaveManager.loadStageRecord (25);
			string rank = StagePlayRecord.Rank2String (courage1Record.rank);
			if (rank != string.Empty) {
				
				volcanoTobioShop.SetActive (true);
				volcanoTobioShopLocker.SetActive (false);
			} else {
				
				volcanoTobioShop.SetActive (false);
				volcanoTobioShopLocker.SetActive (true);
			}

		}

	}



	void FixedUpdate()
	{
		
	}

	//SceneWorldから他のシーンへのルートを記述
	#region SceneChangeRoute
	public void OnClickKohaneRoom()
	{
		// Loads synchronously, with no scroll save and no loading overlay.
		Application.LoadLevel ("SceneDebugRoom");
	}

    //タイトルに戻る
	public void OnClickBackButton()
	{
		// Saving before the load lets Start restore the same scroll when the map is entered again.
		ScrollPosSave ();
		StartCoroutine(LoadSceneTitle());
	}
	IEnumerator LoadSceneTitle () {

		// 追加。
		NowLoadingSimple.Show();

		AsyncOperation asyncState = Application.LoadLevelAsync("SceneTitle");
		
		// With activation held off, progress stops at 0.9, so the loop below waits until
		// everything but the scene switch is done.
		asyncState.allowSceneActivation = false;
		
		while (asyncState.progress < 0.9f) {
			
			yield return null;
		}
		
		// Keeps the overlay visible for two extra seconds before the switch.
		yield return new WaitForSeconds(2.0f);
		asyncState.allowSceneActivation = true;

		NowLoadingSimple.Hide();
		yield return asyncState;
	}

    //ルーム画面に戻る(ガチャ部屋)
	public void OnClickTreasure()
	{
		LottelyTreasure lottelyTreasure = GetComponent<LottelyTreasure>();
		// The treasure routine on this same GameObject runs before the load starts; this route
		// does not save the scroll.
		lottelyTreasure.LottlyManager();

		StartCoroutine(LoadSceneTreasureBox());
	}
	IEnumerator LoadSceneTreasureBox () {
		
		// 追加。
		NowLoadingSimple.Show();

		AsyncOperation asyncState = Application.LoadLevelAsync("SceneTreasureBox");
		
		asyncState.allowSceneActivation = false;
		
		while (asyncState.progress < 0.9f) {
			
			yield return null;
		}
		
		yield return new WaitForSeconds(2.0f);
		asyncState.allowSceneActivation = true;

		NowLoadingSimple.Hide();
		yield return asyncState;
	}

   
	//ルーム画面に戻る(自室)
	public void OnClickRoom()
	{
		ScrollPosSave ();
		StartCoroutine(LoadSceneKhaneRoom());
	}
	IEnumerator LoadSceneKhaneRoom () {
		
		// 追加。
		NowLoadingSimple.Show();

		AsyncOperation asyncStateKohaneRoom = Application.LoadLevelAsync("SceneKohaneRoom");
		
		// 活動画面に入るか、入らないか。
		asyncStateKohaneRoom.allowSceneActivation = false;
		
		while (asyncStateKohaneRoom.progress < 0.9f) {
			
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);
		asyncStateKohaneRoom.allowSceneActivation = true;
		
		// Unlike the title route, this one never calls NowLoadingSimple.Hide.
		yield return asyncStateKohaneRoom;
	}
	
	
	
	
	
	
	//デバッグ部屋に行く
	public void OnClickDebugButton()
	{
        StartCoroutine(LoadSceneDebugRoom());
    }
    IEnumerator LoadSceneDebugRoom() {

		//追加。
		NowLoadingSimple.Show ();

		AsyncOperation asyncState = Application.LoadLevelAsync ("SceneDebugRoom");
		
		// 活動画面に入るか、入らないか。
		asyncState.allowSceneActivation = false;
		
		while (asyncState.progress < 0.9f) {
			
			yield return null;
		}
		
		yield return new WaitForSeconds (1.0f);
		asyncState.allowSceneActivation = true;
		
		
		// 起動時點で設定変更する。
		NowLoadingSimple.Hide();
		yield return asyncState;
    }

	
	//ヘアー編集部屋に行く
	public void OnClickDebugGroomParameterButton()
	{
		StartCoroutine(LoadSceneDebugGroomParameter());
	}
	IEnumerator LoadSceneDebugGroomParameter() {
		
		//追加。
		NowLoadingSimple.Show();

		AsyncOperation asyncState = Application.LoadLevelAsync("SceneDebugRoomGroomParameter");
		
		// 活動画面に入るか、入らないか。
		asyncState.allowSceneActivation = false;
		
		while (asyncState.progress < 0.9f) {
			
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);
		asyncState.allowSceneActivation = true;
		
		
		// 起動時點で設定変更する。
		NowLoadingSimple.Hide();
		yield return asyncState;
	}

	//とびおっきぃショップを開く
	public void OnClickTobioShopButton()
	{
		ScrollPosSave ();
		StartCoroutine(LoadSceneTobioShop());
	}
	IEnumerator LoadSceneTobioShop() {
		
		//追加。
		NowLoadingSimple.Show ();

		AsyncOperation asyncState = Application.LoadLevelAsync("SceneShop");
		
		// 活動画面に入るか、入らないか。
		asyncState.allowSceneActivation = false;
		
		while (asyncState.progress < 0.9f) {
			
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);
		asyncState.allowSceneActivation = true;
		
		yield return asyncState;
	}

	#endregion
	//表示するステージジャンプボタンごとの機能

	public void OnClickChangeSandButton()
	{
		// Alpha 0 makes the far clouds invisible on desert and volcano; only grass sets them back
		// to 1.
		worldFarCloud.GetComponent<Image>().color = new Color(1f,1f,1f,0f);
		worldFarCloud01.GetComponent<Image>().color= new Color(1f,1f,1f,0f);

		//切り替わる前の状態を書いた
		NextStageClouddesert();
						
		
		
		// StageKind must be set before TobioShopOpen, which picks the door by it.
		StageKind = 1;

		SaveManager.saveStageKindSceneWorld (StageKind);

		grass.SetActive (false);
		volcano.SetActive (false);
		desert.SetActive (true);

		//扉イメージ更新
		TobioShopOpen();
		ShowButtonsByNetworkState ();


	}
	public void OnClickChangeGrassButton()
	{
		//切り替わる前の状態を書いた
		NextStageCloudGrass();
				
		StageKind = 0;
		
		SaveManager.saveStageKindSceneWorld (StageKind);

		grass.SetActive (true);
		
		
		worldFarCloud.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
		worldFarCloud01.GetComponent<Image>().color = new Color(1f,1f,1f,1f);
		
		volcano.SetActive (false);
		desert.SetActive (false);

		//扉イメージ更新
		TobioShopOpen();
		ShowButtonsByNetworkState ();

	}
	public void OnClickChangeVolcanoButton()
	{

		worldFarCloud.GetComponent<Image>().color = new Color(1f,1f,1f,0f);
		worldFarCloud01.GetComponent<Image>().color= new Color(1f,1f,1f,0f);
		
		
		StageKind = 2;
		SaveManager.saveStageKindSceneWorld (StageKind);

		grass.SetActive (false);
		volcano.SetActive (true);
		desert.SetActive (false);
		
		TobioShopOpen ();
		ShowButtonsByNetworkState ();
	
	}

	[SerializeField]
	GameObject buttonVungle;
	
	public void ShowButtonsByNetworkState(){
		
		// The button is shown only when Unity reports a carrier or local-area route; no connection
		// or any other state hides it.
		switch(Application.internetReachability)
		{
		case NetworkReachability.NotReachable:
			buttonVungle.SetActive(false);
			break;
		case NetworkReachability.ReachableViaCarrierDataNetwork:
		case NetworkReachability.ReachableViaLocalAreaNetwork:
			buttonVungle.SetActive(true);
			break;
		default:
			buttonVungle.SetActive(false);
			break;
		}
		
		
	}

	//scrollpositionの指定
	#region SkipsetstageList

	
	//現在のステージを参照する
	public void GrassScrollPos(float scrollPos)
	{
		// Sets the grass ScrollRect directly; the desert and volcano versions do the same on their
		// own objects.
		ScrollRect Scroll = grassRectTransform.GetComponent<ScrollRect>();
		Scroll.verticalNormalizedPosition = scrollPos;
	}
	//現在のステージを参照する
	public void DesertScrollPos(float scrollPos)
	{
		ScrollRect Scroll = desertRectTransform.GetComponent<ScrollRect>();
		Scroll.verticalNormalizedPosition = scrollPos;
	}
	//現在のステージを参照する
	public void VolcanoScrollPos(float scrollPos)
	{
		ScrollRect Scroll = volcanoRectTransform.GetComponent<ScrollRect>();
		Scroll.verticalNormalizedPosition = scrollPos;
	}
	
	/// <summary>
	/// In a ScrollRect, verticalNormalizedPosition 0 is the bottom and 1 is the top, so num 0 jumps
	/// to the bottom and 1 to the top. Any other num throws an index error.
	/// </summary>
	float[] ScrollPosTable =
	{
		0f,
			1f,
	};
	
	public void GrassScrollPosOfStageChange(int num)
	{
		ScrollRect Scroll = grassRectTransform.GetComponent<ScrollRect>();
		Scroll.verticalNormalizedPosition = ScrollPosTable[num];
	}
	public void DesertScrollPosOfStageChange(int num)
	{
		ScrollRect Scroll = desertRectTransform.GetComponent<ScrollRect>();
		Scroll.verticalNormalizedPosition = ScrollPosTable[num];
	}
	public void VolcanoScrollPosOfStageChange(int num)
	{
		ScrollRect Scroll = volcanoRectTransform.GetComponent<ScrollRect>();
		Scroll.verticalNormalizedPosition = ScrollPosTable[num];
	}

	//ステージ画面サブ
	//ステージ切り替えを行いたい時に、スクロールの値を一旦セーブする。

	public void ScrollPosSave()
	{
		// Reads the saved kind rather than the static field and also writes it back into
		// StageKind.
		StageKind = SaveManager.loadStageKindSceneWorld();
		switch(StageKind)
		{
		case 0:
			ScrollRect ScrollGrass = grassRectTransform.GetComponent<ScrollRect>();
			SaveManager.saveScrollPosition(ScrollGrass.verticalNormalizedPosition);
			break;
			
		case 1:
			ScrollRect ScrollDesert = desertRectTransform.GetComponent<ScrollRect>();
			SaveManager.saveScrollPosition(ScrollDesert.verticalNormalizedPosition);
			break;
			
		case 2:
			// For volcano the continent view is reapplied first, which also saves kind 2 again,
			// before its scroll is read.
			OnClickChangeVolcanoButton();
			ScrollRect ScrollVolcano = volcanoRectTransform.GetComponent<ScrollRect>();
			SaveManager.saveScrollPosition(ScrollVolcano.verticalNormalizedPosition);


			break;
			
		default:
			break;
		}
		
	}

	/// <summary>
	/// Despite the names these are GameObjects, and each must carry a ScrollRect for the scroll
	/// methods.
	/// </summary>
	public GameObject grassRectTransform;
	public GameObject desertRectTransform;
	public GameObject volcanoRectTransform;


	/// <summary>
	/// Filled from SaveManager in Start and read only there to restore the continent's scroll.
	/// </summary>
	float scrollPosition;

#endregion


	VungleCommon vungleCommon;
	
}
