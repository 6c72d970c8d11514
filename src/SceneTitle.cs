/*
 * Runs the title screen. Start applies the saved BGM, SE and voice volumes to the mixer and then
 * plays two clips 4.5 s apart on the voice object's AudioSource. The start and option buttons stop
 * that source, show the loading overlay, load SceneWorld or SceneOption in the background, hold
 * the scene for 2 s once it is ready, then activate it and hide the overlay.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;

public class SceneTitle : MonoBehaviour {

	[SerializeField]
	private AudioMixer mixer;
	public GameObject voice;

	public AudioClip audioClipSe01;
	public AudioClip audioClipSe02;

	AudioSource audioSource;


	// Use this for initialization
	void Start () {

		SetupSoundVolumes();

		audioSource = voice.GetComponent<AudioSource> ();

		StartCoroutine("PlayVoice");
	}

	IEnumerator PlayVoice() {
		audioSource.clip = audioClipSe01;
		audioSource.Play();

		yield return new WaitForSeconds(4.5f);

		// Assigning the second clip replaces the first on the same source and restarts playback.
		audioSource.clip = audioClipSe02;
		audioSource.Play();

		yield return null;
	}

	public void OnClickStartButton()
	{
		audioSource.Stop();
		StartCoroutine("LoadSceneWorld");
	}
	
	public void OnClickOptionButton()
	{
		audioSource.Stop();
		StartCoroutine (LoadSceneOption ());
	}
	
	//シーン遷移
	IEnumerator LoadSceneWorld() {
		NowLoadingSimple.Show();

		// 非同期でロード
		AsyncOperation async = Application.LoadLevelAsync("SceneWorld");
		// シーン遷移を許可しない設定
		async.allowSceneActivation = false;
		// The load holds at 0.9 progress while activation is off. WaitForSeconds(0) makes each
		// check wait at least one frame.
		while(async.progress < 0.9f)
		{
			yield return new WaitForSeconds(0);
		}
		yield return new WaitForSeconds(2);
		async.allowSceneActivation = true;
		NowLoadingSimple.Hide();
		// シーン遷移の許可
		yield return async;
	}
	
	//シーン遷移
	IEnumerator LoadSceneOption() {
			NowLoadingSimple.Show();

		AsyncOperation async = Application.LoadLevelAsync("SceneOption");
		// シーン遷移を許可しない設定
		async.allowSceneActivation = false;
		while(async.progress < 0.9f)
		{
			yield return new WaitForSeconds(0);
		}
		yield return new WaitForSeconds(2);
		async.allowSceneActivation = true;
		NowLoadingSimple.Hide();
		// シーン遷移の許可
		yield return async;
	}

	void SetupSoundVolumes() {
		float bgm = SaveManager.loadSoundVolumeBgm ();
		float se = SaveManager.loadSoundVolumeSe ();
		float voice = SaveManager.loadSoundVolumeVoice ();

		// "Bgm", "Se" and "Voice" must match the mixer's exposed parameter names. Each value is
		// the saved volume after conversion by Utility.ConvertDb.
		mixer.SetFloat ("Bgm", Utility.ConvertDb(bgm));
		mixer.SetFloat ("Se", Utility.ConvertDb(se));
		mixer.SetFloat ("Voice", Utility.ConvertDb(voice));
	}
}
