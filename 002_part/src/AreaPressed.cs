/*
 * Scales each button rectangle from screen fractions to pixels once in Awake, then hit-tests the
 * current mouse position against those pixel rectangles. CalculateRects multiplies in place, so
 * the rectangles must be entered as 0..1 fractions, and a second call would scale them again.
 * OnGUI can draw each rectangle with a 1-based label for checking placement.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AreaPressed : MonoBehaviour
{
	public Rect[] buttonRect;
	public int currentButton;
	public bool recalculateBounds;
	public bool debugDraw;

	public virtual void Awake ()
	{
		this.CalculateRects();
	}

	public virtual void CalculateRects ()
	{
		for (int i= 0; i < this.buttonRect.Length; i++)
		{
			// Example: x of 0.25 on an 800-pixel-wide screen becomes 200.
			this.buttonRect[i].x = this.buttonRect[i].x * Screen.width;
			this.buttonRect[i].y = this.buttonRect[i].y * Screen.height;
			this.buttonRect[i].width = this.buttonRect[i].width * Screen.width;
			this.buttonRect[i].height = this.buttonRect[i].height * Screen.height;
		}
	}

	public virtual void OnGUI ()
	{
		if (this.debugDraw)
		{
			for (int i= 0; i < this.buttonRect.Length; i++)
			{
				GUI.Box(this.buttonRect[i],""+(i+1));
			}
		}
	}

	public virtual bool ButtonIsPressed ()
	{
		Vector3 screenPos= Input.mousePosition;
		// Input.mousePosition counts y up from the bottom, while the rectangles count down from
		// the top, so on a 600-high screen a mouse y of 100 becomes 500.
		screenPos.y= Screen.height-screenPos.y;
		for (int i= 0; i < this.buttonRect.Length; i++)
		{
			// Comparisons are strict, so a point exactly on an edge misses, and the first matching
			// rectangle in array order is stored in currentButton.
			if (screenPos.x > this.buttonRect[i].x && screenPos.x < this.buttonRect[i].x+this.buttonRect[i].width && screenPos.y > this.buttonRect[i].y && screenPos.y < this.buttonRect[i].y+this.buttonRect[i].height)
			{
				this.currentButton= i;
				return true;
			}
		}
		
		return false;
	}

	public virtual bool ParticularButtonIsPressed (int n)
	{
		Vector3 screenPos= Input.mousePosition;
		screenPos.y= Screen.height-screenPos.y;
		// n must be a valid index, and currentButton is left unchanged here.
		return screenPos.x > this.buttonRect[n].x && screenPos.x < this.buttonRect[n].x+this.buttonRect[n].width && screenPos.y > this.buttonRect[n].y && screenPos.y < this.buttonRect[n].y+this.buttonRect[n].height;
	}

	public virtual void Main ()
	{
	}
}
