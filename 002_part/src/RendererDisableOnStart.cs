/*
 * Hides the object by turning off its renderer in Start.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
	public class RendererDisableOnStart : MonoBehaviour
	{
		public void Start ()
		{
			renderer.enabled = false;
		}
	}
