using System;
using UnityScript.Lang;

[Serializable]
public enum ButtonPressType
{
	onRelease,
	onPress,
	both,
	repeat,
}
