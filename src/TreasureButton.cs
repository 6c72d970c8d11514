/*
 * Runs the treasure-box result screen. Start caches animators and audio sources, tints the box,
 * ground and sky from the saved box color and stage, and plays a random opening voice. Pushing the
 * box fires the opening animations and calls DirectionInit, which reads the pending item kind,
 * preview kind and stage from SaveManager, fills the reward card, records the reward and deletes
 * the pending values. The skip handlers jump animators far into their states. The OK, return,
 * next-stage and retry handlers end the screen. OnClickOKButton and OnClickSkipButtonTreasureOpen
 * rely on panelAnimator and icon, which earlier handlers set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TreasureButton : MonoBehaviour {
	/// <summary>
	/// Ids 0 to 25 follow declaration order, and COSTUME_NUM_MAX equals 26, one past the last id.
	/// </summary>
	public enum COSTUME{
		COSTUME_NUM_00,		//シオン
		COSTUME_NUM_01,		//クレハ
		COSTUME_NUM_02,		//コハネ
		COSTUME_NUM_03,		//クーグー
		COSTUME_NUM_04,		//ラーラー
		COSTUME_NUM_05,		//ヒジリ
		COSTUME_NUM_06,		//ミナト
		COSTUME_NUM_07,		//カムイ
		COSTUME_NUM_08,		//ヒジリ 冬
		COSTUME_NUM_09,		//カムイ 冬
		COSTUME_NUM_10,		//クーガー 冬
		COSTUME_NUM_11,		//ミナト 冬
		COSTUME_NUM_12,		//クレハ 冬
		COSTUME_NUM_13,		//ラーラー 冬
		COSTUME_NUM_14,		//コハネ 冬
		COSTUME_NUM_15,		//クレハ 夏
		COSTUME_NUM_16,		//シオン 夏
		COSTUME_NUM_17,		//ミナト 夏
		COSTUME_NUM_18,		//カムイ 夏
		COSTUME_NUM_19,		//ヒジリ 夏
		COSTUME_NUM_20,		//クーガー 夏
		COSTUME_NUM_21,		//ラーラー 夏
		COSTUME_NUM_22,		//コハネ 夏
		COSTUME_NUM_23,		//ラスボス 秋
		COSTUME_NUM_24,		//ラスボス 冬
		COSTUME_NUM_25,		//ラスボス 夏
		COSTUME_NUM_MAX,
	}

	/// <summary>
	/// Holds a costume id for each stage number 0 to 30, used by DirectionInit case 5. Stage 10
	/// gives 15, so the icon path ends in room_costume_icon_15.
	/// </summary>
	static public int[] stageGetCostumeTable = new int[31]{0,6,6,6,7,7,7,9,9,15,15,13,13,13,21,23,18,8,21,18,8,12,19,16,24,14,12,19,16,24,14};

	private Animator boxInAnimator;
	public GameObject boxIn;

	private Animator cameraAnimator;
	public GameObject cam;

	private Animator openTextAnimator;
	public GameObject openText;

	private Animator kohaneAnimator;
	public GameObject kohane;

	public GameObject skipButton;
	public GameObject skipButtonTreasureOpen;

	public GameObject circleEf;

	private Animator panelAnimator;
	private Animator magicCircleAnimator;
	public GameObject magicCircle;
	public GameObject panel;

	//-------------------------------
	//色変え
	private MeshRenderer rendara01;
	/// <summary>
	/// Both box meshes get the same texture, so the two halves match.
	/// </summary>
	private MeshRenderer rendara02;
	public GameObject box01;
	public GameObject box02;
	/// <summary>
	/// Indexed by the saved box color, which must fall inside this array.
	/// </summary>
	public Texture[]	boxTexture;

	public GameObject ground;
	private MeshRenderer groundrendara;
	/// <summary>
	/// groundTexture and skyBgTexture are indexed by world 0, 1 or 2, so each needs at least three
	/// entries.
	/// </summary>
	public Texture[]	groundTexture;

	public GameObject skyBg;
	private MeshRenderer skyBgrendara;
	public Texture[]	skyBgTexture;
	//-------------------------------

	//-------------------------------
		//宝出現後の動き
	private Animator animator;

	private Animator boxOpenEfAnimator;
	private Animator textGetAnimator;
	private Animator blueBeltAnimator;
	private Animator iconAnimator;
	private Animator particleAnimator;

	public GameObject boxOpenEf;
	public GameObject textGet;
	public GameObject blueBelt;
	public GameObject itemRankStar;
	public GameObject getItem;
	public GameObject getItemName;
	public GameObject getExpendItemName;
	public GameObject getCostumeName;
	public GameObject getCostume;
	public GameObject getItemBg;
	public GameObject getItemBg02;
	public GameObject getItemBg03;
	public GameObject coinIcon;
	/// <summary>
	/// Holds the slot DirectionInit shows for the reward. OnClickSkipButtonTreasureOpen reads its
	/// Animator, so the field stays null until DirectionInit runs.
	/// </summary>
	GameObject icon;
	public GameObject box;
	public GameObject particle;
	/// <summary>
	/// Taken from panel only for coin rewards.
	/// </summary>
	GetCoin getCoin;
	//-------------------------------

	//-------------------------------
	//戦利品スロット
	public GameObject item01;
	public GameObject item02;
	public GameObject item03;
	public GameObject item04;

	//ランク
	int itemRank;
	/// <summary>
	/// Indexed by itemRank, which DirectionInit sets to 0, 1 or 2.
	/// </summary>
	public Sprite[] itemRankSprite;
	//-------------------------------

	//-------------------------------
	//予告演出
	public GameObject yokokuCutIn;		//カットイン演出
	/// <summary>
	/// DirectionInit turns on at most one of these preview objects, chosen by the saved preview
	/// kind, and the skip handler hides all four.
	/// </summary>
	public GameObject yokokuTobio;		//シルエット演出
	public GameObject yokokuBoxEf;		//	宝箱演出
	public GameObject yokokuStar;		//灰星演出
	//-------------------------------


	//-------------------------------
	//クリア後のボードを変える
	[SerializeField] StageSelectDialog stageSelectDialog;
	//-------------------------------


	//-------------------------------
	//	演出
	private Animator scenarioAnimator;
	public GameObject ScenarioWindowObj;
	private Image scenarioImage;
	public GameObject ScenarioObj;

	AudioSource audioSource;
	/// <summary>
	/// Slot 0 is the clip loaded at Start, and slot 1 goes with the scenario window.
	/// </summary>
	public AudioClip[] audioClip;

	//	予告
	public GameObject yokokuVoiceObj;
	/// <summary>
	/// Preview kinds 2, 3 and 4 use entries 0, 1 and 2.
	/// </summary>
	public AudioClip[] yokokutVoice;
	AudioSource yokokuAudioSource;

	//	宝箱を開ける
	public GameObject voiceInObj;
	AudioSource voiceInAudioSource;

	public GameObject voiceTreasurePushObj;
	AudioSource voiceTreasurePushAudioSource;

	public GameObject expemdItemNameObj;
	RectTransform expemdItemNameSize;

	/// <summary>
	/// Found by type at Start. ScenarioClose calls into it, so the scene needs one.
	/// </summary>
	TutorialWindowNextStage tutorialWindow;
	//-------------------------------

	//-------------------------------
	//	宝箱を開ける	呪文ボイス
	public GameObject inVoiceObj;
	/// <summary>
	/// Needs at least four clips, because Start picks index 0 to 3.
	/// </summary>
	public AudioClip[] inVoiceAudioClip;
	AudioSource inVoiceAudioSource;
	//-------------------------------

	void Start () {

		// The handlers below use these cached animators and sources, so Start must run before any
		// button click.
		boxInAnimator 			= boxIn.GetComponent<Animator>();
		cameraAnimator 			= cam.GetComponent<Animator>();
		// Also searches kohane's children for the Animator.
		kohaneAnimator 			= kohane.GetComponentInChildren<Animator>();
		scenarioAnimator 		= ScenarioWindowObj.GetComponent<Animator>();

		yokokuAudioSource 	 = yokokuVoiceObj.GetComponent<AudioSource>();
		voiceTreasurePushAudioSource = voiceTreasurePushObj.GetComponent<AudioSource>();
		voiceInAudioSource 	 = voiceInObj.GetComponent<AudioSource>();

		expemdItemNameSize = expemdItemNameObj.GetComponent<RectTransform>();
		// Sets the default width; SizeChange narrows it for expend item 1.
		expemdItemNameSize.sizeDelta = new Vector2 (300, 32);

		tutorialWindow = FindObjectOfType <TutorialWindowNextStage>();
		inVoiceAudioSource 	 = inVoiceObj.GetComponent<AudioSource>();

		// 宝箱の色変え
		BoxColorAndGroundInit ();

		//	宝箱が動いた時のSE
		audioSource 		= GetComponent <AudioSource>();
		audioSource.clip 	= audioClip[0];

		//	宝箱が開いた時のボイス
		int voice = Random.Range (0, 4);
		// Random.Range with int bounds excludes the maximum, so voice is 0 to 3.
		inVoiceAudioSource.clip = inVoiceAudioClip [voice];
		inVoiceAudioSource.Play ();

		// Hidden until the box is pushed.
		blueBelt.SetActive (false);
	}

	public void BoxColorAndGroundInit() {
		
		//宝箱の色を読み込み
		int coler = SaveManager.loadBoxColor ();
		//	選択したステージの数を取得
		int stagenumber = SaveManager.loadSelectedStageNumber ();

		// This is the world index. Stages 1-10 map to 0, 11-20 to 1 and 21-30 to 2, and anything
		// else, such as tutorial stage 0, maps to 0; stage 15 gives 1.
		int Ground = 0;
		rendara01 = box01.GetComponent<MeshRenderer>();
		rendara02 = box02.GetComponent<MeshRenderer>();
		// Assigning through material gives each renderer its own material instance, so other
		// objects that share the asset keep their texture.
		rendara01.material.mainTexture = boxTexture[coler];
		rendara02.material.mainTexture = boxTexture[coler];

		//	どのワールドか判断し、ワールドによって壁、背景の画像を変える
		if (stagenumber > 0 && stagenumber <= 10) {
			Ground = 0;
		} else if(stagenumber > 10 && stagenumber <= 20){
			Ground = 1;
		} else if(stagenumber > 20 && stagenumber <= 30){
			Ground = 2;
		} else {
			Ground = 0;
		}

		groundrendara = ground.GetComponent<MeshRenderer>();
		groundrendara.material.mainTexture = groundTexture [Ground];

		skyBgrendara = skyBg.GetComponent<MeshRenderer>();
		skyBgrendara.material.mainTexture = skyBgTexture [Ground];
	}

	public void OnClickTreasurePushButton()
	{
		// These animators are fetched here rather than in Start, so they are first set by this
		// click or by the skip handlers.
		particleAnimator 	 = particle.GetComponent<Animator>();
		panelAnimator 		= panel.GetComponent<Animator>();
		boxOpenEfAnimator 	= boxOpenEf.GetComponent<Animator>();
		textGetAnimator 		= textGet.GetComponent<Animator>();
		blueBeltAnimator 	= blueBelt.GetComponent<Animator>();

		openText.SetActive (false);

		blueBelt.SetActive (true);
		particleAnimator.SetTrigger("particl_star");

		panelAnimator.SetTrigger("get_item_move");
		cameraAnimator.SetTrigger ("trasure_cam_get");
		kohaneAnimator.SetTrigger("kohane_open");
		boxInAnimator.SetTrigger ("box_open");
		boxOpenEfAnimator.SetTrigger ("box_open_ef");
		textGetAnimator.SetTrigger ("text_get");
		blueBeltAnimator.SetTrigger ("blue_belt");

		// Runs after the triggers in the same call, so the card contents are chosen while the
		// reveal animations start.
		DirectionInit();
	}

	public void OnClickSkipButton()
	{
		openTextAnimator = openText.GetComponent<Animator>();
		panelAnimator 		= panel.GetComponent<Animator>();
		magicCircleAnimator 	= magicCircle.GetComponent<Animator>();

		// The skip flags stay true once set; nothing in this class clears them.
		kohaneAnimator.SetBool("kohane_skip", true);
		openTextAnimator.SetBool("text_open_loop_skip", true);
		magicCircleAnimator.SetBool("magic_circle_skip", true);

		// Cuts preview and opening voices that may still be playing or delayed.
		yokokuAudioSource.Stop ();
		voiceInAudioSource.Stop ();

		circleEf.SetActive (false);
		skipButton.SetActive (false);

		// The third argument of Animator.Play is normalized time, where 1.0 is one clip length, so
		// 98.0 starts the state far past its end.
		panelAnimator.Play ( "button_in", 0, 98.0f);
		boxInAnimator.Play ( "treasure_box_in", 0, 80.0f);
		cameraAnimator.Play ("trasure_cam_find", 0, 120.0f);
	}

	public void OnClickSkipButtonTreasureOpen()
	{
		particleAnimator 	 = particle.GetComponent <Animator>();
		// icon must already be set by DirectionInit, which runs when the box is pushed.
		iconAnimator			= icon.GetComponent<Animator>();
		animator = panel.GetComponent<Animator>();
		//----------------
		//	SE
		audioSource = GetComponent<AudioSource>();
		// Stops the SE source from Start along with the preview and push voices.
		audioSource.Stop();
		yokokuAudioSource.Stop ();
		voiceTreasurePushAudioSource.Stop ();
		//----------------
		//	予告演出
		yokokuCutIn.SetActive (false);
		yokokuTobio.SetActive (false);
		yokokuBoxEf.SetActive (false);
		yokokuStar.SetActive (false);
		//----------------
		boxOpenEf.SetActive (false);
		textGet.SetActive (false);
		blueBelt.SetActive (false);
		//----------------
		skipButton.SetActive (false);
		//----------------
		kohaneAnimator.SetBool("kohane_open_loop_skip", true);
		particleAnimator.SetBool("particl_star_skip", true);
		// Normalized times 150.0 and 50.0 likewise land beyond the end of these states.
		cameraAnimator.Play ("treasure_cam_open",0,150.0f);
		iconAnimator.SetBool("icon_loop_skip", true);
		boxInAnimator.Play ( "box_open", 0, 50.0f);
		animator.SetBool("item_get_skip", true);
	}

	public void DirectionInit()
	{
		// All pending values are read first, because the end of this method deletes them from
		// SaveManager.
		int coler = SaveManager.loadBoxColor();
		//	戦利品の種類(大、中、小～異変、こはねの物真似)
		int itemkind = SaveManager.loadItemKind ();
		//	予告演出の種類
		int yokokukind = SaveManager.loadYokokuKind ();

		//	選択したステージの数を取得
		int stagenumber = SaveManager.loadSelectedStageNumber ();
		var itemRankStarImage = itemRankStar.GetComponent<Image>();
		var getItemImage = getItem.GetComponent<Image>();
		var getItemNameImage = getItemName.GetComponent<Image>();
		var getCostumeNameImage = getCostumeName.GetComponent<Image>();
		var getCostumeImage = getCostume.GetComponent<Image>();
		var getExpendItemNameImage = getExpendItemName.GetComponent<Image>();
		var getItemBgImage = getItemBg.GetComponent<Image>();
		var getItemBg02Image = getItemBg02.GetComponent<Image>();
		var getItemBg03Image = getItemBg03.GetComponent<Image>();

		//	チュートリアルの場合は、１のカード
		if (stagenumber == 0) {
			// Tutorial stage 0 borrows the assets and costume entry of stage 1.
			stagenumber = 1;
		}

		rendara01 = box01.GetComponent<MeshRenderer>();
		rendara02 = box02.GetComponent<MeshRenderer>();
		rendara01.material.mainTexture = boxTexture[coler];
		rendara02.material.mainTexture = boxTexture[coler];

		// Kinds 0 to 2 pick stage item suffix _01 to _03 with itemRank 0 to 2. Kind 3 is coins, 4
		// an expend item, 5 a costume, and anything else a kajitu item; kind 1 on stage 7 loads
		// takarabako_item_7_02.
		switch (itemkind) {
		case 0:
			itemRank = 0;
			item03.SetActive (true);

			itemRankStar.SetActive (true);
			getItem.SetActive (true);
			getItemName.SetActive (true);

			icon = item03;
			Sprite[] iconSprite00 = Resources.LoadAll<Sprite> ("Treasure/takarabako_item_" + stagenumber + "_01");
			Sprite[] iconSprite01 = Resources.LoadAll<Sprite> ("Treasure/ItemName/kohanebox_item_name_" + stagenumber + "_01");
			// Only element 0 of each loaded sprite set is used.
			if (iconSprite00 != null) {
				getItemImage.sprite = iconSprite00[0];
			}
			if (iconSprite01 != null) {
				getItemNameImage.sprite = iconSprite01[0];
			}
			// Stores this kind against the stage number.
			SaveManager.saveGetItemKind (stagenumber, 0);
			break;

		case 1:
			itemRank = 1;
			item03.SetActive (true);

			itemRankStar.SetActive (true);
			getItem.SetActive (true);
			getItemName.SetActive (true);

			icon = item03;
			Sprite[] iconSprite10 = Resources.LoadAll<Sprite> ("Treasure/takarabako_item_" + stagenumber + "_02");
			Sprite[] iconSprite11 = Resources.LoadAll<Sprite> ("Treasure/ItemName/kohanebox_item_name_" + stagenumber + "_02");
			if (iconSprite10 != null) {
				getItemImage.sprite = iconSprite10[0];
			}
			if (iconSprite11 != null) {
				getItemNameImage.sprite = iconSprite11[0];
			}
			SaveManager.saveGetItemKind (stagenumber, 1);
			break;

		case 2:
			itemRank = 2;
			item03.SetActive (true);

			itemRankStar.SetActive (true);
			getItem.SetActive (true);
			getItemName.SetActive (true);

			icon = item03;
			Sprite[] iconSprite20 = Resources.LoadAll<Sprite> ("Treasure/takarabako_item_" + stagenumber + "_03");
			Sprite[] iconSprite21 = Resources.LoadAll<Sprite> ("Treasure/ItemName/kohanebox_item_name_" + stagenumber + "_03");
			if (iconSprite20 != null) {
				getItemImage.sprite = iconSprite20[0];
			}
			if (iconSprite21 != null) {
				getItemNameImage.sprite = iconSprite21[0];
			}
			SaveManager.saveGetItemKind (stagenumber, 2);
			break;

		case 3:
			itemRank = 0;
			coinIcon.SetActive (true);
			item02.SetActive (true);
			icon = item02;
			// The coin count comes from SaveManager, and GetCoin builds 3 or 4 digits from it on
			// first use.
			getCoin = panel.GetComponent<GetCoin> ();
			getCoin.SetValue (SaveManager.loadGetCoinNum ());
			break;

		case 4:
			itemRank = 0;
			item04.SetActive (true);
			getExpendItemName.SetActive (true);
			getItem.SetActive (true);
			getItemName.SetActive (true);

			icon = item04;
			//ミナトのカード関係

			Sprite[] iconSprite40 = Resources.LoadAll<Sprite> ("Treasure/playitem0" + SaveManager.loadLotExpendItem());
			// Expend item id n picks playitem0n, stage_select_item_kouka_0n and item_name_0n, so
			// id 2 loads Treasure/playitem02.
			Sprite[] iconSprite41 = Resources.LoadAll<Sprite> ("Treasure/stage_select_item_kouka_0" + SaveManager.loadLotExpendItem());
			Sprite[] iconSprite42 = Resources.LoadAll<Sprite> ("Treasure/ItemName/item_name_0" + SaveManager.loadLotExpendItem());

			// Sets the name box width for the id before its sprites are assigned.
			SizeChange ();

			if (iconSprite40 != null) {
				getItemImage.sprite = iconSprite40 [0];
			}
			if (iconSprite41 != null) {
				getExpendItemNameImage.sprite = iconSprite41 [0];
			}
			if (iconSprite42 != null) {
				getItemNameImage.sprite = iconSprite42 [0];
			}
			break;

		case 5:
			itemRank = 0;
			item01.SetActive (true);

			getCostume.SetActive (true);
			getCostumeName.SetActive (true);

			icon = item01;
			// The costume id comes from stageGetCostumeTable, and the same id is saved as
			// obtained.
			Sprite[] iconSprite50 = Resources.LoadAll<Sprite> ("CostumeIcon/room_costume_icon_" + stageGetCostumeTable [stagenumber]);
			Sprite[] iconSprite51 = Resources.LoadAll<Sprite> ("CostumeName/room_costume_name_" + stageGetCostumeTable [stagenumber]);
			if (iconSprite50 != null) {
				getCostumeImage.sprite = iconSprite50[0];
			}
			if (iconSprite51 != null) {
				getCostumeNameImage.sprite = iconSprite51[0];
			}
			//セーブ処理のほう
			SaveManager.saveGetCostume (stageGetCostumeTable [stagenumber]);
			break;

		default:
			itemRank = 0;
			item03.SetActive (true);
			icon = item03;
			// Stages 1 to 9 are zero-padded. Stage 5 loads takarabako_item_05_kajitu_01, and stage
			// 12 loads takarabako_item_12_kajitu_01.
			if (stagenumber > 0 && stagenumber < 10) {
				Sprite[] iconSprite60 = Resources.LoadAll<Sprite> ("Treasure/takarabako_item_0" + stagenumber + "_kajitu_01");
				if (iconSprite60 != null) {
					getItemImage.sprite = iconSprite60 [0];
				}
			} else {
				Sprite[] iconSprite60 = Resources.LoadAll<Sprite> ("Treasure/takarabako_item_" + stagenumber + "_kajitu_01");
				if (iconSprite60 != null) {
					getItemImage.sprite = iconSprite60 [0];
				}
			}
			// Saved as kind 0, like the rank-0 stage item.
			SaveManager.saveGetItemKind (stagenumber, 0);
			break;
		}
		//カードの色
		int cardcoler = itemkind;
		//コハネの物真似はコインのカードにする
		if (cardcoler == 4) {
			// Kind 4 shares the coin card. As a result, kinds 3 and 4 both use suffix 03, and kind
			// 5 loads takarabako_popup_mul_05.
			cardcoler = 3;
		}

		// The star sprite is set even for kinds whose star object stays hidden.
		itemRankStarImage.sprite = itemRankSprite[itemRank];

		Sprite[] cardSprite = Resources.LoadAll<Sprite>("Treasure/Card/takarabako_popup_mul_0"+ cardcoler );
		if (cardSprite != null) {
			getItemBgImage.sprite = cardSprite [0];
		}

		Sprite[] cardSprite2 = Resources.LoadAll<Sprite> ("Treasure/Card/takarabako_popup_nml_0"+ cardcoler );
		if (cardSprite2 != null) {
			getItemBg02Image.sprite = cardSprite2 [0];
		}

		// Coin and expend cards use mul_03 as the third layer; all others use the shared add_com
		// image.
		if (cardcoler == 3 | cardcoler == 4) {
			Sprite[] cardSprite3 = Resources.LoadAll<Sprite> ("Treasure/Card/takarabako_popup_mul_03");
			if (cardSprite3 != null) {
				getItemBg03Image.sprite = cardSprite3 [0];
			}
		} else {
			Sprite[] cardSprite3 = Resources.LoadAll<Sprite> ("Treasure/Card/takarabako_popup_add_com");
			if (cardSprite3 != null) {
				getItemBg03Image.sprite = cardSprite3 [0];
			}
		}


		//----------------	予告演出の種類
		switch (yokokukind) {
			// Kind 0 shows no preview and kind 1 only the box effect. Kinds 2 to 4 show an object
			// plus a voice that starts 2.5 seconds later.
			case 0:
				//	演出なし
				break;
			case 1:
				//	ボックス演出のみ
				yokokuBoxEf.SetActive (true);
				break;
			case 2:
				//	星表示
				yokokuStar.SetActive (true);
				yokokuAudioSource.clip = yokokutVoice[0];
				yokokuAudioSource.PlayDelayed( 2.5f );
				break;
			case 3:
				//	シルエットのみ
				yokokuTobio.SetActive (true);
				yokokuAudioSource.clip = yokokutVoice[1];
				yokokuAudioSource.PlayDelayed( 2.5f );
				break;
			case 4:
				//	シルエット、カットイン
				yokokuCutIn.SetActive (true);
				yokokuAudioSource.clip = yokokutVoice[2];
				yokokuAudioSource.PlayDelayed( 2.5f );
				break;
			default:
				break;
		}

		// These pending values are consumed here, once per opened box.
		SaveManager.deletBoxColor();
		SaveManager.deletItemKind();
		SaveManager.deletYokokuKind ();
		//---------------------------
		//	必殺アイテム
		SaveManager.deletExpendItem ();
		//---------------------------
	}

	public void OnClickOKButton() {
		int stagenumber = SaveManager.loadSelectedStageNumber ();
		// Only OnClickTreasurePushButton or OnClickSkipButton sets panelAnimator, so one of them
		// must have run.
		animator = panelAnimator.GetComponent<Animator> ();
		// Stage 30 uses its own trigger; all other stages set the isOkButton flag.
		if (stagenumber == 30) {
			animator.SetTrigger ("isOkButton_stage30");
		} else {
			animator.SetBool ("isOkButton", true);
		}
	}

	public void OnClickReturnWorldButton() {
		StartCoroutine (LoadSceneWorld ());
	}

	IEnumerator LoadSceneWorld() {
		// The loading overlay covers the wait and is hidden on activation.
		NowLoadingSimple.Show();
		var asyncState = SceneManager.LoadSceneAsync("SceneWorld");
		// While activation is held, Unity stops progress at 0.9 until activation is allowed, and
		// the loop waits for that point.
		asyncState.allowSceneActivation = false;

		while (asyncState.progress < 0.9f)
		{
			yield return null;
		}

		// Keeps the overlay up for one more second before switching scenes.
		yield return new WaitForSeconds(1);

		asyncState.allowSceneActivation = true;
		NowLoadingSimple.Hide();
		yield return asyncState;
	}

	public void OnClickNextStageButton() {						//次へボタンを押したら

		// Scenario id 0 means no scenario window opens.
		int scenario= 0;
		int stagenumber = SaveManager.loadSelectedStageNumber ();
		//	ここでステージ選択値を+1に変える
		if (stagenumber <= 0) {
			// Stage 0 or below counts as 1, so the next stage is at least 2.
			stagenumber = 1;
		}

		stagenumber++;

		// Capped at 30, so from stage 30 the dialog shows 30 again.
		if (stagenumber > 30) {
			stagenumber = 30;
		}


		// Scenario windows open when the next stage is 6, 11, 16, 21 or 26, with ids 2 to 6.
		// Finishing stage 5 gives stage 6 and Scenario/scenario_02.
		if (stagenumber == 1) {
			scenario = 1;
			StageScenarioOpen (scenario);
			audioSource.clip = audioClip [1];
			audioSource.Play ();
		} else if (stagenumber == 6) {
			scenario = 2;
			StageScenarioOpen (scenario);
			audioSource.clip = audioClip [1];
			audioSource.Play ();
		} else if (stagenumber == 11) {
			scenario = 3;
			StageScenarioOpen (scenario);
			audioSource.clip = audioClip [1];
			audioSource.Play ();
		} else if (stagenumber == 16) {
			scenario = 4;
			StageScenarioOpen (scenario);
			audioSource.clip = audioClip [1];
			audioSource.Play ();
		} else if (stagenumber == 21) {
			scenario = 5;
			StageScenarioOpen (scenario);
			audioSource.clip = audioClip [1];
			audioSource.Play ();
		} else if (stagenumber == 26) {
			scenario = 6;
			StageScenarioOpen (scenario);
			audioSource.clip = audioClip [1];
			audioSource.Play ();
		}

		// The stage select dialog opens for the new stage whether or not a scenario window did.
		stageSelectDialog.Show (stagenumber);
	}

	IEnumerator LoadScenePlay() {
		// Waits one second before loading and two seconds after, with no loading overlay.
		yield return new WaitForSeconds(1);

		var asyncState = SceneManager.LoadSceneAsync("ScenePlayingGame");
		asyncState.allowSceneActivation = false;

		while (asyncState.progress < 0.9f)
		{
			yield return null;
		}

		yield return new WaitForSeconds(2);

		asyncState.allowSceneActivation = true;
		yield return asyncState;
	}

	public void OnClickRetryButton() {
		// Started by name, so the coroutine must keep the exact name LoadScenePlay.
		StartCoroutine("LoadScenePlay");
	}


	private void StageScenarioOpen(int num=0){
		scenarioImage = ScenarioObj.GetComponent<Image> ();
		scenarioAnimator = ScenarioWindowObj.GetComponent<Animator> ();

		ScenarioWindowObj.SetActive (true);

		// num 3 loads Scenario/scenario_03.
		Sprite[] iconSprite = Resources.LoadAll<Sprite> ("Scenario/scenario_0"+ num );
		scenarioImage.sprite = iconSprite [0];
		scenarioAnimator.SetTrigger ("scenario_open");
	}

	public void ScenarioClose(){
		//---------------
		ScenarioWindowObj.SetActive (false);
		ScenarioObj.SetActive (false);
		// Calls the tutorial window found at Start.
		tutorialWindow.ScenarioVoice();

		//---------------
		// 	SE
		audioSource.clip = audioClip [1];
		// Slot 1 stays assigned, so the scenario SE is stopped and left loaded.
		audioSource.Stop ();
		//---------------
	}



	private void SizeChange () {
		int Id = SaveManager.loadLotExpendItem ();
		// Only expend item 1 gets a width of 209 pixels. Every other id, including unknown ones,
		// gets 300, and the height is always 32.
		switch (Id) {
		case 0:
			//	戦艦のアイテム名
			expemdItemNameSize.sizeDelta = new Vector2( 300, 32 );
			break;
		case 1:
			// 	戦闘機のアイテム名
			expemdItemNameSize.sizeDelta = new Vector2( 209, 32);
			break;
		case 2:
			//HPmax
			expemdItemNameSize.sizeDelta = new Vector2( 300, 32);
			break;
		case 3:
			//	ジルコント
			expemdItemNameSize.sizeDelta = new Vector2( 300, 32);
			break;
		default:
			expemdItemNameSize.sizeDelta = new Vector2( 300, 32);
			break;
		}
	}
}
