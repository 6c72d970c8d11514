/*
 * Runs the credits screen. Link buttons pass their URL to the OpenBrowserDialog found by name in
 * Start. The exit button loads SceneOption in the background behind the loading overlay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SceneCredit : MonoBehaviour 
{	
	private OpenBrowserDialog openBrowserDialog;

	private void Start()
	{
		openBrowserDialog = GameObject.Find ( "OpenBrowserDialog" ).GetComponent <OpenBrowserDialog> ();
	}

	public void OnClickExitButton()
    {
        StartCoroutine ( LoadScene ( "SceneOption" ) );
    }

	public void OnClickLinkUrlButton ( string url )
	{
		openBrowserDialog.Show ( url );
	}
	


    private IEnumerator LoadScene(string scene)
    {
		NowLoadingSimple.Show();

        AsyncOperation async = Application.LoadLevelAsync(scene);
        async.allowSceneActivation = false;

        // While allowSceneActivation is false, progress stops at 0.9, so the loop polls every 0.1
        // s until loading is done. The coroutine then waits another 0.5 s and activates the scene;
        // it does not hide the overlay here.
        while (async.progress < 0.9f)
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);
        async.allowSceneActivation = true;
        yield return async;
    }
}
