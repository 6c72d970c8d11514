/*
 * Plays audioClipBgm on TreasureBoxIn's AudioSource from Start; SoundStopBgm stops it and needs
 * Start to have run.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

	public GameObject TreasureBoxIn;
	private AudioSource audioSource;
	public AudioClip audioClipBgm;

	public Sound(){
		
	}
	void Start(){

		audioSource = TreasureBoxIn.GetComponent<AudioSource> ();
		audioSource.clip = audioClipBgm;

		audioSource.Play ();	
	}

	public void SoundStopBgm(){
		audioSource.Stop ();
	}
}
