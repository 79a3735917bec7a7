using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Shows one of a set of objects, e.g. the status display of a task message for each TaskStatuses
/// value.
/// </summary>
[System.Serializable]
public class GameobjectActivateDeactivate : MonoBehaviour
{
	public GameObject[] gameobjects = new GameObject[0];

	public virtual void ActivateGameobject(int index)
	{
		for (int i = 0; i < gameobjects.Length; i++)
			gameobjects[i].SetActiveRecursively(i == index);
	}
}
