using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Plays a sprite sheet on one of the renderer's materials while enabled: the texture is a grid of
/// uvAnimationTileX by uvAnimationTileY frames, shown left to right from the top row.
/// </summary>
[System.Serializable]
public class UVAnim : MonoBehaviour
{
	public int uvAnimationTileX = 1;
	public int uvAnimationTileY = 1;
	public float framesPerSecond = 10;
	public int materialIndex;

	public virtual void Update()
	{
		int frame = (int)(Time.time * framesPerSecond) % (uvAnimationTileX * uvAnimationTileY);
		Vector2 size = new Vector2(1f / uvAnimationTileX, 1f / uvAnimationTileY);
		Vector2 offset = new Vector2(frame % uvAnimationTileX * size.x, 1 - size.y - frame / uvAnimationTileX * size.y);
		Material material = renderer.materials[materialIndex];
		material.SetTextureScale("_MainTex", size);
		material.SetTextureOffset("_MainTex", offset);
	}
}
