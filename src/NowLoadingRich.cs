/*
 * Drives a loading animation by setting the Animator triggers "In", "Out" and "Idle", destroys its
 * own object on Erase, and plays its AudioSource one second after PlayVoice is called.
 */
using UnityEngine;

public class NowLoadingRich : MonoBehaviour {

	private Animator animator;

	private AudioSource audioSource;

	public void Start()
	{
		this.animator = GetComponent<Animator> ();
		this.audioSource = GetComponent<AudioSource>();
	}

	public void Show()
	{
		this.animator.SetTrigger ( "In" );
	}

	public void Close()
	{
		this.animator.SetTrigger ( "Out" );
	}

	public void Erase()
	{
		Destroy ( this.gameObject );
	}

	public void Idle()
	{
		this.animator.SetTrigger ( "Idle" );
	}

	public void PlayVoice()
	{
		this.audioSource.PlayDelayed ( 1.0f );
	}
}
