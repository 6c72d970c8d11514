/*
 * Finds the object named camera_target at Start and faces it every frame.
 */
using UnityEngine;

public class target_camera : MonoBehaviour {
	Transform target;	//ターゲットの座標を入れる変数

	void Start ()
	{
		//ターゲットの座標を入れる
		target = GameObject.Find ("camera_target").transform;
	}

	void Update ()
	{
		//常にターゲットの位置を向く	
		transform.LookAt (target);

	}
}
