using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Where a room's furniture piece or decoration stands: its transform, position, rotation and parent.
/// </summary>
[System.Serializable]
public class ObjectInit {
	public Transform initTransform;
	public Vector3 initPos;
	public Quaternion initRot;
	public Transform initParent;
	
	public ObjectInit(Transform t, Vector3 pos, Quaternion rot, Transform parent){
		initTransform = t;
		initPos = pos;
		initRot = rot;
		initParent = parent;
	}
}
