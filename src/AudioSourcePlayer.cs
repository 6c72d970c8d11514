/*
 * Lets other components or UI events play this object's AudioSource, now or after a delay; the
 * reference is cached in Start, so calls made before Start find it null.
 */
using UnityEngine;

[RequireComponent ( typeof(AudioSource))]
public class AudioSourcePlayer : MonoBehaviour
{
	private AudioSource audioSource;

	void Start() 
	{
		audioSource = GetComponent<AudioSource>();
	}
	
	public void Play()
	{
		audioSource.Play();
	}

	public void PlayDelayed ( float delay )
	{
		audioSource.PlayDelayed(delay);
	}
}
