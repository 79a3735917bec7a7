/*
 * Deactivates the object and all of its children as soon as it wakes.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
	public class DisableOnStart : MonoBehaviour
	{
		public void Awake ()
		{
			gameObject.SetActiveRecursively(false);
		}
	}
