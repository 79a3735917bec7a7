/*
 * Sets the object's name to objectName when it wakes.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
	public class RenameOnInstantiation : MonoBehaviour
	{
		public string objectName;
		
		public void Awake ()
		{
			gameObject.name = objectName;
		}
	}
