/*
 * Runs the opening scene. Start applies the saved mixer volumes, silences this object's own
 * AudioSource and plays audioClipDo on the voice source. Half a second later the scenario
 * animator's start trigger fires. Skipping freezes that animator and begins the title load: two
 * empty hook steps run, SceneTitle loads with activation held back, and once loading reaches 0.9
 * there is a two-second pause before the scene may activate. Each ScenarioVoiceNN method puts one
 * audioClipScenario entry on the shared voice source and plays it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

/// <summary>
/// キャッシュウォームアップ制御クラス.
/// </summary>
public class SceneWarmUp : MonoBehaviour
{
    [SerializeField]
    private AudioMixer mixer;

    //シナリオオブジェクト
    public GameObject ScenarioObj;
    private Animator ScenarioAnimator;
	/// <summary>
	/// Static, so the device details written by GetSysInfo are shared by every instance and outlive
	/// this scene. Slots 0 to 6 follow the fixed order used in GetSysInfo.
	/// </summary>
	public static string[] info = new string[7];
    public AudioClip[] audioClipScenario;
    public AudioClip audioClipDo;
	public GameObject scenarioViice;

	private AudioSource voiceAudioSource;               //サウンド


    private AudioSource audioSource;               //サウンド

    /// <summary>
    /// 開始処理.
    /// </summary>
    void Start()
    {
        SetupSoundVolumes();  // 音量

		// Stopping in Start silences the clip even if the component plays on awake, so it stays
		// quiet until SoundPlay runs.
		audioSource = GetComponent<AudioSource>();
		audioSource.Stop ();

        DeployGateSDK.Install();  // SDKネットワーク
        Screen.sleepTimeout = -1;  // スリープタイムを無制限にする

        // アニメーター取得
        ScenarioAnimator = ScenarioObj.GetComponent<Animator>();

        // ウォームアップ開始
        StartCoroutine(WarmUp());

		GetSysInfo();

        // The voice source lives on a separate object and is reused by the ScenarioVoice methods,
        // so any later clip replaces this one.
        voiceAudioSource = scenarioViice.GetComponent<AudioSource>();
        voiceAudioSource.clip = audioClipDo;
        voiceAudioSource.Play();
    }

    /// <summary>
    /// ウォームアップ.
    /// </summary>
    /// <returns>コルーチン</returns>
    private IEnumerator WarmUp()
    {


        // ローディングアイコン非表示
        NowLoadingSimple.Hide();
        // The opening animation starts half a second after Start; the second wait only delays the
        // end of this coroutine.
        yield return new WaitForSeconds(0.5f);

        //オープニングシナリオ開始
        OpeningScenario();
        yield return new WaitForSeconds(0.5f);
    }

    //オープニングシナリオ
    private void OpeningScenario()
    {
        NowLoadingSimple.Hide();
        ScenarioAnimator.speed = 1f;
        ScenarioAnimator.SetTrigger("scenario_start");
    }

    //スキップボタンを押したら
    public void OnClickSkipButton()
    {
        voiceAudioSource.Stop();
        ScenarioAnimator = ScenarioObj.GetComponent<Animator>();
        // Speed 0 freezes the opening animation where it is while the title scene loads.
        ScenarioAnimator.speed = 0f;
        ChangeTitle();
    }

    //シーン変更
    private void ChangeTitle()
    {
        //タイトル画面へ遷移
        StartCoroutine(LoadSceneTitle());

    }

    /// <summary>
    /// シーンタイトル読み込み
    /// </summary>
    /// <returns>コルーチン</returns>
    private IEnumerator LoadSceneTitle()
    {
        MigrateSaveData();
        yield return new WaitForSeconds(0.1f);

        PullResourcesInServer();
        yield return new WaitForSeconds(0.1f);

        // ローディングアイコン表示
        NowLoadingSimple.Show();

        // タイトル画面読み込み
        AsyncOperation asyncState = Application.LoadLevelAsync("SceneTitle");
        // With activation held back, the load stops at progress 0.9, which is why the loop below
        // waits for 0.9 and not 1.
        asyncState.allowSceneActivation = false;

        // ローディング待ち
        while (asyncState.progress < 0.9f)
        {
            // A zero-second wait resumes on a later frame, so progress is polled about once per
            // frame.
            yield return new WaitForSeconds(0.0f);
        }
        // Keeps the loading icon visible for two more seconds after the scene is ready.
        yield return new WaitForSeconds(2.0f);
        asyncState.allowSceneActivation = true;

        // ローディングアイコン非表示
        NowLoadingSimple.Hide();
        yield return asyncState;
    }

    private void MigrateSaveData()
    {
    }

    private void PullResourcesInServer()
    {
    }

	public static void GetSysInfo(){
		info [0] = SystemInfo.deviceModel;
		info [1] = SystemInfo.deviceName;
		info [2] = SystemInfo.graphicsDeviceName;
		info [3] = SystemInfo.graphicsDeviceVendor;
		info [4] = SystemInfo.processorType;
		// Both memory sizes are whole megabytes, stored as decimal text so they fit the string
		// array.
		info [5] = SystemInfo.graphicsMemorySize.ToString ();
		info [6] = SystemInfo.systemMemorySize.ToString ();
	}

    public void SoundPlay()
    {
        audioSource.Play();
    }

    /// <summary>
    /// ScenarioVoice01 to 05 play audioClipScenario[0] to [4] on the voice source, cutting off
    /// whatever it was playing, so the array needs five entries for ScenarioVoice05.
    /// </summary>
    private void ScenarioVoice01()
    {
        voiceAudioSource.clip = audioClipScenario[0];
        voiceAudioSource.Play();
    }

    private void ScenarioVoice02()
    {
        voiceAudioSource.clip = audioClipScenario[1];
        voiceAudioSource.Play();
    }

    private void ScenarioVoice03()
    {
        voiceAudioSource.clip = audioClipScenario[2];
        voiceAudioSource.Play();
    }

    private void ScenarioVoice04()
    {
        voiceAudioSource.clip = audioClipScenario[3];
        voiceAudioSource.Play();
    }

    private void ScenarioVoice05()
    {
        voiceAudioSource.clip = audioClipScenario[4];
        voiceAudioSource.Play();
    }

    private void SetupSoundVolumes()
    {
        float bgmVol = SaveManager.loadSoundVolumeBgm();
        float seVol = SaveManager.loadSoundVolumeSe();
        float voiceVol = SaveManager.loadSoundVolumeVoice();
        // The names must match parameters exposed on the mixer; for an unknown name SetFloat
        // returns false and changes nothing.
        mixer.SetFloat("Bgm", Utility.ConvertDb(bgmVol));
        mixer.SetFloat("Se", Utility.ConvertDb(seVol));
        mixer.SetFloat("Voice", Utility.ConvertDb(voiceVol));
    }
}
