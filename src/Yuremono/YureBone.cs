/*
 * Simulates a bone swinging toward its child like a spring. YureManager calls UpdateSpring each
 * frame; the method moves the tip position with Verlet integration and turns the bone to point at
 * the tip. Awake finds the YureManager among this object or its parents. Start records the rest
 * length to the child, and that length is kept constant from then on.
 */
using UnityEngine;

namespace Yuremono
{
public class YureBone : MonoBehaviour
{
		[Tooltip("次のボーン")]
		public Transform child;
		[Tooltip("ボーンが元の方向に伸びようとする力")]
		public float stiffnessForce = 0.01f;
		[Tooltip("揺れの減衰力")]
		public float dragForce = 0.4f;
		[Tooltip("常にボーンに掛かる力（重力など）")]
		public Vector3 springForce = new Vector3(0.0f, -0.0001f, 0.0f);
		/// <summary>
		/// The local direction that points from this bone toward its child in the rest pose.
		/// </summary>
		public Vector3 boneAxis = new Vector3(-1.0f, 0.0f, 0.0f);

		float springLength;
		Quaternion localRotation;
		Vector3 currTipPos;
		Vector3 prevTipPos;
		YureManager manager;

		void Awake()
		{
			localRotation = transform.localRotation;
			Transform parent = transform;
			// The search walks up the parent chain until it finds a YureManager, or logs an error
			// when it reaches the root.
			while (true) {
				YureManager m = parent.GetComponent<YureManager>();
				if (m == null) {
					parent = parent.parent;
					if (parent == null) {
						Debug.LogError(gameObject.name + " : YureManagerが見つかりません。");
						break;
					}
				} else {
					manager = m;
					break;
				}
			}
		}

		void Start()
		{
			springLength = Vector3.Distance(transform.position, child.position);
			currTipPos = child.position;
			prevTipPos = child.position;
		}

		public void UpdateSpring()
		{
			Vector3 temp = prevTipPos;
			prevTipPos = currTipPos;

			// Restoring the rest rotation first means the stiffness and the rest axis come from
			// the rest pose, not from last frame's swing.
			transform.localRotation = localRotation;

			// ばねの更新計算
			Vector3 stiffness = transform.rotation * boneAxis * stiffnessForce;
			Vector3 resist = (temp - currTipPos) * dragForce;
			Vector3 force = stiffness + resist + springForce;
			// Verlet step: next tip = 2·current − previous + force. The resist term, (previous −
			// current) × drag, works against the tip's velocity.
			currTipPos = 2.0f * currTipPos - temp + force;
			ResizeBone();

			// 現在の状態からニュートラルまでの変化を計算
			Vector3 orgPos = transform.TransformDirection(boneAxis);
			// Finds the rotation from the rest axis to the new tip direction and applies it in
			// world space.
			Quaternion q = Quaternion.FromToRotation(orgPos, currTipPos - transform.position);

			// 変化を適用する
			transform.rotation = q * transform.rotation;
		}

		void ResizeBone()
		{
			Vector3 op = currTipPos - transform.position;
			// Rescales the tip offset to springLength. For example, with springLength 2 and an
			// offset of length 4, the offset is multiplied by 0.5.
			currTipPos = op * (springLength / op.magnitude) + transform.position;
		}
}
}
