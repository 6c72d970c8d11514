using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dark backdrop behind the character in the spotlight. The object stays active so that
/// ProfileCharacter can find it as "profile_black"; only its Image is switched.
/// </summary>
public class ProfileBlack : MonoBehaviour {

	public void Show () {
		this.GetComponent<Image>().enabled = true;
	}

	public void Hide () {
		this.GetComponent<Image>().enabled = false;
	}
}
