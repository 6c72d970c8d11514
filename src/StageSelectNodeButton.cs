/*
 * Each stage button shows the saved stage name in the SelectedStageName text on Start. On click,
 * it saves its own label as the selected stage and resets the saved stage number to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectNodeButton : MonoBehaviour {

	private GameObject selectedStageName;

	// Use this for initialization
	public void Start () {
		selectedStageName = GameObject.Find("SelectedStageName");
		selectedStageName.GetComponent<Text>().text = SaveManager.loadSelectedStage();
	}
	
	public void OnClick () {
		Text t = gameObject.GetComponentInChildren<Text>();
		selectedStageName.GetComponent<Text>().text = t.text;
		SaveManager.saveSelectedStage(t.text);
		SaveManager.saveSelectedStageNumber(0);
	}
}
