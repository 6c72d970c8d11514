/*
 * In Awake, collects every YureBone on its own object and on all descendants, depth-first with
 * parents before children. In LateUpdate, after animation, it steps the bones in that order, so
 * each parent bone moves before its children.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Yuremono
{
public class YureManager : MonoBehaviour
{
		List<YureBone> springBones = new List<YureBone>();

		void Awake()
		{
			SettingSpringSub(gameObject.transform);
		}

		void LateUpdate()
		{
			for (int i = 0; i < springBones.Count; i++) {
				springBones[i].UpdateSpring();
			}
		}

		void SettingSpringSub(Transform trm)
		{
			foreach (YureBone bone in trm.GetComponents<YureBone>()) {
				springBones.Add(bone);
			}

			for (int i = 0; i < trm.childCount; i++) {
				SettingSpringSub(trm.GetChild(i));
			}
		}
}
}
