/*
 * Turns this object by rotateSpeed Euler degrees every physics step.
 */
using UnityEngine;

public class TreasureRotateAnimation : MonoBehaviour {
	public Vector3 rotateSpeed;

	void FixedUpdate () {
		transform.Rotate(rotateSpeed);
	}
}
