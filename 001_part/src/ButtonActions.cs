/*
 * Serializable enum of twelve button action names; none is value 10, not 0.
 */
using System;
using UnityScript.Lang;

[Serializable]
public enum ButtonActions
{
	eat,
	dance,
	shower,
	sleep,
	sit,
	watchTV,
	skippingRope,
	run,
	read,
	playComputer,
	none,
	readImmediately,
}
