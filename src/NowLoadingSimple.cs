/*
 * Keeps one persistent loading overlay that other scenes reach through static calls. It shows the
 * overlay by moving its child "Base" to the local origin and hides it by moving Base far
 * off-screen. Awake registers the first instance and keeps it across scene loads; later copies are
 * destroyed.
 */
using UnityEngine;

public class NowLoadingSimple : MonoBehaviour
{
	/// <summary>
	/// On the first access the getter finds any instance in the scene. On later accesses it
	/// destroys every other NowLoadingSimple object it finds.
	/// </summary>
	public static NowLoadingSimple Instance {
		get {
			if ( instance == null ) {
				instance = FindObjectOfType(typeof(NowLoadingSimple)) as NowLoadingSimple;
			} else {
				Object[] objects = FindObjectsOfType(typeof(NowLoadingSimple));
				foreach ( Object obj in objects ) {
					if ( obj != instance ) {
						Destroy ( (obj as NowLoadingSimple).gameObject );
					}
				}
			}
			
			return instance;
		}
	}

	private static NowLoadingSimple instance = null;

	void Awake()
	{
		CheckInstance ();
		// Hide also runs on a duplicate that is about to be destroyed; the static call then acts
		// on the surviving instance's Base.
		Hide ();
	}
	
	void CheckInstance()
	{
		if (instance == null ) {
			instance = this;
			DontDestroyOnLoad ( instance );
		} else {
			if ( Instance == this ) return;
			Destroy ( this.gameObject );
		}
	}

	public static void Hide()
	{
		Transform obj = Instance.gameObject.transform.FindChild ( "Base" );
		RectTransform rect = obj.GetComponent<RectTransform> ();
		// A position of 100000 on x and y hides Base by moving it, so the object stays active.
		rect.localPosition = new Vector3 ( 100000.0f , 100000.0f , 0 );
	}

	public static void Show()
	{
		Transform obj = Instance.gameObject.transform.FindChild ( "Base" );
		RectTransform rect = obj.GetComponent<RectTransform> ();
		rect.localPosition = new Vector3 ( 0 , 0 , 0 );
	}
}
