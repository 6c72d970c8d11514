/*
 * Plays a random clip from voices on this object's AudioSource on each click; an empty array plays
 * nothing.
 */
using UnityEngine;

public class ProfileSampleVoice : MonoBehaviour {

	public AudioClip[] voices;

	public void OnClickSampleVoiceButton() {
		AudioSource audioSource = this.GetComponent<AudioSource>();
		int voiceCount = voices.Length;
		if( voiceCount > 0 ) {
			int voiceIndex = Random.Range(0, voiceCount);
			audioSource.clip = voices[voiceIndex];
			audioSource.Play();			
		}

	}
	
}
