/*
 * Scrolls this UI element rightward in an endless loop. Start stores its anchored position and a
 * target pos units to the right. Exec snaps back to the start, has iTween drive Move from start to
 * target over cloudTime seconds, waits that long and then starts itself again.
 */
using UnityEngine;
using System.Collections;

public class BackgroundScrollCloud : MonoBehaviour {

	RectTransform rc;
	Vector2 originPosition = Vector2.zero;
	Vector2 targetPosition = Vector2.zero;
	
	[SerializeField]
	private float pos = 1136f;
	[SerializeField]
	private float cloudTime = 6f;

	void Start(){
		
		rc = GetComponent <RectTransform> ();
		originPosition = rc.anchoredPosition;
		
		targetPosition = new Vector2 (originPosition.x +pos, originPosition.y);
		StartCoroutine (Exec());
		 
		
	}
	
	IEnumerator Exec(){
		
		float time = cloudTime;
		
		// Snapping back first makes every pass begin from the origin.
		GetComponent <RectTransform> ().anchoredPosition = originPosition;
		iTween.ValueTo (gameObject, iTween.Hash ("from", rc.anchoredPosition,
		                                         "to", targetPosition,
		                                         "time", time,
		                                         "onupdatetarget", gameObject,
		                                         "onupdate", "Move"));
		
		yield return new WaitForSeconds (time);
		StartCoroutine (Exec());
	}
	
	public void Move(Vector2 position){
		rc.anchoredPosition = position;
	}
	
	
} 
