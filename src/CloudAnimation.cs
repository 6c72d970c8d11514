/*
 * Bobs this UI element back and forth along x. Start records the anchored position and a target
 * moveVolume units to the right. Exec then runs an endless cycle of four eased tweens, going out,
 * back, out and back, each feeding positions to Move. The cycle ends with a pause of
 * intervalTimeSecond before it restarts.
 */
using UnityEngine;
using System.Collections;

//雲の動き
public class CloudAnimation : MonoBehaviour {

	
	RectTransform rc;
	/// <summary>
	/// Horizontal offset of the target; a negative value moves the cloud left instead.
	/// </summary>
	public float moveVolume = 10f;
	public float intervalTimeSecond = 1f;

	Vector2 originPosition = Vector2.zero;
	Vector2 targetPosition = Vector2.zero;
	
	void Start(){
		
		rc = GetComponent <RectTransform>();
		originPosition = rc.anchoredPosition;
		
		targetPosition = new Vector2(originPosition.x + moveVolume, originPosition.y);
		StartCoroutine (Exec());
	}
	
	IEnumerator Exec(){
		
		// Every leg lasts this long and each wait below matches it, so a leg finishes before the
		// next one starts; one cycle is four legs plus the pause.
		float time = 0.76666665f;
		
		// Tweens start from the current anchored position rather than the stored origin, so
		// wherever the previous leg stopped becomes the start of the next.
		iTween.ValueTo (gameObject, iTween.Hash("from",rc.anchoredPosition,
		                                        "to",targetPosition,
		                                        "easeType",iTween.EaseType.easeInOutQuad,
		                                        "time",time,
		                                        "onupdatetarget",gameObject,
		                                        "onupdate","Move"));
		
		yield return new WaitForSeconds (time);
		
		iTween.ValueTo (gameObject, iTween.Hash("from",rc.anchoredPosition,
		                                        "to",originPosition,
		                                        "easeType",iTween.EaseType.easeInOutQuad,
		                                        "time",time,
		                                       "onupdatetarget",gameObject,
		                                       "onupdate","Move"));
		
		
		yield return new WaitForSeconds (time);
		
		iTween.ValueTo (gameObject, iTween.Hash ("from",rc.anchoredPosition,
		                                         "to",targetPosition,
		                                         "easeType",iTween.EaseType.easeInOutQuad,
		                                         "time",time,
		                                         "onupdatetarget",gameObject,
		                                         "onupdate","Move"));
		yield return new WaitForSeconds (time);
		
		iTween.ValueTo (gameObject, iTween.Hash("from",rc.anchoredPosition,
		                                        "to",originPosition,
		                                        "easeType",iTween.EaseType.easeInOutQuad,
		                                        "time",time,
		                                        "onupdatetarget",gameObject,
		                                        "onupdate","Move"));
		
		yield return new WaitForSeconds (time);
		
		yield return new WaitForSeconds(intervalTimeSecond);
		// A new coroutine takes over and this one then ends.
		StartCoroutine (Exec());
		
	}
	
	public void Move(Vector2 position){
		rc.anchoredPosition = position;
	}

}
