using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// The start-up scene's controller: runs the server update, and loads the main game once the
/// update and the downloads allow it.
/// </summary>
[System.Serializable]
public class Startup : MonoBehaviour
{
	[System.NonSerialized]
	public static Startup inst;
	public bool initialisedDBThroughServer;
	private bool allowLoadLevel;

	public virtual void Awake()
	{
		inst = this;
	}

	public virtual void Start()
	{
		ServerUpdateControl.inst.StartCoroutine(ServerUpdateControl.inst.StartServerUpdate());
	}

	public virtual void AllowLoadLevel(bool allow)
	{
		allowLoadLevel = allow;
	}

	public virtual IEnumerator LoadMainGame()
	{
		while (!allowLoadLevel)
			yield return null;
		Application.LoadLevel(1);
	}
}
