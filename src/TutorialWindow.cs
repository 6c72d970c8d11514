/*
 * Drives two overlays: a scenario window that shows one chapter image and narrates it, and a paged
 * tutorial with narration for each page. Stage1ScenarioOpen stores the chapter number in the
 * static scenarioNum. VoiceScenario uses it to start the matching PlayVoiceScenario0N coroutine on
 * the source on mapScenarioObj, and Stage1ScenarioClose uses it to stop that coroutine by the same
 * built name. Closing chapter 1 opens the tutorial. Flip shows one page GameObject at a time,
 * stops all page narration, and starts the current page's narration once per Open, tracked in
 * playedVoice. Coroutines are started and stopped by string name, so the strings must match the
 * method names exactly.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/**
 * チュートリアルウインドウ
 */
public class TutorialWindow : MonoBehaviour {

	//ページ番号
	private int pageNumber;

	private Animator animator;

	[SerializeField]
	private GameObject[] pages;

    [SerializeField]
    private AudioClip voiceP1;
    [SerializeField]
    private AudioClip voiceP2_1;
    [SerializeField]
    private AudioClip voiceP2_2;
    [SerializeField]
    private AudioClip voiceP3_1;
    [SerializeField]
    private AudioClip voiceP3_2;
    [SerializeField]
    private AudioClip voiceP4_1;
    [SerializeField]
    private AudioClip voiceP4_2;

    public AudioClip[] scenarioVoice;       //チュートリアルのシナリオ音声

    /// <summary>
    /// Plays the tutorial page narration. Chapter narration uses a separate source on
    /// mapScenarioObj, so the two can overlap.
    /// </summary>
    private AudioSource audioSouce;         //オーディオソース

    public GameObject ScenarioWindowObj;    //シナリオウインドウ
    public GameObject ScenarioObj;          //シナリオ

    private Image scenarioImage;            //シナリオ画像
    private Animator scenarioAnimator;      //シナリオのアニメーション
    private Sprite scenarioSprite;          //スプライト

    public GameObject mapScenarioObj;          //シナリオ音声用のオブジェクト

    private AudioSource mapScenarioAudioSouce;    //シナリオ音声用オーディオソース

    //音声を再生したかどうか
    private bool[] playedVoice = new bool[6];

    /// <summary>
    /// Static, so all instances share it and it keeps its value across scenes; Start sets it back
    /// to 0. At 0 VoiceScenario plays nothing and closing does nothing further.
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
            // Only page 0 starts visible. No narration plays until Open calls Flip.
            pages[i].SetActive(i == pageNumber);
            playedVoice[i] = false;
        }
    }

    //シナリオを開く処理
    public void Stage1ScenarioOpen(int num = 0)
    {
        scenarioImage = ScenarioObj.GetComponent<Image>();
        scenarioAnimator = ScenarioWindowObj.GetComponent<Animator>();
		// Stored before the seen check, so VoiceScenario and Stage1ScenarioClose act on this
		// chapter even when the method returns early below.
		scenarioNum = num;

        //開く
        ScenarioWindowObj.SetActive(true);

        //シナリオを見ていたら終了
        if (SaveManager.loadPlayedScenarioInWorld (num)) {
			// For a chapter already seen, the window stays active but no image is loaded and the
			// open trigger is not fired.
			return;
		}

        //シナリオ用画像を開く
        Sprite[] sprites = Resources.LoadAll<Sprite>("Scenario/scenario_0" + num);
        // The path is "Scenario/scenario_0" plus num, so num 3 loads Scenario/scenario_03. Only
        // the first sprite found is used.
        scenarioImage.sprite = sprites[0];
        // This fires the window animation only; narration starts separately through VoiceScenario.
        scenarioAnimator.SetTrigger("scenario_open");
    }

    //シナリオを閉じる処理
    public void Stage1ScenarioClose(bool isInWorld = false)
    {
        ScenarioWindowObj.SetActive(false);
        ScenarioObj.SetActive(false);
		// Stops the open chapter's narration. Stopping by name only affects coroutines that were
		// started by that same name on this behaviour.
		StopCoroutine ("PlayVoiceScenario0" + scenarioNum);

		// Only chapter 1 leads into the tutorial. Chapter 0 returns at once, and chapters 2 and up
		// match no case and do nothing more.
		switch (scenarioNum) {
		case 0:
			return;
		case 1:
			// isInWorld is passed on so that, in the world, the tutorial is shown only once per
			// save.
			Open (isInWorld);
			break;
		}
    }

    //チュートリアルを開く処理
    public void Open(bool isInWorld = false)
    {
        // Resets the page and all played flags before the seen check, so a reopened tutorial
        // starts at page 0 with every narration playable again.
        pageNumber = 0;
        for (int i = 0; i < pages.Length; i++)
        {
            playedVoice[i] = false;
        }

        //チュートリアルで学びをおえていたら開かない
        if (isInWorld) {
            // In the world, the tutorial shows only the first time: the saved flag is checked,
            // then set before showing.
            if (SaveManager.loadPlayedTutorialInWorld ()) {
				return;
			}
			SaveManager.savePlayedTutorialInWorld ();
		}


        // Flip shows page 0 and starts its narration before the open animation is triggered.
        Flip();
        animator.SetTrigger("Open");
    }

    //チュートリアルを閉じる処理
    public void Close()
    {
        animator.SetTrigger("Close");
        // Stopping all four page coroutines keeps a pending second line from playing after the
        // window closes.
        StopCoroutine("PlayVoiceP1");
        StopCoroutine("PlayVoiceP2");
        StopCoroutine("PlayVoiceP3");
        StopCoroutine("PlayVoiceP4");
        audioSouce.Stop();
    }

    //進む
    public void FlipForward()
    {
        // Neither flip clamps the page. Outside 0 to pages.Length-1, Flip hides every page and
        // starts no narration.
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
                // Stopping every page coroutine and the source first means the previous page's
                // pending second line cannot cut in on this page.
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
        // Each page narrates once per Open, so returning to a page shows it silently. Pages past
        // index 3 have no narration case.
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
        // The flag is set at the start, so a narration stopped midway still counts as played.
        playedVoice[0] = true;
        audioSouce.clip = voiceP1;
        audioSouce.Play();
        yield return null;
    }

    //ボイス2
    private IEnumerator PlayVoiceP2()
    {
        playedVoice[1] = true;
        audioSouce.clip = voiceP2_1;
        audioSouce.Play();
        // The second line starts after a fixed 3 s and replaces the first clip on the same source
        // even if it is still playing. Pages 3 and 4 wait 4 s.
        yield return new WaitForSeconds(3.0f);
        audioSouce.clip = voiceP2_2;
        audioSouce.Play();
        yield return null;
    }

    //ボイス3
    private IEnumerator PlayVoiceP3()
    {
        playedVoice[2] = true;
        audioSouce.clip = voiceP3_1;
        audioSouce.Play();
        yield return new WaitForSeconds(4.0f);
        audioSouce.clip = voiceP3_2;
        audioSouce.Play();
        yield return null;
    }

    //ボイス4
    private IEnumerator PlayVoiceP4()
    {
        playedVoice[3] = true;
        audioSouce.clip = voiceP4_1;
        audioSouce.Play();
        yield return new WaitForSeconds(4.0f);
        audioSouce.clip = voiceP4_2;
        audioSouce.Play();
        yield return null;
    }

    //シナリオのボイス
    public void VoiceScenario()
    {
        // Fetched on every call, and ScenarioVoice fetches it too, so either method can run first.
        mapScenarioAudioSouce = mapScenarioObj.GetComponent<AudioSource>();

		switch (scenarioNum)
		{
		case 0:
			break;
		case 1:
			// Stopping by name before starting restarts this chapter's narration from its first
			// line instead of running two copies that swap clips on one source.
			StopCoroutine ("PlayVoiceScenario01");
			StartCoroutine ("PlayVoiceScenario01");
			break;
		case 2:
			StopCoroutine ("PlayVoiceScenario02");
			StartCoroutine ("PlayVoiceScenario02");
			break;
		case 3:
			StopCoroutine ("PlayVoiceScenario03");
			StartCoroutine ("PlayVoiceScenario03");
			break;
		case 4:
			StopCoroutine ("PlayVoiceScenario04");
			StartCoroutine ("PlayVoiceScenario04");
			break;
		case 5:
			StopCoroutine ("PlayVoiceScenario05");
			StartCoroutine ("PlayVoiceScenario05");
			break;
		case 6:
			StopCoroutine ("PlayVoiceScenario06");
			StartCoroutine ("PlayVoiceScenario06");
			break;
		}

    }

    //シナリオ１のサウンド
    private IEnumerator PlayVoiceScenario01(){

		AudioClip[] ac00 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_026");    //こはねボイス
		if (ac00 != null) {
			// Each line is loaded from Resources by path when it is due, and the first clip found
			// under that path is played.
			mapScenarioAudioSouce.clip = ac00 [0];
		}
		mapScenarioAudioSouce.Play();

		// The waits are fixed and not tied to clip length. Play on the same source replaces the
		// running clip, so a first line longer than 4 s is cut off.
		yield return new WaitForSeconds(4.0f);

		AudioClip[] ac01 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_057");    //こはねボイス
		if (ac01 != null) {
			mapScenarioAudioSouce.clip = ac01 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return null;
	}

	//シナリオ２のサウンド
	private IEnumerator PlayVoiceScenario02(){

		AudioClip[] ac02 = Resources.LoadAll<AudioClip>("Voice/Hop/hop_0016_B");    //ほっぷボイス
		if (ac02 != null) {
			mapScenarioAudioSouce.clip = ac02 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return new WaitForSeconds(3.0f);

		AudioClip[] ac03 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_058");    //こはねボイス
		if (ac03 != null) {
			mapScenarioAudioSouce.clip = ac03 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return new WaitForSeconds(4.0f);

		AudioClip[] ac04 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi2_011");    //トビオボイス
		if (ac04 != null) {
			mapScenarioAudioSouce.clip = ac04 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return null;
	}

	//シナリオ３のサウンド
	private IEnumerator PlayVoiceScenario03(){

		AudioClip[] ac05 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_059");    //こはねボイス
		if (ac05 != null) {
			mapScenarioAudioSouce.clip = ac05 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return new WaitForSeconds(3.0f);

		AudioClip[] ac06 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0020");    //トビオボイス
		if (ac06 != null) {
			mapScenarioAudioSouce.clip = ac06 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return new WaitForSeconds(4.0f);

		AudioClip[] ac07 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi2_007");    //トビオボイス
		if (ac07 != null) {
			mapScenarioAudioSouce.clip = ac07 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return null;
	}

	//シナリオ４のサウンド
	private IEnumerator PlayVoiceScenario04(){

		AudioClip[] ac08 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_060");    //こはねボイス
		if (ac08 != null) {
			mapScenarioAudioSouce.clip = ac08 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return new WaitForSeconds(3.0f);

		AudioClip[] ac09 = Resources.LoadAll<AudioClip>("Voice/Hop/hop2_007");    //ほっぷボイス
		if (ac09 != null) {
			mapScenarioAudioSouce.clip = ac09 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return new WaitForSeconds(2.0f);

		AudioClip[] ac10 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0023");    //トビオボイス
		if (ac10 != null) {
			mapScenarioAudioSouce.clip = ac10 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return null;
	}

	//シナリオ５のサウンド
	private IEnumerator PlayVoiceScenario05(){

		AudioClip[] ac11 = Resources.LoadAll<AudioClip>("Voice/Hop/hop2_010");    //ほっぷボイス
		if (ac11 != null) {
			mapScenarioAudioSouce.clip = ac11 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return new WaitForSeconds(2.0f);

		AudioClip[] ac12 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_061");    //こはねボイス
		if (ac12 != null) {
			mapScenarioAudioSouce.clip = ac12 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return new WaitForSeconds(3.0f);

		AudioClip[] ac13 = Resources.LoadAll<AudioClip>("Voice/Hop/hop2_011");    //ほっぷボイス
		if (ac13 != null) {
			mapScenarioAudioSouce.clip = ac13 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return new WaitForSeconds(2.0f);

		AudioClip[] ac14 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0021");    //トビオボイス
		if (ac14 != null) {
			mapScenarioAudioSouce.clip = ac14 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return null;
	}

	//シナリオ６のサウンド
	private IEnumerator PlayVoiceScenario06(){

		AudioClip[] ac15 = Resources.LoadAll<AudioClip>("Voice/Kohane/kohane2_062");    //こはねボイス
		if (ac15 != null) {
			mapScenarioAudioSouce.clip = ac15 [0];
		}
		mapScenarioAudioSouce.Play();

		// This chapter leaves 6 s between lines; the other chapters use 2 to 4 s.
		yield return new WaitForSeconds(6.0f);

		AudioClip[] ac16 = Resources.LoadAll<AudioClip>("Voice/Hop/hop2_009");    //ほっぷボイス
		if (ac16 != null) {
			mapScenarioAudioSouce.clip = ac16 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return new WaitForSeconds(6.0f);

		AudioClip[] ac17 = Resources.LoadAll<AudioClip>("Voice/Tobio/tobi_0022_B");    //トビオボイス
		if (ac17 != null) {
			mapScenarioAudioSouce.clip = ac17 [0];
		}
		mapScenarioAudioSouce.Play();

		yield return null;
	}

    //ボイスを止める
    public void ScenarioVoice()
    {
        // Stops the current clip but not the narration coroutine, so a later line of a running
        // chapter can still start.
        mapScenarioAudioSouce = mapScenarioObj.GetComponent<AudioSource>();
        mapScenarioAudioSouce.Stop();
    }
}
