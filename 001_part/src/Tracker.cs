using UnityEngine;
using System.Collections;
using System;
using System.IO;

/// <summary>
/// The game's event log: each event is printed and appended, with its UTC time, to tracker.log in
/// the data folder.
/// </summary>
[System.Serializable]
public class Tracker : MonoBehaviour
{
	[System.NonSerialized]
	public static Tracker instance;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void Log(string message)
	{
		Debug.Log("Tracker: " + message);
		File.AppendAllText(ApplicationPath.GetDocumentsPath() + "tracker.log", DateTime.UtcNow.ToString("u") + " " + message + "\n");
	}
}
