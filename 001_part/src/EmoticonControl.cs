/*
 * Picks a face texture from happiness. The 0 to 1 range (totalHappiness) is split into equal
 * bands, one per texture, and MonitorHappiness polls every 0.25 s, swapping the texture when the
 * band changes. ShowSadFace forces texture 0 for two seconds, and lockFace stops the monitor from
 * replacing it meanwhile.
 */
using UnityEngine;
using System.Collections;

public class EmoticonControl : MonoBehaviour 
{
	[System.NonSerialized] static public EmoticonControl inst;
	
	public Texture2D[] emoticonTextures;
	public ScaleUpDown guiScaler;
	public Renderer renderComponent;
	private float fastScaleTime = 0.2f;	
	private float slowScaleTime = 0.3f;
	
	private float happiness;
	private float totalHappiness = 1;
	private float stagesOfHappiness;
	
	private int currentStage;
	
	private bool lockFace;
	
	public void Awake()
	{
		inst = this;
		// With 4 textures, each band is 0.25 wide.
		stagesOfHappiness = totalHappiness/emoticonTextures.Length;
		
		guiScaler.SetScaleTime(slowScaleTime);
	}
	
	public void Start()
	{
		// Monitoring starts only if HappinessClass already exists at Start.
		if (HappinessClass.instance != null) StartCoroutine("MonitorHappiness");
	}
	
	public void UpdateEmoticon(int emoticonState)
	{
		guiScaler.ScaleFromOriginal();
		renderComponent.material.mainTexture = emoticonTextures[emoticonState];
	}
	
	public IEnumerator ShowSadFace()
	{
		if (!lockFace)
		{
			guiScaler.SetScaleTime(fastScaleTime);
			lockFace = true;
			UpdateEmoticon(0);
			yield return new WaitForSeconds(2);
			
			// Restores the current stage's face directly, without the scale animation.
			renderComponent.material.mainTexture = emoticonTextures[currentStage];
			guiScaler.scaleTime = slowScaleTime;
			lockFace = false;
		}
	}
	
	public IEnumerator MonitorHappiness()
	{
		while (true)
		{
			if (!lockFace)
			{
				happiness = HappinessClass.instance.currentHappiness;
				
				// Happiness 0.6 with 4 textures gives 2.4, which is stage 2. Happiness 1.0 gives
				// 4, which the check below ignores, so the previous face stays.
				int emoticonState = (int)Mathf.Floor(happiness/stagesOfHappiness);
				
				if (emoticonState < emoticonTextures.Length)
				{
					if(emoticonState != currentStage)
					{
						currentStage = emoticonState;
						UpdateEmoticon(currentStage);
					}
				}
			}
			
			yield return new WaitForSeconds(.25f);
		}
	}
}
