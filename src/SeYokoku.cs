/*
 * Plays the AudioSource on seTreasure once, 1.5 seconds after this component starts, through a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeYokoku : MonoBehaviour {

	public GameObject seTreasure;
	AudioSource audioSource;

	void Start () {
		audioSource = seTreasure.GetComponent<AudioSource> ();
		StartCoroutine ("YokokuSeP");
	}

	IEnumerator YokokuSeP() {
		yield return new WaitForSeconds(1.5f);
		audioSource.Play ();
		yield return null;
	}
}
