using UnityEngine;

[System.Serializable]                       

public class ScrollBarButton : MonoBehaviour
{
	
	public int id;
	public ScrollGUIElements scroller;
	
	
	public virtual void SetID(int n)
	{
		id = n;
	}	
	
	
	public virtual void SetScroller(ScrollGUIElements s)
	{
		scroller = s;
	}
	
	
	/// <summary>
	/// id is the node index set by ScrollBarBuilder through SetID; a press asks the scroller to
	/// glide there.
	/// </summary>
	public virtual void ButtonPressed()					// doesn't use buttonUI script...
	{	
		scroller.StartAutoLerp(id);							// let the scroller glide to this node... 	
	}

}
