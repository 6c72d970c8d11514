/*
 * Same tutorial and scenario window flow as the first-stage window, but one AudioSource on this
 * object plays both page and chapter narration, and every page clip is loaded from Resources by
 * path. VoiceScenario does not use the chapter stored by Stage1ScenarioOpen. It derives the
 * chapter from the saved selected stage through ScenarioNum and writes it back to the static
 * scenarioNum, which closing then uses to stop that chapter's coroutine by name. Closing and
 * ScenarioVoice set the volume to 0 instead of stopping the source, and PlayVoice and
 * VoiceScenario restore it to 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/**
 * チュートリアルウインドウ
 */
public class TutorialWindowNextStage : MonoBehaviour {

	//ページ番号
	private int pageNumber;

	private Animator animator;

	[SerializeField]
	private GameObject[] pages;

    //音声を再生したかどうか
    private bool[] playedVoice = new bool[6];

    /// <summary>
    /// This one source plays both page and chapter narration, so starting either cuts off the
    /// other's clip. Its volume also serves as the mute switch.
    /// </summary>
    private AudioSource audioSouce;         //オーディオソース

    public GameObject ScenarioWindowObj;    //シナリオウインドウ
    public GameObject ScenarioObj;          //シナリオ

    private Image scenarioImage;            //シナリオ画像
    private Animator scenarioAnimator;      //シナリオのアニメーション

	/// <summary>
	/// Static and reset to 0 in Start. Stage1ScenarioOpen sets it, and VoiceScenario overwrites it
	/// from the saved stage.
	/// </summary>
	private static int scenarioNum = 0;

    void Start()
    {
        //アニメーター取得
        animator = GetComponent<Animator>();
        audioSouce = GetComponent<AudioSource>();

		scenarioNum = 0;

        //ページ初期化
        pageNumber = 0;
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == pageNumber);
            playedVoice[i] = false;
        }
    }

    //シナリオを開く処理
    public void Stage1ScenarioOpen(int num = 0)
    {
        scenarioImage = ScenarioObj.GetComponent<Image>();
        scenarioAnimator = ScenarioWindowObj.GetComponent<Animator>();
		// Stored before the seen check, so closing still stops this chapter's narration and chains
		// to the tutorial even when the method returns early.
		scenarioNum = num;

        //開く
        ScenarioWindowObj.SetActive(true);

        //シナリオを見ていたら終了
		if (SaveManager.loadPlayedScenarioInWorld (num)) {
			// For a chapter already seen, the window stays active without an image or the open
			// animation.
			return;
		}

        //シナリオ用画像を開く
        Sprite[] sprites = Resources.LoadAll<Sprite>("Scenario/scenario_0" + num);
        // For num 2 the path is Scenario/scenario_02; only the first sprite found is shown.
        scenarioImage.sprite = sprites[0];
        scenarioAnimator.SetTrigger("scenario_open");
    }

    //シナリオを閉じる処理
    public void Stage1ScenarioClose(bool isInWorld = false)
    {
        ScenarioWindowObj.SetActive(false);
        ScenarioObj.SetActive(false);
        // The source is muted instead of stopped, and PlayVoice and VoiceScenario set the volume
        // back to 1. The chapter's narration is stopped so its later lines cannot follow.
        audioSouce.volume = 0;
        StopCoroutine ("PlayVoiceScenario0" + scenarioNum);

		// Only chapter 1 chains into the tutorial, passing isInWorld so it is shown once per save.
		if (scenarioNum == 1) {
			Open (isInWorld);
		}

    }

    //チュートリアルを開く処理
    public void Open(bool isInWorld = false)
    {
        // Resets the page and all played flags before the seen check, so reopening starts at page
        // 0 with narration playable again.
        pageNumber = 0;
        for (int i = 0; i < pages.Length; i++)
        {
            playedVoice[i] = false;
        }
        if (isInWorld) {
            // In the world, the tutorial shows only the first time: the saved flag is checked,
            // then set before showing.
            if (SaveManager.loadPlayedTutorialInWorld ()) {
				return;
			}
			SaveManager.savePlayedTutorialInWorld ();
		}

        Flip();
        animator.SetTrigger("Open");
    }

    //チュートリアルを閉じる処理
    public void Close()
    {
        animator.SetTrigger("Close");
        // Stopping every page coroutine keeps a pending second line from starting after close.
        StopCoroutine("PlayVoiceP1");
        StopCoroutine("PlayVoiceP2");
        StopCoroutine("PlayVoiceP3");
        StopCoroutine("PlayVoiceP4");
        audioSouce.Stop();
    }

    //進む
    public void FlipForward()
    {
        // Neither flip clamps the page. Out of range, Flip hides every page and plays nothing.
        pageNumber++;
        Flip();
    }

    //戻る
    public void FlipBack()
    {
        pageNumber--;
        Flip();
    }

    //ページ処理
    private void Flip()
    {
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(i == pageNumber);
            if (i == pageNumber)
            {
                // Stopping all page coroutines and the source first keeps the previous page's
                // delayed second line from cutting in.
                StopCoroutine("PlayVoiceP1");
                StopCoroutine("PlayVoiceP2");
                StopCoroutine("PlayVoiceP3");
                StopCoroutine("PlayVoiceP4");
                audioSouce.Stop();
                PlayVoice(i);
            }
        }
    }

    //読み上げ音声
    private void PlayVoice(int page)
    {
        // Unmutes whatever the close or ScenarioVoice silenced. This runs on every flip, even for
        // a page whose narration already played.
        audioSouce.volume = 1;

        // Each page narrates once per Open. Pages past index 3 match no case and stay silent.
        if (!playedVoice[page])
        {
            switch (page)
            {
                case 0:
                    StartCoroutine("PlayVoiceP1");
                    break;
                case 1:
                    StartCoroutine("PlayVoiceP2");
                    break;
                case 2:
                    StartCoroutine("PlayVoiceP3");
                    break;
                case 3:
                    StartCoroutine("PlayVoiceP4");
                    break;
            }
        }
    }

    //ボイス1
    private IEnumerator PlayVoiceP1()
    {
        // The flag is set when the coroutine starts, so stopping it midway still counts the page
        // as heard.
        playedVoice[0] = true;
        // The clip is loaded from Resources each time the page narrates, and the first clip at the
        // path is used.
        AudioClip[] twac00 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0003");
        if (twac00 != null) {
			audioSouce.clip = twac00 [0];
		}
        audioSouce.Play();
        yield return null;
    }

    //ボイス2
    private IEnumerator PlayVoiceP2()
    {
        playedVoice[1] = true;

		AudioClip[] twac01 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0007");
		if (twac01 != null) {
			audioSouce.clip = twac01 [0];
		}
		audioSouce.Play ();
		// The second clip replaces the first after a fixed 3 s, whatever the first clip's length.
		yield return new WaitForSeconds (3.0f);

		AudioClip[] twac02 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0009_B");
		if (twac02 != null) {
			audioSouce.clip = twac02 [0];
		}
		audioSouce.Play ();

        yield return null;
    }

    //ボイス3
    private IEnumerator PlayVoiceP3()
    {
        playedVoice[2] = true;

		AudioClip[] twac03 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0010_B");
		if (twac03 != null) {
			audioSouce.clip = twac03 [0];
		}
		audioSouce.Play ();
		yield return new WaitForSeconds (4.0f);

		AudioClip[] twac04 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0011_B");
		if (twac04 != null) {
			audioSouce.clip = twac04 [0];
		}
		audioSouce.Play ();

        yield return null;
    }

    //ボイス4
    private IEnumerator PlayVoiceP4()
    {
        playedVoice[3] = true;
		AudioClip[] twac05 = Resources.LoadAll<AudioClip>("Voice/Hop/hop2_014");    //ほっぷボイス
		if (twac05 != null) {
			audioSouce.clip = twac05 [0];
		}
		audioSouce.Play();

		yield return new WaitForSeconds (4.0f);

		AudioClip[] twac06 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0019");    //トビオボイス
		if (twac06 != null) {
			audioSouce.clip = twac06 [0];
		}
		audioSouce.Play();

        yield return null;
    }

    //シナリオのボイス
    public void VoiceScenario()
    {
        // Unmutes first, because ScenarioVoice and closing only drop the volume to 0.
        audioSouce.volume = 1;

		// The chapter comes from the saved stage, not from Stage1ScenarioOpen. A stage that starts
		// no chapter writes 0 here, so nothing plays, and a later close stops nothing.
		scenarioNum = ScenarioNum();

		switch (scenarioNum) {
		case 0:
			break;
		case 1:
			StartCoroutine ("PlayVoiceScenario01");
			break;
		case 2:
			StartCoroutine ("PlayVoiceScenario02");
			break;
		case 3:
			StartCoroutine ("PlayVoiceScenario03");
			break;
		case 4:
			StartCoroutine ("PlayVoiceScenario04");
			break;
		case 5:
			StartCoroutine ("PlayVoiceScenario05");
			break;
		case 6:
			StartCoroutine ("PlayVoiceScenario06");
			break;
		}

    }

	//現在のシナリオ番号
	private int ScenarioNum(){

		// The +1 turns the saved number into the stage values compared below. Chapters begin every
		// five stages: 1→1, 6→2, 11→3, 16→4, 21→5, 26→6, and any other stage gives 0. For example,
		// saved 10 gives stage 11, which gives chapter 3.
		int stageNum = SaveManager.loadSelectedStageNumber() + 1;
		// This local hides the static field of the same name; the field changes only when the
		// caller assigns the result.
		int scenarioNum = 0;

		if (stageNum == 1) {
			scenarioNum = 1;
		}else if (stageNum == 6)
		{
			scenarioNum = 2;
		}else if (stageNum == 11)
		{
			scenarioNum = 3;
		}else if (stageNum == 16)
		{
			scenarioNum = 4;
		}else if (stageNum == 21)
		{
			scenarioNum = 5;
		}else if (stageNum == 26)
		{
			scenarioNum = 6;
		}

		return scenarioNum;
	}

	//シナリオ１のサウンド
	private IEnumerator PlayVoiceScenario01(){

		AudioClip[] ac00 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_026");    //こはねボイス
		if (ac00 != null) {
			audioSouce.clip = ac00 [0];
		}
		audioSouce.Play();

		// The waits are fixed, so a longer first clip is cut off when the next one plays on the
		// same source.
		yield return new WaitForSeconds(4.0f);

		AudioClip[] ac01 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_057");    //こはねボイス
		if (ac01 != null) {
			audioSouce.clip = ac01 [0];
		}
		audioSouce.Play();

		yield return null;
	}

	//シナリオ２のサウンド
	private IEnumerator PlayVoiceScenario02(){

		AudioClip[] ac02 = Resources.LoadAll<AudioClip>("Voice/Hop/hop_0016_B");    //ほっぷボイス
		if (ac02 != null) {
			audioSouce.clip = ac02 [0];
		}
		audioSouce.Play();

		yield return new WaitForSeconds(3.0f);

		AudioClip[] ac03 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_058");    //こはねボイス
		if (ac03 != null) {
			audioSouce.clip = ac03 [0];
		}
		audioSouce.Play();

		yield return new WaitForSeconds(4.0f);

		AudioClip[] ac04 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi2_011");    //トビオボイス
		if (ac04 != null) {
			audioSouce.clip = ac04 [0];
		}
		audioSouce.Play();

		yield return null;
	}

	//シナリオ３のサウンド
	private IEnumerator PlayVoiceScenario03(){

		AudioClip[] ac05 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_059");    //こはねボイス
		if (ac05 != null) {
			audioSouce.clip = ac05 [0];
		}
		audioSouce.Play();

		yield return new WaitForSeconds(3.0f);

		AudioClip[] ac06 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0020");    //トビオボイス
		if (ac06 != null) {
			audioSouce.clip = ac06 [0];
		}
		audioSouce.Play();

		yield return new WaitForSeconds(4.0f);

		AudioClip[] ac07 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi2_007");    //トビオボイス
		if (ac07 != null) {
			audioSouce.clip = ac07 [0];
		}
		audioSouce.Play();

		yield return null;
	}

	//シナリオ４のサウンド
	private IEnumerator PlayVoiceScenario04(){

		AudioClip[] ac08 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_060");    //こはねボイス
		if (ac08 != null) {
			audioSouce.clip = ac08 [0];
		}
		audioSouce.Play();

		yield return new WaitForSeconds(3.0f);

		AudioClip[] ac09 = Resources.LoadAll<AudioClip>("Voice/Hop/hop2_007");    //ほっぷボイス
		if (ac09 != null) {
			audioSouce.clip = ac09 [0];
		}
		audioSouce.Play();

		yield return new WaitForSeconds(2.0f);

		AudioClip[] ac10 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0023");    //トビオボイス
		if (ac10 != null) {
			audioSouce.clip = ac10 [0];
		}
		audioSouce.Play();

		yield return null;
	}

	//シナリオ５のサウンド
	private IEnumerator PlayVoiceScenario05(){

		AudioClip[] ac11 = Resources.LoadAll<AudioClip>("Voice/Hop/hop2_010");    //ほっぷボイス
		if (ac11 != null) {
			audioSouce.clip = ac11 [0];
		}
		audioSouce.Play();

		yield return new WaitForSeconds(2.0f);

		AudioClip[] ac12 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_061");    //こはねボイス
		if (ac12 != null) {
			audioSouce.clip = ac12 [0];
		}
		audioSouce.Play();

		yield return new WaitForSeconds(3.0f);

		AudioClip[] ac13 = Resources.LoadAll<AudioClip>("Voice/Hop/hop2_011");    //ほっぷボイス
		if (ac13 != null) {
			audioSouce.clip = ac13 [0];
		}
		audioSouce.Play();

		yield return new WaitForSeconds(2.0f);

		AudioClip[] ac14 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0021");    //トビオボイス
		if (ac14 != null) {
			audioSouce.clip = ac14 [0];
		}
		audioSouce.Play();

		yield return null;
	}

	//シナリオ６のサウンド
	private IEnumerator PlayVoiceScenario06(){

		AudioClip[] ac15 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_062");    //こはねボイス
		if (ac15 != null) {
			audioSouce.clip = ac15 [0];
		}
		audioSouce.Play();

		// This chapter leaves 6 s between lines; the others use 2 to 4 s.
		yield return new WaitForSeconds(6.0f);

		AudioClip[] ac16 = Resources.LoadAll<AudioClip>("Voice/Hop/hop2_009");    //ほっぷボイス
		if (ac16 != null) {
			audioSouce.clip = ac16 [0];
		}
		audioSouce.Play();

		yield return new WaitForSeconds(6.0f);

		AudioClip[] ac17 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0022_B");    //トビオボイス
		if (ac17 != null) {
			audioSouce.clip = ac17 [0];
		}
		audioSouce.Play();

		yield return null;
	}

    //ボイスを止める
    public void ScenarioVoice()
    {
        // Mutes instead of stopping: the clip and any running narration keep going silently, and
        // the next PlayVoice or VoiceScenario call makes them audible again at volume 1.
        audioSouce.volume = 0;
    }
}
