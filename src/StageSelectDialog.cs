/*
 * Fills and animates a dialog for one stage. Show stores the stage number, loads that stage's
 * saved record and fills the score, best time, rank badge, costume images, thumbnail and item
 * counts, then fires the "In" trigger. The stored number is what the rank-provision button and
 * both start handlers act on, so Show must run before them. The start handlers save the chosen map
 * name, number and kind, use up the item held in WorldItemSelect.itemKind, and play a random entry
 * voice. They then run LoadPlayScene, which destroys the world backgrounds and switches to
 * "ScenePlayingGame".
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;


/// <summary>
/// ステージ選択画面のダイアログ
/// </summary>
public class StageSelectDialog : MonoBehaviour
{
    /// <summary>
    /// Shows the stage number passed to Show.
    /// </summary>
    [SerializeField]
    PictureNumber numberLabel;

    #region レコード情報
    /// <summary>
    /// Filled from record.totalScore of the saved record.
    /// </summary>
    [SerializeField]
    PictureNumber bestScore;

    /// <summary>
    /// Minutes part of the best time; record.time is in seconds.
    /// </summary>
    [SerializeField]
    PictureNumber bestTimeMin;

    [SerializeField]
    PictureNumber bestTimeSecond;

    /// <summary>
    /// Hundredths of a second, taken from the milliseconds divided by 10.
    /// </summary>
    [SerializeField]
    PictureNumber bestTimeThird;

    /// <summary>
    /// Each item counter is refreshed from SaveManager on every Show, so counts used on an earlier
    /// start are current.
    /// </summary>
    [SerializeField]
    ItemPictureNumber itemTDrink;

    [SerializeField]
    ItemPictureNumber itemUpTimer;

    [SerializeField]
    ItemPictureNumber itemStand;

    [SerializeField]
    ItemPictureNumber itemCoinWorld;


    [SerializeField]
    Image clearRankIcon;

    /// <summary>
    /// Indexed 0 to 4 for ranks S, A, B, C, D, so it needs at least five sprites.
    /// </summary>
    [SerializeField]
    Sprite[] rankSprites;

    private Animator animator;
    AudioSource audioSource;
    #endregion

    /// <summary>
    /// One clip is picked at random on each start, so the array needs at least one entry.
    /// </summary>
    [SerializeField] AudioClip[] voiceEnter; // 入った時のセリフ

    [SerializeField]
    StageSelectDialogRankProvision rankProvision;


    /// <summary>
    /// 選択されたステージの番号
    /// </summary>
    int number = 1;

    /// <summary>
    /// Only element 0 is ever assigned, from the stage's "_0" thumbnail.
    /// </summary>
    [SerializeField]
    Image[] thumbnails;

    public GameObject window;
    public GameObject costumeKind;
    public  GameObject costumeName;
    public GameObject alreadyGetCostume;
    public GameObject loading;

    private Image costumeKindImage;
	private Image costumeNameImage;

    public GameObject grass;
    public GameObject desert;
    public GameObject volcano;

    public GameObject[] destroyObj;

    public GameObject worldName;
    private Image worldNameImage;
    /// <summary>
    /// Index 0, 1 and 2 are used for stages 1-10, 11-20 and 21-30.
    /// </summary>
    public Sprite[] worldNameSprite;

    public GameObject sceneWorldObject;
    private SceneWorld sceneWorld;

    /// <summary>
    /// Shown only when stage 30 is displayed.
    /// </summary>
    public GameObject stage30Thumnail;

	// Use this for initialization
	void Start ()
    {
        // Start caches every component that Show and the handlers use, so calling Show before
        // Start runs would hit null references.
        worldNameImage = worldName.GetComponent<Image>();

		animator = gameObject.GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        costumeKindImage = costumeKind.GetComponent<Image>();
		costumeNameImage = costumeName.GetComponent<Image>();
    }

    /// <summary>
    /// ステージ表示処理
    /// </summary>
    public void Show(int stageNumber)
    {
        // Kept for OnClickRankProvisionShowButton and the start handlers, which act on the last
        // stage shown.
        number = stageNumber;

        // Picks the world title by range; for example, stage 14 uses worldNameSprite[1]. A number
        // outside 1 to 30 leaves the previous title in place.
        if (number > 0 && stageNumber <= 10)
        {
            worldNameImage.sprite = worldNameSprite[0];
        }
        else if (number > 10 && stageNumber <= 20)
        {
            worldNameImage.sprite = worldNameSprite[1];
        }
        else if(number > 20 && stageNumber <= 30)
        {
            worldNameImage.sprite = worldNameSprite[2];
        }

        numberLabel.SetValue(stageNumber);
        StagePlayRecord record = SaveManager.loadStageRecord(stageNumber);
        bestScore.SetValue(record.totalScore);

        // Example: record.time 83.456 gives 1 minute, 23 seconds and 456 ms, shown as 45
        // hundredths after integer division.
        TimeSpan ts = TimeSpan.FromSeconds(record.time);
        bestTimeMin.SetValue(ts.Minutes);
        bestTimeSecond.SetValue(ts.Seconds);
        bestTimeThird.SetValue(ts.Milliseconds / 10);

		//コスチュームの画像を表示
		Sprite[] icon = Resources.LoadAll<Sprite>("CostumeIcon/room_costume_icon_" + TreasureButton.stageGetCostumeTable[stageNumber]);
		// Both resource paths end in the costume id from TreasureButton.stageGetCostumeTable for
		// this stage, and only the first sprite of each sheet is used.
		Sprite[] costumeName = Resources.LoadAll<Sprite>("CostumeName/room_costume_name_" + TreasureButton.stageGetCostumeTable[stageNumber]);
        if (icon != null)
        {
			costumeKindImage.sprite = icon[0];
        }
        if(costumeName != null)
        {
			costumeNameImage.sprite = costumeName[0];

        }

        //入手済みだった時のスプライト処理
		if (!SaveManager.loadGetCostume(TreasureButton.stageGetCostumeTable[stageNumber]))
        {
            // The "already got" badge shows only when SaveManager reports the stage's costume as
            // obtained.
            alreadyGetCostume.SetActive(false);
		}
        else
        {
			alreadyGetCostume.SetActive(true);

		}


        // The default case below makes the icon fully transparent. Resetting it to opaque white
        // here keeps a cleared stage's badge visible after an uncleared stage was shown.
        clearRankIcon.color = Color.white;

        // Rank2String output picks the badge; any other value, such as the empty string
        // StageSymbol treats as not cleared, hides it through alpha 0.
        switch(StagePlayRecord.Rank2String(record.rank))
        {
            case "S":
                clearRankIcon.sprite = rankSprites[0];
                break;
            case "A":
                clearRankIcon.sprite = rankSprites[1];
                break;
            case "B":
                clearRankIcon.sprite = rankSprites[2];
                break;
            case "C":
                clearRankIcon.sprite = rankSprites[3];
                break;
            case "D":
                clearRankIcon.sprite = rankSprites[4];
                break;
            default:
                clearRankIcon.color = new Color(1,1,1,0);
                break;
        }

        if (stageNumber == 30)
        {
            stage30Thumnail.SetActive(true);
        }
        else
        {
            stage30Thumnail.SetActive(false);
        }

        // Example: stage 7 loads "StageThumbnail/thumbnail_stage_7_0".
        Sprite[] spt = Resources.LoadAll<Sprite>("StageThumbnail/thumbnail_stage_" + stageNumber + "_" + 0);

        if (spt != null)
        {

            thumbnails[0].sprite = spt[0];

        }

  

        // The window object is turned off for the first stage of each group of five (1, 6, 11, 16,
        // 21, 26); this class never turns it back on.
        if (stageNumber == 1 || stageNumber == 6 || stageNumber == 11 || stageNumber == 16 || stageNumber == 21 || stageNumber == 26)
        {
            window.SetActive(false);
        }

		// Moves the dialog back to its parent's origin before the "In" animation plays.
		transform.localPosition = new Vector3(0, 0, 0);
        animator.SetTrigger("In");


        itemTDrink.SetValue(SaveManager.loadUpTDrink());
        itemUpTimer.SetValue(SaveManager.loadHopupTimer());
        itemStand.SetValue(SaveManager.loadStand());
        itemCoinWorld.SetValue(SaveManager.loadCoinWorld());
    }

    /// <summary>
    /// Only fires the "Out" trigger; number keeps the last shown stage.
    /// </summary>
    public void Hide()
    {
        animator.SetTrigger("Out");
    }

    public void OnClickCloseButton()
    {
        Hide();
    }



    public void OnClickRankProvisionShowButton()
    {
        // Passes the stage number stored by the last Show.
        rankProvision.Show(number);
    }

    // ゲーム開始
    public void OnClickStartButton()
    {

        // Index is number - 1, so stage 1 maps to "mapData1"; a number outside 1 to 30 throws
        // IndexOutOfRangeException.
        string[] stageTable = new string[] { "mapData1", "mapData2", "mapData3", "mapData4", "mapData5",
                                             "mapData6", "mapData7", "mapData8", "mapData9", "mapData10",
                                             "mapData11", "mapData12", "mapData13", "mapData14", "mapData15",
                                             "mapData16", "mapData17", "mapData18", "mapData19", "mapData20",
                                             "mapData21", "mapData22", "mapData23", "mapData24", "mapData25",
                                             "mapData26", "mapData27", "mapData28", "mapData29", "mapData30" };


        SaveManager.saveSelectedStage(stageTable[number - 1]);

        SaveManager.saveSelectedStageNumber(number);
        // The stage kind is saved from the same stage number.
        SaveManager.saveStageKind(number); //ステージ種類保存

        audioSource.clip = voiceEnter[UnityEngine.Random.Range(0, voiceEnter.Length)];
        audioSource.Play();

        // Only this handler looks up SceneWorld and calls ScrollPosSave; the next-stage variant
        // skips both.
        sceneWorld = sceneWorldObject.GetComponent<SceneWorld>();
        sceneWorld.ScrollPosSave();

        // Values 1 to 4 are the ones set by the WorldItemSelect buttons. Each case first calls the
        // matching saveGetSelect and then the matching saveMinus, and 0 means no item, so nothing
        // is used up.
        switch (WorldItemSelect.itemKind)
        {
            case 1://TDrink
                SaveManager.saveGetSelectUpTDrink();
                SaveManager.saveMinusUpTDrink();

                break;
            case 2://アップタイマー（upTimer）
                SaveManager.saveGetSelectHopupTimer();
                SaveManager.saveMinusHopupTimer();

                break;
            case 3://アゲアゲスタンド
                SaveManager.saveGetSelectStand();
                SaveManager.saveMinusStand();

                break;
            case 4://コイン１００
                SaveManager.saveGetSelectCoinWorld();
                SaveManager.saveMinusCoinWorld();

                break;
            default:
                break;
        }

        // Starts the coroutine by name, so renaming LoadPlayScene would break this call without a
        // compile error.
        StartCoroutine("LoadPlayScene");

    }

    //ゲーム開始（次に進んだ時用）
    public void OnClickStartButtonNextStage()
    {

		// Same steps as OnClickStartButton, without the SceneWorld scroll-position save.
		string[] stageTable = new string[] { "mapData1", "mapData2", "mapData3", "mapData4", "mapData5",
											 "mapData6", "mapData7", "mapData8", "mapData9", "mapData10",
											 "mapData11", "mapData12", "mapData13", "mapData14", "mapData15",
											 "mapData16", "mapData17", "mapData18", "mapData19", "mapData20",
											 "mapData21", "mapData22", "mapData23", "mapData24", "mapData25",
											 "mapData26", "mapData27", "mapData28", "mapData29", "mapData30" };


        SaveManager.saveSelectedStage(stageTable[number - 1]);

        SaveManager.saveSelectedStageNumber(number);
        SaveManager.saveStageKind(number); //ステージ種類保存

        audioSource.clip = voiceEnter[UnityEngine.Random.Range(0, voiceEnter.Length)];
		audioSource.Play();

        // Same item consumption as in OnClickStartButton.
        switch (WorldItemSelect.itemKind)
        {
            case 1://TDrink
                SaveManager.saveGetSelectUpTDrink();
                SaveManager.saveMinusUpTDrink();

                break;
            case 2://アップタイマー（upTimer）
                SaveManager.saveGetSelectHopupTimer();
                SaveManager.saveMinusHopupTimer();

                break;
            case 3://アゲアゲスタンド
                SaveManager.saveGetSelectStand();
                SaveManager.saveMinusStand();

                break;
            case 4://コイン１００
                SaveManager.saveGetSelectCoinWorld();
                SaveManager.saveMinusCoinWorld();

                break;
            default:
                break;
        }

        StartCoroutine("LoadPlayScene");

    }

    /// <summary>
    /// Timeline: wait 1 s, destroy the world backgrounds and the loading object, wait 1 s, then
    /// load the play scene with activation held back. After loading, it waits 2 more seconds and
    /// only then activates the scene, so at least four seconds pass after a click.
    /// </summary>
    IEnumerator LoadPlayScene()
    {

        yield return new WaitForSeconds(1.0f);

        Destroy(grass);
        Destroy(desert);
        Destroy(volcano);
    	Destroy(loading);

        yield return new WaitForSeconds(1.0f);


        //遷移先のシーンをロードして取得
        AsyncOperation async = Application.LoadLevelAsync("ScenePlayingGame");

        //ロードしたシーンをすぐに表示するか否か
        async.allowSceneActivation = false;

        //シーンのロードが終わるまでループ
        while (async.progress < 0.9f)
        {
            // Checks progress again once per frame.
            yield return null;
        }

        //2秒待つ
        yield return new WaitForSeconds(2f);

        //ロード完了したシーンに自動で切り替え
        async.allowSceneActivation = true;

        //シーンの切り替えが終わるまで待つ
        yield return async;


    }



}
