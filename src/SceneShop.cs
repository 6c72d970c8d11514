/*
 * Runs the shop scene: three item slots whose sprites, prices and granted goods depend on
 * SceneWorld.StageKind, plus a clerk animator, a speech bubble and voice clips. Start wires
 * components and sprites, then SoldOutInit chooses the all-sold-out dialogue. Clicks go from
 * selecting an item to buy or no-buy, and static flags allow one open selection at a time, blocked
 * while the exit prompt is open. A buy checks coins against ITEM_PRICE and calls
 * ShopStageKindItemN to grant and animate, deducting coins only when that returns true.
 * FixedUpdate keeps the stock counters in step with the save, and OnClick loads the world scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Runtime.InteropServices;

public class SceneShop : MonoBehaviour {

	//ステージ0（野原ステージ）の時に用いるアイテムの絵
	public Sprite[] grassStageItemSprite;
	//ステージ1（砂漠ステージ）の時に用いるアイテムの絵
	public Sprite[] desertStageItemSprite;
	//ステージ2（火山ステージ）の時に用いるアイテムの絵
	public Sprite[] volcanoStageItemSprite;
	//ステージ0（野原ステージ）の時に用いるアイテムのsold Outの絵
	public Sprite[] grassStageSoldOutSprite;
	//ステージ1（砂漠ステージ）の時に用いるアイテムのsold Outの絵
	public Sprite[] desertStageSoldOutSprite;
	//ステージ2（火山ステージ）の時に用いるアイテムのsold Outの絵
	public Sprite[] volcanoStageSoldOutSprite;
	//セリフ絵(トビオの吹き出しに使う絵)
	public Sprite[] serifSprite;

	//アイテム表示部
	public GameObject[] shopItemObject;
	//アイテム購入部
	public GameObject[] shopBuyButtonObject;
	//アイテム購入をやめるボタン部
	public GameObject shopExitButtonObject;
	//ショップの奥の星オブジェクト
	public GameObject[] shopBackStarObject;
	//ショップの手前のオブジェクト
	public GameObject[] shopFrontObject;
	//ショップのsold outされる時のオブジェクト
	public GameObject[] shopSoldOutObject;
	//ショップの上部吹き出し部の透明テキスト画像部分
	public GameObject serif01Object;
	//ショップの上部吹き出し部の透明テキスト画像部分(今回のシーンでは使わない)
	public GameObject serif02Object;
	//トビオへの吹き出しオブジェクト
	public GameObject shopSerifObject;
	//トビオのオブジェクト
	public GameObject tobioObject;
	//コインオブジェクト
	public GameObject coinObject;
	//アイテム所持数の数字表示1
	public GameObject itemNum01Object;
	//アイテム所持数の数字表示2
	public GameObject itemNum02Object;

	//アニメーター
	private Animator item01Animator;
	/// <summary>
	/// Cached once in Initailize from the three slot objects; the click handlers assume these are
	/// set.
	/// </summary>
	private Animator item02Animator;
	private Animator item03Animator;
	private Animator buyButton01Animator;
	private Animator buyButton02Animator;
	private Animator buyButton03Animator;
	private Animator exitButtonAnimator;
	private Animator shopSerifAnimator;
	private Animator tobioAnimator;

	//トビオのセリフ表示部用
	private Image serif01Image;
	//アイテムアニメの一時停止利用（1回選択したら、selectボタンを押すまで他のアイテムを選択できない）
	private static bool isSelectItem01 = false;
	/// <summary>
	/// Like isSelectItem01, these are static, so they survive a scene load; Initailize resets the
	/// three select flags on each shop start.
	/// </summary>
	private static bool isSelectItem02 = false;
	private static bool isSelectItem03 = false;
	//やっぱいい利用（やっぱいいボタン押したら動いていたセリフを止める）
	private static bool isExitButton = false;

	//アイテムの現在の絵を呼び出す用
	private Image itemIconImage01;
	private Image itemIconImage02;
	private Image itemIconImage03;
	//SoldOut時のアイテムの絵を呼び出す用
	private Image soldOutIconImage01;
	private Image soldOutIconImage02;
	private Image soldOutIconImage03;

	//アイテム所持数の数字表示１（ウルトラドリンクかスタンド）
	[SerializeField]
	private ItemPictureNumber	itemNum01;
	//アイテム所持数の数字表示2（ホップアップスターが該当）
	[SerializeField]
	private ItemPictureNumber itemNum02;

	//アイテムがsold Outかどうか用。最終ステージのソードとガンが対象。
	private bool[] isAlreadySoldOut = new bool[3];
	//sold out出してる場合かどうか用。
	private bool[] isSoldOutNow = new bool[3];


	//ドリンクをゲットできるときの最大個数
	public const int MaxNumber = 99;
	//ショップに入った瞬間ストップにする変数
	private static bool vungleStart = false;

	//ボタンを押した時用のSE
	public GameObject seBuyButton;
	/// <summary>
	/// Buy results play on seBuyButton's source, and select or cancel sounds play on
	/// seItemSelectButton's source.
	/// </summary>
	public GameObject seItemSelectButton;
	public AudioClip okAudioClipBgm;
	private AudioSource buyAudioSource;
	public AudioClip buyAudioClipBgm;
	public AudioClip canselAudioClipBgm;
	private AudioSource itemSelectSource;

	//ボイス再生用
	public GameObject voiceShop;
	/// <summary>
	/// The handlers index clips 0 to 5, so at least six are needed. By use: 0 and 1 greet (1 also
	/// plays on no-buy and on touching a sold-out item), 2 after a buy, 3 when coins are short, 4
	/// on leaving, 5 in PlayVoiceSoldOut.
	/// </summary>
	public AudioClip[] voiceShopAudioClipBgm;
	private AudioSource voiceShopAudioSource;
	/// <summary>
	/// A separate source, so the farewell still plays after OnClick mutes voiceShop.
	/// </summary>
	public GameObject voiceShopExit;
	private AudioSource voiceShopExitAudioSource;

	//動画再生用
	private VungleCommon vungleCommon;

	//アイテムの値段
	private readonly int[,] ITEM_PRICE = new [,] {{5000,5000,20000},
											{30000,25000,35000},
											{10000,100000,100000}};

	/// <summary>
	/// Initailize must come first, because SoldOutInit fires a trigger on shopSerifAnimator, which
	/// Initailize assigns.
	/// </summary>
	void Start () {
		Initailize ();
		SoldOutInit ();
	}
	
	/**
	初期化
	*/
	private void Initailize () {
		//動画再生用の初期化
		this.vungleCommon = FindObjectOfType<VungleCommon>();
		// vungleCommon comes from FindObjectOfType, which returns null when no such component is
		// active, so one must be in the scene before the event handlers are hooked up.
		Vungle.init("YOUR_VUNGLE_ANDROID_APP_ID", "YOUR_VUNGLE_IOS_APP_ID", "vungleTest");
		vungleCommon.initializeEventHandlers();
		
		// The slot count is fixed at three: indices 0 to 2 of shopItemObject, shopBuyButtonObject,
		// shopFrontObject and shopSoldOutObject must all be assigned.
		this.item01Animator = shopItemObject [0].GetComponent <Animator>();
		this.item02Animator = shopItemObject [1].GetComponent <Animator>();
		this.item03Animator = shopItemObject [2].GetComponent <Animator>();
		this.buyButton01Animator = shopBuyButtonObject [0].GetComponent <Animator>();
		this.buyButton02Animator = shopBuyButtonObject [1].GetComponent <Animator>();
		this.buyButton03Animator = shopBuyButtonObject [2].GetComponent <Animator>();
		this.shopSerifAnimator = shopSerifObject.GetComponent <Animator>();
		this.serif01Image = serif01Object.GetComponent <Image>();
		this.tobioAnimator = tobioObject.GetComponent<Animator>();

		this.itemIconImage01 = shopFrontObject[0].GetComponent<Image>();
		this.itemIconImage02 = shopFrontObject[1].GetComponent<Image>();
		this.itemIconImage03 = shopFrontObject[2].GetComponent<Image>();

		this.soldOutIconImage01 = shopSoldOutObject[0].GetComponent<Image>();
		this.soldOutIconImage02 = shopSoldOutObject[1].GetComponent<Image>();
		this.soldOutIconImage03 = shopSoldOutObject[2].GetComponent<Image>();

		this.exitButtonAnimator = shopExitButtonObject.GetComponent<Animator>();

		this.buyAudioSource = seBuyButton.GetComponent<AudioSource>();
		this.itemSelectSource = seItemSelectButton.GetComponent<AudioSource>(); 

		this.voiceShopAudioSource = voiceShop.GetComponent<AudioSource>();
		this.voiceShopExitAudioSource = voiceShopExit.GetComponent<AudioSource>();
		this.StartCoroutine("PlayVoiceInit");
		voiceShopAudioSource.volume = 1f;

		//初期化
		for (int i = 0; i < 3; i++) {
			isAlreadySoldOut[i] = false;
			isSoldOutNow[i] = false;
		}

		// Picks each slot's normal and sold-out sprite by stage; stages 0, 1 and 2 use their own
		// arrays, each needing at least three sprites. Any other stage falls back to the grass
		// item sprites for both the normal and the sold-out images.
		switch (SceneWorld.StageKind) {
		case 0:
			itemIconImage01.sprite = grassStageItemSprite[0];
			itemIconImage02.sprite = grassStageItemSprite[1];
			itemIconImage03.sprite = grassStageItemSprite[2];
			soldOutIconImage01.sprite = grassStageSoldOutSprite[0];
			soldOutIconImage02.sprite = grassStageSoldOutSprite[1];
			soldOutIconImage03.sprite = grassStageSoldOutSprite[2];
			break;
		case 1:
			itemIconImage01.sprite = desertStageItemSprite[0];
			itemIconImage02.sprite = desertStageItemSprite[1];
			itemIconImage03.sprite = desertStageItemSprite[2];
			soldOutIconImage01.sprite = desertStageSoldOutSprite[0];
			soldOutIconImage02.sprite = desertStageSoldOutSprite[1];
			soldOutIconImage03.sprite = desertStageSoldOutSprite[2];
			break;
		case 2:
			itemIconImage01.sprite = volcanoStageItemSprite[0];
			itemIconImage02.sprite = volcanoStageItemSprite[1];
			itemIconImage03.sprite = volcanoStageItemSprite[2];
			soldOutIconImage01.sprite = volcanoStageSoldOutSprite[0];
			soldOutIconImage02.sprite = volcanoStageSoldOutSprite[1];
			soldOutIconImage03.sprite = volcanoStageSoldOutSprite[2];
			break;
		default:
			itemIconImage01.sprite = grassStageItemSprite[0];
			itemIconImage02.sprite = grassStageItemSprite[1];
			itemIconImage03.sprite = grassStageItemSprite[2];
			soldOutIconImage01.sprite = grassStageItemSprite[0];
			soldOutIconImage02.sprite = grassStageItemSprite[1];
			soldOutIconImage03.sprite = grassStageItemSprite[2];
			break;
		}
		
		// The flags are static, so without this reset a selection left open on the last exit would
		// block every item on the next visit.
		isSelectItem01 = false;
		isSelectItem02 = false;
		isSelectItem03 = false;

		
	}
	
	//ショップ初回（STARTのみ）の際のボイス関連のセット
	private IEnumerator PlayVoiceInit(){
		// The greeting plays clip 0 after 1 s, then clip 1 another 1.5 s later; both share one
		// source, so starting clip 1 cuts off clip 0 if it is still playing.
		yield return new WaitForSeconds (1f);
		this.voiceShopAudioSource.clip = voiceShopAudioClipBgm[0];
		this.voiceShopAudioSource.Play ();
		yield return new WaitForSeconds (1.5f);
		this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [1];
		this.voiceShopAudioSource.Play ();
		yield return null;
	}

	//ステージごとに、アイテムを全部購入済ならsold outのセリフにする
	private void SoldOutInit () {
		// The three checks per stage match the goods that ShopStageKindItem1 to 3 grant on that
		// stage. Stocked items must equal MaxNumber exactly, and costumes need their saved flag.
		switch (SceneWorld.StageKind) {
		case 0:
			//アイテム全部取っていたらsold out
			if(SaveManager.loadUpTDrink() == MaxNumber && SaveManager.loadHopupTimer() == MaxNumber && SaveManager.loadGetCostume(2)) {
				this.shopSerifAnimator.SetTrigger("serif_already_sold_out");
			}
			break;
		case 1:
			//アイテム全部取っていたらsold out
			if(SaveManager.loadGetCostume(3) && SaveManager.loadGetCostume(10) && SaveManager.loadGetCostume(11)) {
				this.shopSerifAnimator.SetTrigger("serif_already_sold_out");
			}
			break;
		case 2:
			//アイテム全部取っていたらsold out
			if(SaveManager.loadStand() == MaxNumber && SaveManager.loadGetCostume(4) && SaveManager.loadGetCostume(5)) {
				this.shopSerifAnimator.SetTrigger("serif_already_sold_out");
			}
			break;
		default:
			break;
		}
	}

	//保存持っている数字が変動する可能性を考えてfixedupdate
	private void FixedUpdate(){
		// Runs every physics step, so the counters follow any change to the saved stock. Stage 0
		// shows both counters, stage 2 only the first (the stand count) and stage 1 neither; any
		// other stage leaves them as they were.
		switch (SceneWorld.StageKind) {
		case 0:
			this.itemNum01Object.SetActive (true);
			this.itemNum02Object.SetActive (true);
			this.itemNum01.SetValue(SaveManager.loadUpTDrink());
			this.itemNum02.SetValue(SaveManager.loadHopupTimer());
			break;
		case 1:
			this.itemNum01Object.SetActive (false);
			this.itemNum02Object.SetActive (false);
			break;
		case 2:
			this.itemNum01Object.SetActive(true);
			this.itemNum02Object.SetActive (false);
			this.itemNum01.SetValue(SaveManager.loadStand());
			break;
		default:
			break;
		}
	}

	//ショップを離れてワールドへ戻る
	public void OnClick() {
		// Exit sequence: farewell sprite 6, the leaving animations, then the world load. Muting
		// the shop voice source also silences any clip PlayVoiceInit starts afterwards, while
		// farewell clip 4 plays on the separate exit source.
		this.serif01Image.sprite = serifSprite [6];
		this.shopSerifAnimator.SetTrigger ("serif_exit02");
		this.tobioAnimator.SetTrigger ("Out");
		this.exitButtonAnimator.SetTrigger ("no_exit_button_trigger");
		this.StartCoroutine(LoadSceneWorld());
		// Cleared here because the flag is static and Initailize does not reset it, so it would
		// otherwise carry into the next visit.
		isExitButton = false;
		voiceShopAudioSource.volume = 0f;
		voiceShopExitAudioSource.clip = voiceShopAudioClipBgm [4];
		voiceShopExitAudioSource.Play ();

	}

	//遷移
	private IEnumerator LoadSceneWorld(){
		// Unity holds an async load at progress 0.9 while allowSceneActivation is false. The loop
		// therefore waits until loading is done; then 1 s passes before the world scene activates
		// and the indicator is hidden.
		NowLoadingSimple.Show();
		AsyncOperation ao = Application.LoadLevelAsync ("SceneWorld");
		ao.allowSceneActivation = false;
		while(ao.progress < 0.9f) {
			yield return null;
		}
		yield return new WaitForSeconds(1f);
		ao.allowSceneActivation = true;
		NowLoadingSimple.Hide ();
		yield return ao;
	}

	//アイテム01を選択する場合
	public void OnClickShopItem01() {
		//何も選択していない場合
		if (!isSelectItem01 && !isSelectItem02 && !isSelectItem03 && !isExitButton) {
			if(SceneWorld.StageKind == 0 || SceneWorld.StageKind == 2){
				serif01Image.sprite = serifSprite[ 3 ];
				this.shopSerifAnimator.SetTrigger ("serif_select_item_trigger");
			}else{
				this.shopSerifAnimator.SetTrigger ("serif_select_costume_trigger02");
			}
			itemSelectSource.clip = okAudioClipBgm;
			this.item01Animator.SetTrigger ("select_item_trigger");
			this.buyButton01Animator.SetTrigger ("buy_button_trigger");
			this.tobioAnimator.SetTrigger ("Select");
			isSelectItem01 = true;
			//アイテム01選択後、他選ぼうとする場合
		} else if (isSelectItem01) {
			itemSelectSource.clip = canselAudioClipBgm;
			shopSerifAnimator.SetTrigger ("serif_loop");
			this.item01Animator.SetTrigger ("no_select_item_trigger");
			this.buyButton01Animator.SetTrigger ("out_button_trigger");
			this.tobioAnimator.SetTrigger ("Loop");
			isSelectItem01 = false;
		}
		itemSelectSource.Play();
	}

	//アイテム02を選択する場合
	public void OnClickShopItem02() {
		//何も選択していない場合
		if (!isSelectItem02 && !isSelectItem01 && !isSelectItem03 && !isExitButton) {
			// Only stage 0 treats slot 2 as a stocked item; on stages 1 and 2 it grants a costume,
			// so the costume dialogue is shown.
			if(SceneWorld.StageKind == 0){
				serif01Image.sprite = serifSprite[ 3 ];
				this.shopSerifAnimator.SetTrigger ("serif_select_item_trigger");
			}else{
				this.shopSerifAnimator.SetTrigger ("serif_select_costume_trigger02");
			}
			itemSelectSource.clip = okAudioClipBgm;
			this.item02Animator.SetTrigger ("select_item_trigger");
			this.buyButton02Animator.SetTrigger ("buy_button_trigger");
			this.tobioAnimator.SetTrigger ("Select");
			isSelectItem02 = true;
			//アイテム02選択後、他選ぼうとする場合
		} else if (isSelectItem02) {
			itemSelectSource.clip = canselAudioClipBgm;
			this.shopSerifAnimator.SetTrigger ("serif_loop");
			this.item02Animator.SetTrigger ("no_select_item_trigger");
			this.buyButton02Animator.SetTrigger ("out_button_trigger");
			this.tobioAnimator.SetTrigger ("Loop");
			isSelectItem02 = false;
		}
		itemSelectSource.Play();
	}

	//アイテム03を選択する場合
	public void OnClickShopItem03() {
		//何も選択していない場合
		if (!isSelectItem03 && !isSelectItem01 && !isSelectItem02 && !isExitButton) {			
			itemSelectSource.clip = okAudioClipBgm;
			this.shopSerifAnimator.SetTrigger ("serif_select_costume_trigger02");
			this.item03Animator.SetTrigger ("select_item_trigger");
			this.buyButton03Animator.SetTrigger ("buy_button_trigger");
			this.tobioAnimator.SetTrigger ("Select");
			isSelectItem03 = true;
			//アイテム03選択後、他選ぼうとする場合
		} else if (isSelectItem03) {
			itemSelectSource.clip = canselAudioClipBgm;
			this.shopSerifAnimator.SetTrigger ("serif_loop");
			this.item03Animator.SetTrigger ("no_select_item_trigger");
			this.buyButton03Animator.SetTrigger ("out_button_trigger");
			this.tobioAnimator.SetTrigger ("Loop");
			isSelectItem03 = false;
		}
		itemSelectSource.Play();
	}

	//アイテム01の購入をおす
	public void OnClickShopBuyButton01() {
		//今はステージごとに値段固定
		if (SaveManager.loadCoinCount() >= ITEM_PRICE [SceneWorld.StageKind, 0]) {
			buyAudioSource.clip = buyAudioClipBgm;
			this.serif01Image.sprite = serifSprite [4];
			this.shopSerifAnimator.SetTrigger ("serif_buy_or_nobuy_trigger");
			this.buyButton01Animator.SetTrigger ("out_button_trigger");
			this.tobioAnimator.SetTrigger ("Sell");
			// The selection closes whether or not the grant below succeeds.
			isSelectItem01 = false;
			this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [2];
			// The item is granted before the coins are deducted, and the coins only when it was. The
			// grant step also chooses the sold-out or return animation.
			if (ShopStageKindItem1 ()) {
				SaveManager.subCoinCount(ITEM_PRICE[SceneWorld.StageKind,0]);
			}
		} else {
			// With too few coins, the cancel sound, sprite 15 and voice clip 3 play. The item
			// stays selected and its buy button stays shown, so no-buy is still reachable.
			buyAudioSource.clip = canselAudioClipBgm;
			serif01Image.sprite = serifSprite[15];
			this.shopSerifAnimator.SetTrigger ("serif_buy_or_nobuy_trigger");
			this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [3];
		}
		buyAudioSource.Play();
		this.voiceShopAudioSource.Play();
	}

	//アイテム01の購入をやめるをおす
	public void OnClickShopNoBuyButton01() {
		// Backs out of item 1: returns the item, buy button and clerk to their idle animations and
		// clears the selection so that another item can be chosen.
		serif01Image.sprite = serifSprite [1];
		this.shopSerifAnimator.SetTrigger ("serif_no_buy_end");
		this.buyButton01Animator.SetTrigger ("out_button_trigger");
		this.tobioAnimator.SetTrigger ("Loop");
		this.item01Animator.SetTrigger ("no_select_item_trigger");
		isSelectItem01 = false;
		this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [1];
		this.voiceShopAudioSource.Play();
	}

	//アイテム02の購入をおす
	public void OnClickShopBuyButton02() {
		// Same flow as item 1 using price column 1; for example, on stage 2 this costs 100000.
		if (SaveManager.loadCoinCount() >= ITEM_PRICE [SceneWorld.StageKind, 1]) {
			buyAudioSource.clip = buyAudioClipBgm;
			this.serif01Image.sprite = serifSprite [4];
			this.shopSerifAnimator.SetTrigger ("serif_buy_or_nobuy_trigger");
			this.buyButton02Animator.SetTrigger ("out_button_trigger");
			this.tobioAnimator.SetTrigger ("Sell");
			isSelectItem02 = false;
			this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [2];
			if (ShopStageKindItem2 ()) {
				SaveManager.subCoinCount(ITEM_PRICE[SceneWorld.StageKind,1]);
			}
		} else {
			buyAudioSource.clip = canselAudioClipBgm;
			serif01Image.sprite = serifSprite[15];
			this.shopSerifAnimator.SetTrigger ("serif_buy_or_nobuy_trigger");
			this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [3];
		}
		buyAudioSource.Play();
		this.voiceShopAudioSource.Play();
	}

	//アイテム02の購入をやめるをおす
	public void OnClickShopNoBuyButton02() {
		serif01Image.sprite = serifSprite [1];
		this.shopSerifAnimator.SetTrigger ("serif_no_buy_end");
		this.buyButton02Animator.SetTrigger ("out_button_trigger");
		this.item02Animator.SetTrigger ("no_select_item_trigger");
		this.tobioAnimator.SetTrigger ("Loop");
		isSelectItem02 = false;
		this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [1];
		this.voiceShopAudioSource.Play();
	}

	//アイテム03の購入をおす
	public void OnClickShopBuyButton03() {
		// Price column 2; on stage 0 this costs 20000.
		if (SaveManager.loadCoinCount() >= ITEM_PRICE [SceneWorld.StageKind, 2]) {
			buyAudioSource.clip = buyAudioClipBgm;
			this.serif01Image.sprite = serifSprite [4];
			this.shopSerifAnimator.SetTrigger ("serif_buy_or_nobuy_trigger");
			this.buyButton03Animator.SetTrigger ("out_button_trigger");
			this.tobioAnimator.SetTrigger ("Sell");
			isSelectItem03 = false;
			this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [2];
			if (ShopStageKindItem3 ()) {
				SaveManager.subCoinCount(ITEM_PRICE[SceneWorld.StageKind,2]);
			}
		} else {
			buyAudioSource.clip = canselAudioClipBgm;
			serif01Image.sprite = serifSprite[15];
			this.shopSerifAnimator.SetTrigger ("serif_buy_or_nobuy_trigger");
			this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [3];
		}
		buyAudioSource.Play();
		this.voiceShopAudioSource.Play();
	}

	//アイテム03の購入をやめるをおす
	public void OnClickShopNoBuyButton03() {
		serif01Image.sprite = serifSprite [1];
		this.shopSerifAnimator.SetTrigger ("serif_no_buy_end");
		this.buyButton03Animator.SetTrigger ("out_button_trigger");
		this.item03Animator.SetTrigger ("no_select_item_trigger");
		isSelectItem03 = false;
		this.tobioAnimator.SetTrigger ("Loop");
		this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [1];
		this.voiceShopAudioSource.Play();
	}

	//アイテム01を手に入れる
	private bool ShopStageKindItem1 () {

		switch (SceneWorld.StageKind) {
		case 0:
			//sold outならそのアニメ、そうでないなら戻るだけ
			if(SaveManager.loadUpTDrink() == (MaxNumber-1)) {
				this.item01Animator.SetTrigger("sold_out_trigger");
			}else{
				this.item01Animator.SetTrigger("no_select_item_trigger");
			}
			// A full stock takes no more, so nothing is sold.
			if(SaveManager.loadUpTDrink() >= MaxNumber) {
				return false;
			}
			// Records the purchase in the save; returning true lets the caller deduct the price.
			SaveManager.saveGetUpTDrink();
			break;
		case 1:
			//まだ手に入れていなければ手に入れてsold outにする
			if(!SaveManager.loadGetCostume(3)) {
				SaveManager.saveGetCostume(3);
				this.item01Animator.SetTrigger("sold_out_trigger");
			}else{
				this.item01Animator.SetTrigger("no_select_item_trigger");
				return false;
			}
			break;
		case 2:
			//sold outならそのアニメ、そうでないなら戻るだけ
			if(SaveManager.loadStand() == (MaxNumber-1)) {
				this.item01Animator.SetTrigger("sold_out_trigger");
			}else{
				this.item01Animator.SetTrigger("no_select_item_trigger");
			}
			// A full stock takes no more, so nothing is sold.
			if(SaveManager.loadStand() >= MaxNumber) {
				return false;
			}
			SaveManager.saveGetStand();
			break;
		// Grants nothing yet returns true; the buy handlers never get here for stages outside 0 to
		// 2, because their 3x3 price lookup comes first.
		default:
			break;
		}
		return true;
	}

	//アイテム02を手に入れる
	private bool ShopStageKindItem2 () {

		// Mirrors ShopStageKindItem1 for slot 2: the HopupTimer count on stage 0, and costumes 10
		// and 4 on stages 1 and 2.
		switch (SceneWorld.StageKind) {
		case 0:
			//sold outならそのアニメ、そうでないなら戻るだけ
			if(SaveManager.loadHopupTimer() == (MaxNumber-1)) {
				this.item02Animator.SetTrigger("sold_out_trigger");
			}else{
				this.item02Animator.SetTrigger("no_select_item_trigger");
			}
			// A full stock takes no more, so nothing is sold.
			if(SaveManager.loadHopupTimer() >= MaxNumber) {
				return false;
			}
			SaveManager.saveGetHopupTimer ();
			break;
		case 1:
			if(!SaveManager.loadGetCostume(10)) {
				SaveManager.saveGetCostume(10);
				this.item02Animator.SetTrigger("sold_out_trigger");
			}else{
				this.item02Animator.SetTrigger("no_select_item_trigger");
				return false;
			}	
			break;
		case 2:
			if(!SaveManager.loadGetCostume(4)) {
				SaveManager.saveGetCostume(4);
				this.item02Animator.SetTrigger("sold_out_trigger");
			}else{
				this.item02Animator.SetTrigger("no_select_item_trigger");
				return false;
			}		
			break;
		default:
			break;
		}
		return true;
	}

	//アイテム03を手に入れる
	private bool ShopStageKindItem3 () {

		// Slot 3 is always a costume (2, 11 or 5 for stages 0 to 2), granted once; a repeat
		// returns false.
		switch (SceneWorld.StageKind) {
		case 0:
			if(!SaveManager.loadGetCostume(2)) {
				SaveManager.saveGetCostume(2);
				this.item03Animator.SetTrigger("sold_out_trigger");
			}else{
				this.item03Animator.SetTrigger("no_select_item_trigger");
				return false;
			}
			break;
		case 1:
			if(!SaveManager.loadGetCostume(11)) {
				SaveManager.saveGetCostume(11);
				this.item03Animator.SetTrigger("sold_out_trigger");
			}else{
				this.item03Animator.SetTrigger("no_select_item_trigger");
				return false;
			}	
			break;
		case 2:
			if(!SaveManager.loadGetCostume(5)) {
				SaveManager.saveGetCostume(5);
				this.item03Animator.SetTrigger("sold_out_trigger");
			}else{
				this.item03Animator.SetTrigger("no_select_item_trigger");
				return false;
			}	
			break;
		default:
			break;
		}
		return true;
	}

	//もうアイテム手に入れてフルコンプ後、アイテムをSold Outしたら触ったときのアクション
	public void OnClickShopSoldOutButton () {
		// Touching a sold-out item shows sprite 8 with voice clip 1 and changes no selection
		// state.
		this.serif01Image.sprite = serifSprite [ 8 ];
		this.shopSerifAnimator.SetTrigger ("serif_buy_or_nobuy_trigger");
		this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [1];
		this.voiceShopAudioSource.Play();
	}

	//もうアイテム手に入れてフルコンプ後、上映後再度行ったときのボイス
	private IEnumerator PlayVoiceSoldOut () {
		// Plays voice clip 5 for at most 1.8 s, then stops the source.
		this.voiceShopAudioSource.clip = voiceShopAudioClipBgm [5];
		this.voiceShopAudioSource.Play();
		yield return new WaitForSeconds (1.8f);
		this.voiceShopAudioSource.Stop ();
		yield return null;
	}

	//やっぱいいボタンを押したとき
	public void OnClickShopExitButton() {
		//何も選択していない時だけ
		if(!isSelectItem01 && !isSelectItem02 && !isSelectItem03) {
			if(!isExitButton) {
				this.serif01Image.sprite = serifSprite[5];
				this.exitButtonAnimator.SetTrigger ("exit_button_trigger");
				this.shopSerifAnimator.SetTrigger ("serif_exit01");
				isExitButton = true;
			} else {
				this.serif01Image.sprite = serifSprite[1];
				this.exitButtonAnimator.SetTrigger ("no_exit_button_trigger");
				isExitButton = false;
			}
		}

	}

	//やっぱやめるボタンを押したとき
	public void OnClickShopNoExitButton() {
		// Closes the exit prompt from its own button; unlike the toggle above, it also moves the
		// bubble to the no-buy end state.
		serif01Image.sprite = serifSprite [1];
		this.shopSerifAnimator.SetTrigger ("serif_no_buy_end");
		this.exitButtonAnimator.SetTrigger ("no_exit_button_trigger");
		isExitButton = false;
	}
}
