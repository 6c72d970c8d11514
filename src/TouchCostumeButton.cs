using UnityEngine;

/// <summary>
/// One costume button of the dressing room. Its click starts the change to the costume it stands
/// for; CostumeChenge rebuilds the model once ChangePause.CostumeChangeTiming has run.
/// </summary>
public class TouchCostumeButton : MonoBehaviour {

	/// <summary>
	/// The pose for the coming change, 0 to 2, which ChangePause.ChangePauseKind plays.
	/// </summary>
	public static int changePauseLot = 0;

	[SerializeField]
	private TreasureButton.COSTUME costume;

	/// <summary>
	/// See-through panel that holds touches off while a change runs.
	/// </summary>
	[SerializeField]
	private GameObject transparencyPanel;

	public void OnClickCostumeButton()
	{
		// A costume that is not owned is not worn.
		if (!SaveManager.loadGetCostume((int)costume))
		{
			return;
		}

		CostumeChenge.costumeChange = costume;
		SaveManager.saveCurrentCostume(costume);
		changePauseLot = Random.Range(0, 3);

		transparencyPanel.SetActive(true);
		// The animation's events call ChangePause.CostumeChangeTiming and ChangePauseKind.
		GameObject.Find("Model").GetComponent<Animator>().SetTrigger("change_trigger");
	}

	public void transparencyPanelHide()
	{
		transparencyPanel.SetActive(false);
	}
}
