/*
 * Each frame shows one quarter-by-quarter cell of the main texture: the first column, second row
 * up from the bottom.
 */
using System;
using UnityEngine;

[Serializable]
public class BlittingTest : MonoBehaviour
{
	public BlittingTest () {
	}
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
		renderer.material.SetTextureScale("_MainTex", new Vector2(.25f, .25f));
		renderer.material.SetTextureOffset("_MainTex", new Vector2(0, .25f));
	}
	
	public virtual void Main () {
	}
	
}
