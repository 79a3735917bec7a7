// Stand-in for EZ GUI's SpriteText: a text label component holding its text and character size.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text = "";
	public float characterSize = 1f;

	// How many lines the text takes.
	public int GetNumberOfLines()
	{
		return string.IsNullOrEmpty(Text) ? 0 : Text.Split('\n').Length;
	}
}
