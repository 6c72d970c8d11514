/*
 * Drives the ending sequence: fading the ending BGM, switching to the staff roll scene, and
 * playing timed voice lines. FixedUpdate runs a small state machine on soundState. SoundEndBgm
 * starts playback and requests a fade-in, and SoundEndBgmStop starts a fade-out. Each
 * EndScenarioVoice method binds the AudioSource of scenarioVoice and starts a coroutine that plays
 * a fixed list of clips with set pauses between them. StaffRoll shows the loading overlay, loads
 * SceneStaffRoll in the background, and activates it after a short hold.
 */
using UnityEngine;
using System.Collections;


public class EndScript : MonoBehaviour {

    public void StaffRoll()
    {
        StartCoroutine(LoadSceneStaffRoll());
    }

	public enum SOUND_STATE
	{
		STAY,
		END_BGM_START,
		FADEIN,
		FADEOUT,
		END,
	};

	AudioSource audioSource;
	public GameObject scenarioVoice;
	private AudioSource voiceAudioSouce;
	
	/// <summary>
	/// The state is kept as an int and cast back to SOUND_STATE in the switch.
	/// </summary>
	int soundState;
	float soundTime;
	float volumeBgm;

	// Use this for initialization
	void Start () {
		soundState = (int)SOUND_STATE.STAY;
		soundTime = 0;
		// 0.4 is the level at which the fade-in stops rising.
		volumeBgm = 0.4f;
		audioSource = GetComponent<AudioSource>();
	}

	void FixedUpdate () {
		switch ((SOUND_STATE)soundState)
		{
			case SOUND_STATE.STAY:
				break;
			case SOUND_STATE.END_BGM_START:
				// END_BGM_START lasts a single step. It resets the fade clock and silences the
				// source, then hands over to FADEIN.
				soundState = (int)SOUND_STATE.FADEIN;
				soundTime = 0.0f;
				audioSource.volume = 0.0f;
				break;
			case SOUND_STATE.FADEIN:
				// The volume rises by 0.3 per second. In FixedUpdate, Time.deltaTime is the fixed
				// step, so with a 0.02 s step each call adds 0.006. The volume passes 0.4 after
				// about 1.33 s (roughly 67 steps), and the state then returns to STAY, holding
				// that volume.
				soundTime += (0.3f * Time.deltaTime);
				audioSource.volume = soundTime;
				if(audioSource.volume > volumeBgm){
					soundState = (int)SOUND_STATE.STAY;
				}
				break;
			case SOUND_STATE.FADEOUT:
				// The fade-out starts from wherever soundTime ended and falls by 1 per second.
				// From the 0.4 plateau, silence comes in about 0.4 s.
				soundTime -= (1.0f * Time.deltaTime);
				audioSource.volume = soundTime;
				// AudioSource volume is clamped to 0 or more, so the fade ends when it reaches 0.
				if(audioSource.volume <= 0.0f){
					soundState = (int)SOUND_STATE.STAY;
				}
				break;
		}
	}

	//シーン遷移
	//シーン遷移※工数の関係上ブラックアウトが効かない。WaitForSeconds(秒数)の数字をいじることでどうにか微調整【動作】
	IEnumerator LoadSceneStaffRoll() {
		NowLoadingSimple.Show();
		// 非同期でロード
		AsyncOperation async = Application.LoadLevelAsync("SceneStaffRoll");
		// シーン遷移を許可しない設定
		async.allowSceneActivation = false;

		// With allowSceneActivation false, the load's progress stops at 0.9. This loop polls every
		// frame until the scene is loaded but not yet shown.
		while(async.progress < 0.9f)
		{
			yield return null;
		}
		// The scene stays held for one extra second before it is activated.
		yield return new WaitForSeconds(1);
		async.allowSceneActivation = true;
		NowLoadingSimple.Hide();
		// シーン遷移の許可
		yield return async;
	}
    
	//BGM開始
	public void SoundEndBgm()
	{
		// Playback begins here. The volume drops to 0 on the next FixedUpdate, when END_BGM_START
		// is handled.
		soundState = (int)SOUND_STATE.END_BGM_START;
		audioSource.Play();
	}

	public void SoundEndBgmStop()
	{
		soundState = (int)SOUND_STATE.FADEOUT;
	}

	public void EndScenarioVoice01()
	{
		voiceAudioSouce = scenarioVoice.GetComponent<AudioSource> ();
		// The coroutine is started by name, so PlayVoiceScenario01 must keep this exact spelling.
		StartCoroutine("PlayVoiceScenario01");

	}

	public void EndScenarioVoice02()
	{
		voiceAudioSouce = scenarioVoice.GetComponent<AudioSource> ();
		StartCoroutine("PlayVoiceScenario02");
	}

	public void EndScenarioVoice03()
	{
		voiceAudioSouce = scenarioVoice.GetComponent<AudioSource> ();
		StartCoroutine("PlayVoiceScenario03");
	}

	public void EndScenarioVoice04()
	{
		voiceAudioSouce = scenarioVoice.GetComponent<AudioSource> ();
		StartCoroutine("PlayVoiceScenario04");
	}

	IEnumerator PlayVoiceScenario01() {

		// Each step loads the clips under the path, takes the first one, and plays it on the same
		// source. Assigning a new clip and calling Play cuts off any line that is still sounding.
		AudioClip [] snac00 = Resources.LoadAll<AudioClip> ("Voice/Hop/hop2_005");
		if (snac00 != null) {
			voiceAudioSouce.clip = snac00 [0];
		}
		voiceAudioSouce.Play();

		yield return new WaitForSeconds(2);

		AudioClip [] snac01 = Resources.LoadAll<AudioClip> ("Voice/Tobio/tobi_0026_B");
		if (snac01 != null) {
			voiceAudioSouce.clip = snac01 [0];
		}
		voiceAudioSouce.Play();

		// The wait lengths set the spacing of the lines. Here the third clip starts 6 s after the
		// first.
		yield return new WaitForSeconds(4);

		AudioClip [] snac02 = Resources.LoadAll<AudioClip> ("Voice/Hop/hebi2_015b");
		if (snac02 != null) {
			voiceAudioSouce.clip = snac02 [0];
		}
		voiceAudioSouce.Play();

		yield return null;
	}

	IEnumerator PlayVoiceScenario02() {

		AudioClip [] snac03 = Resources.LoadAll<AudioClip> ("Voice/Kohane/kohane2_063");
		if (snac03 != null) {
			voiceAudioSouce.clip = snac03 [0];
		}
		voiceAudioSouce.Play();

		yield return new WaitForSeconds(2);

		AudioClip [] snac04 = Resources.LoadAll<AudioClip> ("Voice/Kohane/kohane_0021_B");
		if (snac04 != null) {
			voiceAudioSouce.clip = snac04 [0];
		}
		voiceAudioSouce.Play();

		yield return new WaitForSeconds(2.5f);

		AudioClip [] snac05 = Resources.LoadAll<AudioClip> ("Voice/Hop/hebi2_016b");
		if (snac05 != null) {
			voiceAudioSouce.clip = snac05 [0];
		}
		voiceAudioSouce.Play();

		yield return null;
	}

	IEnumerator PlayVoiceScenario03() {

		AudioClip [] snac06 = Resources.LoadAll<AudioClip> ("Voice/Kohane/kohane2_064");
		if (snac06 != null) {
			voiceAudioSouce.clip = snac06 [0];
		}
		voiceAudioSouce.Play();

		yield return new WaitForSeconds(4);

		AudioClip [] snac07 = Resources.LoadAll<AudioClip> ("Voice/Hop/hop2_013");
		if (snac07 != null) {
			voiceAudioSouce.clip = snac07 [0];
		}
		voiceAudioSouce.Play();

		// Scenario 03 spaces its four lines at 4 s, 5 s and 5 s, so the last one starts 14 s after
		// the first.
		yield return new WaitForSeconds(5);

		AudioClip [] snac08 = Resources.LoadAll<AudioClip> ("Voice/Tobio/tobi2_012");
		if (snac08 != null) {
			voiceAudioSouce.clip = snac08 [0];
		}
		voiceAudioSouce.Play();

		yield return new WaitForSeconds(5);

		AudioClip [] snac09 = Resources.LoadAll<AudioClip> ("Voice/Tobio/tobi2_013");
		if (snac09 != null) {
			voiceAudioSouce.clip = snac09 [0];
		}
		voiceAudioSouce.Play();

		yield return null;
	}

	IEnumerator PlayVoiceScenario04(){

		// Scenario 04 plays a single line and ends.
		AudioClip [] snac10 = Resources.LoadAll<AudioClip> ("Voice/Kohane/kohane2_065");
		if (snac10 != null) {
			voiceAudioSouce.clip = snac10 [0];
		}
		voiceAudioSouce.Play();

		yield return null;
	}
}
