using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Marks the camera that draws the GUI planes; it sits on that camera's object.
/// </summary>
[System.Serializable]
public class GUICam : MonoBehaviour
{
	[System.NonSerialized]
	public static GUICam inst;

	public virtual void Awake()
	{
		inst = this;
	}
}
