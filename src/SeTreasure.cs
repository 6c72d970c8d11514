/*
 * Plays one-shot sounds from the AudioSources on assigned objects.
 */
using UnityEngine;

public class SeTreasure : MonoBehaviour {
	
	public GameObject seTreasure;
	AudioSource audioSource;
	public AudioClip audioClip;

	public GameObject voiceGetTreasure;
	AudioSource voiceGetTreasureAudioSource; 

	void Start () {
		
	}
	public void SePlay() {
		audioSource = seTreasure.GetComponent<AudioSource> ();
		audioSource.Play ();

	}
	public void SePlay02() {
		audioSource = seTreasure.GetComponent<AudioSource> ();
		// The swapped-in clip stays on the source, so later SePlay calls play audioClip too.
		audioSource.clip = audioClip;
		audioSource.Play ();
	}
	public void VoicePlay() {
		// Each call fetches the AudioSource again.
		voiceGetTreasureAudioSource = voiceGetTreasure.GetComponent<AudioSource> ();
		voiceGetTreasureAudioSource.Play ();
	}
}
