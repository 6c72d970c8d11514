using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SpriteFader : MonoBehaviour
{
	private List<Image> sprites = new List<Image>();

	public void FadeIn ( float startAlpha , float endAlpha , float time , bool recursive )
	{
		// Each call rebuilds the list, and a tween still running from an earlier call is stopped
		// below so that only the new one drives it.
		sprites = new List<Image> ();
		if ( recursive ) {
			// Passing true includes inactive children, so they are faded as well.
			Image[] array = GetComponentsInChildren<Image> ( true );

			foreach ( Image item in array ) {
				sprites.Add ( item );
			}
		} else {
			Image img = GetComponent<Image> ();
			if ( img != null ) {
				sprites.Add ( img );
			}
		}
		
		// If no Image is found, no tween starts and alpha stays unchanged.
		if ( sprites.Count > 0 ) {
			foreach ( Image sp in sprites ) {
				Color originColor = sp.color;
				originColor.a = startAlpha;
				sp.color = originColor;
			}

		
			// iTween calls FadeValueChange by name each update, so renaming the method breaks the
			// fade.
			iTween.Stop ( gameObject );
			iTween.ValueTo ( gameObject , iTween.Hash ( "from" , startAlpha , "to" , endAlpha , "time" , time , "onupdate" , "FadeValueChange" ) );
		}
	}
	
	private void FadeValueChange ( float value )
	{
		
		foreach ( Image img in sprites ) {
			Color alphaColor = img.color;
			alphaColor.a = value;
			img.color = alphaColor;
		}
	}
	
}
