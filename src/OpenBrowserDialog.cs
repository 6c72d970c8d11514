/*
 * A confirmation dialog shown before an external URL is opened. Show stores the URL, picks a label
 * sprite for it and moves the dialog to y = 0. Hide moves it to y = 10000 and keeps x and z.
 * Choosing Yes opens the stored URL and hides the dialog; choosing No only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenBrowserDialog : MonoBehaviour
{
	private Image urlLabel;

	[SerializeField]
	private Sprite urlImageEldeTix;
	
	[SerializeField]
	private Sprite urlImageSyleTorAc;
	
	[SerializeField]
	private Sprite urlImageRENDALOR;
	
	private string url = string.Empty;

	void Start () 
	{
		urlLabel = this.transform.FindChild("Window/Url").GetComponent<Image>();

		this.Hide();
	}

	public void Show ( string url )
	{
		this.url = url;
		// The URL must match one of the two literals exactly; any other string, including an empty
		// one, gets the default sprite.
		switch ( url ) {
		case "http://www.link-one.example/":
			urlLabel.sprite = urlImageSyleTorAc;
			break;
		case "http://www.link-two.example/":
			urlLabel.sprite = urlImageRENDALOR;
			break;
		default:
			urlLabel.sprite = urlImageEldeTix;
			break;
		}
		// Resizes the label to the chosen sprite's pixel size, because the sprites can differ in
		// size.
		urlLabel.SetNativeSize ();

		Vector3 position = this.transform.localPosition;
		
		this.transform.localPosition = new Vector3 ( position.x , 0 , position.z );
	}

	public void Hide ()
	{
		Vector3 position = this.transform.localPosition;
		
		this.transform.localPosition = new Vector3 ( position.x , 10000 , position.z );
	}

	public void OnClickYes()
	{
		// Opens the URL from the most recent Show call, or an empty string if Show was never
		// called.
		Application.OpenURL ( url );
		this.Hide ();
	}

	public void OnClickNo ()
	{
		this.Hide ();
	}
}
