using UnityEngine;

/// <summary>
/// Holds the profile boards as children named after the characters' GameObjects.
/// </summary>
public class ProfileBoardManager : MonoBehaviour {

	public void Show (string characterName) {
		this.transform.FindChild(characterName).gameObject.SetActive(true);
	}

	public void Hide (string characterName) {
		this.transform.FindChild(characterName).gameObject.SetActive(false);
	}
}
