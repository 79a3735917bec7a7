/*
 * Switches a TV screen between off, on and game display by changing the texture on the renderer's
 * on-screen material and toggling a UVAnim component driven by tile counts. Start caches the
 * materials and their starting textures and then runs TurnOff, so TurnOn and GameOn depend on
 * Start having run. Audio start and stop are requested from the grandparent object by message.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class TVControl : MonoBehaviour
  {
	private Texture2D tex_on;
	private Texture2D tex_off;
	private Texture2D tex_game;
	public int screenOnMaterialIndex;
	public int screenOffMaterialIndex;
	public int screenGameMaterialIndex;
	private Material screenOnMaterial;
	private Material screenOffMaterial;
	private Material screenGameMaterial;
	public Vector2 uvOn;
	public Vector2 uvGame;

	private UVAnim uvAnimScript;

    public TVControl() : base()
    {
    	// A game material index of -1 means the TV has no game screen, and GameOn then only logs.
    	this.screenOnMaterialIndex = 3;
    	this.screenOffMaterialIndex = 2;
    	this.screenGameMaterialIndex = -1;
    }

	// Use this for initialization
	public virtual void Start ()
	{
		uvAnimScript = (UVAnim) transform.GetComponent(typeof(UVAnim));
		
		// With the default indices the renderer needs at least four materials.
		screenOnMaterial=renderer.materials[screenOnMaterialIndex];
		screenOffMaterial=renderer.materials[screenOffMaterialIndex];
			
		tex_on=(Texture2D)screenOnMaterial.mainTexture;
		tex_off=(Texture2D)screenOffMaterial.mainTexture;
		
		if(screenGameMaterialIndex != -1)
		{
			screenGameMaterial=renderer.materials[screenGameMaterialIndex];
			tex_game=(Texture2D)screenGameMaterial.mainTexture;
		}
		StartCoroutine_Auto(TurnOff());
	}

	public virtual void TurnOn()
	{
		// The vector gives tile columns and rows, truncated to int; for example, (4.9, 2) becomes
		// 4 by 2.
		uvAnimScript.uvAnimationTileX=(int)uvOn.x;
        uvAnimScript.uvAnimationTileY=(int)uvOn.y;
		screenOnMaterial.mainTexture=tex_on;
		
		((UVAnim) transform.GetComponent(typeof(UVAnim))).enabled = true;
		transform.parent.parent.SendMessage("PlayTVAudio", gameObject.name, SendMessageOptions.DontRequireReceiver);
	}

	public virtual IEnumerator TurnOff()
	{
		// Resets the tiling to one full tile at zero offset before the off texture is shown.
		screenOnMaterial.SetTextureScale("_MainTex",new Vector2(1,1));
		screenOnMaterial.SetTextureOffset("_MainTex",new Vector2(0,0));
		screenOnMaterial.mainTexture=tex_off;
		
		((UVAnim) transform.GetComponent(typeof(UVAnim))).enabled = false;
		// Waits frame by frame until a parent exists, because the stop message goes to the
		// grandparent.
		while(!transform.parent)
		{
			yield return null;
		}
		transform.parent.parent.SendMessage("StopTVAudio", SendMessageOptions.DontRequireReceiver);
	}

	public virtual void GameOn()
	{
		uvAnimScript.uvAnimationTileX=(int)uvGame.x;
        uvAnimScript.uvAnimationTileY=(int)uvGame.y;
		
		if(screenGameMaterialIndex !=-1)
		{
			// The game texture goes onto the on-screen material, not onto the cached game
			// material.
			screenOnMaterial.mainTexture=tex_game;
			uvAnimScript.enabled=true;
		}
		else
		{
			Debug.Log("TVControl: Game material hasn't been set!!");
		}
	}
}
