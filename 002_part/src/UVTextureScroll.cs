/*
 * Scrolls the main texture offset linearly, moving velX and velY units per second of scene time
 * from the initial offset.
 */
using UnityEngine;

[System.Serializable]
public class UVTextureScroll : MonoBehaviour
{
	public float velX;
	public float velY;
	public float initX;
	public float initY;

	public virtual void Update ()
	{
		// Time.time follows the time scale, so scrolling stops when the time scale is zero.
		float xPos= Time.time*this.velX+this.initX;
		float yPos= Time.time*this.velY+this.initY;
		
		this.renderer.material.SetTextureOffset("_MainTex",new Vector2(xPos,yPos));
	}

	public virtual void Main ()
	{
	}
}
