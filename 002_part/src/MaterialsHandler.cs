/*
 * Returns the material at an index, or null when the index is outside the array.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
	public class MaterialsHandler : MonoBehaviour
	{
		public Material[] materials;
		
		public Material GetMaterial(int id)
		{
			Material mat = null;
			
			if(id > -1 && id < materials.Length)mat = materials[id];
			
			return mat;
		}
	}
