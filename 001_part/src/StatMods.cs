/*
 * Named multipliers shared as static fields, ranging from 0.5 for tiny to 10 for lot.
 */
using System;

public static class StatMods
{
	[NonSerialized]
	public static float tiny = 0.5f;
	[NonSerialized]
	public static float little = 0.7f;
	[NonSerialized]
	public static float na = 1;
	[NonSerialized]
	public static float def = 1.5f;
	[NonSerialized]
	public static float big = 3;
	[NonSerialized]
	public static float lot = 10;
}
