using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Room 0: the empty stage EnvControl starts in; it has no setup.
/// </summary>
[System.Serializable]
public class DummyRoom : BaseRoom {
}
