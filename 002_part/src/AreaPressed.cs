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
		for (int _n_= 0; _n_ < this.buttonRect.Length; _n_++)
		{
			this.buttonRect[_n_].x = this.buttonRect[_n_].x * Screen.width;
			this.buttonRect[_n_].y = this.buttonRect[_n_].y * Screen.height;
			this.buttonRect[_n_].width = this.buttonRect[_n_].width * Screen.width;
			this.buttonRect[_n_].height = this.buttonRect[_n_].height * Screen.height;
		}
	}

	public virtual void OnGUI ()
	{
		if (this.debugDraw)
		{
			for (int _n_= 0; _n_ < this.buttonRect.Length; _n_++)
			{
				GUI.Box(this.buttonRect[_n_],""+(_n_+1));
			}
		}
	}

	public virtual bool ButtonIsPressed ()
	{
		Vector3 screenPos= Input.mousePosition;
		screenPos.y= Screen.height-screenPos.y;
		for (int _n_= 0; _n_ < this.buttonRect.Length; _n_++)
		{
			if (screenPos.x > this.buttonRect[_n_].x && screenPos.x < this.buttonRect[_n_].x+this.buttonRect[_n_].width && screenPos.y > this.buttonRect[_n_].y && screenPos.y < this.buttonRect[_n_].y+this.buttonRect[_n_].height)
			{
				this.currentButton= _n_;
				return true;
			}
		}
		
		return false;
	}

	public virtual bool ParticularButtonIsPressed (int n)
	{
		Vector3 screenPos= Input.mousePosition;
		screenPos.y= Screen.height-screenPos.y;
		return screenPos.x > this.buttonRect[n].x && screenPos.x < this.buttonRect[n].x+this.buttonRect[n].width && screenPos.y > this.buttonRect[n].y && screenPos.y < this.buttonRect[n].y+this.buttonRect[n].height;
	}

	public virtual void Main ()
	{
	}
}
