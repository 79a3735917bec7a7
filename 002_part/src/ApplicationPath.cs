/*
 * Returns the persistent data folder with a trailing slash, for building file paths.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
	public class ApplicationPath : MonoBehaviour
	{
		public static String GetDocumentsPath()
		{
			return (Application.persistentDataPath + '/');
		}
	}
