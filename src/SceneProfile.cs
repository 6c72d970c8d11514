/*
 * Leaves the profile screen for SceneOption, showing a loading indicator and delaying activation
 * until the load reaches 0.9, plus half a second.
 */
using UnityEngine;
using System.Collections;

public class SceneProfile : MonoBehaviour {

	/**
	 * 終了するボタンを押した
	 */
	public void Exit () {
		this.StartCoroutine (this.LoadScene ("SceneOption"));
	}

	/**
	 * 遷移
	 */
	private IEnumerator LoadScene (string scene)
	{
		NowLoadingSimple.Show();
		AsyncOperation ao = Application.LoadLevelAsync(scene);
		ao.allowSceneActivation = false;
		while(ao.progress < 0.9f)
		{
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds (0.5f);
		ao.allowSceneActivation = true;
		yield return ao;
	}

}
