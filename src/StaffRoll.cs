/*
 * WarmUp shows the loading overlay and loads SceneWarmUp in the background, holding it at 0.9
 * progress. After one more second, it activates the scene and hides the overlay.
 */
using UnityEngine;
using System.Collections;

public class StaffRoll : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void WarmUp()
	{
		StartCoroutine(LoadSceneWarmUp ());
	}
	IEnumerator LoadSceneWarmUp()
	{
		NowLoadingSimple.Show();
		AsyncOperation async = Application.LoadLevelAsync("SceneWarmUp");
		// シーン遷移を許可しない設定
		async.allowSceneActivation = false;

		while(async.progress < 0.9f)
		{
			yield return null;
		}

		yield return new WaitForSeconds(1);
		async.allowSceneActivation = true;
		NowLoadingSimple.Hide();
		yield return async;
	}
}
