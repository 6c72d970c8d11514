using UnityEngine;

public class Scenario : MonoBehaviour {

	public GameObject	window;
	public TutorialWindow tutorialWindow;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Only shows window; it does not hide it again.
	/// </summary>
	public void OnClick(){
		window.SetActive (true);
	}

	/// <summary>
	/// Hands the story voice to tutorialWindow, which must be assigned in the inspector.
	/// </summary>
	public void ScenarioVoice() {
		tutorialWindow.VoiceScenario();
	}
}
