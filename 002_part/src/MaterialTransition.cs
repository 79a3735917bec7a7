using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
	public class MaterialTransition : MonoBehaviour
	{
		/// <summary>
		/// Fades the renderer's material between color1, read from the material in Awake, and
		/// color2.
		/// </summary>
		bool transition; //Is the material currently transitioning to the 'original' color
		public Renderer thisRenderer;
		public float time;
		float speed;
		Color color1;
		public Color color2;
		public bool disableFunctionality;
		Color startColor;
		Color targetColor;
		bool fadeIn;
		float timer;
		float timeElapsed; //Unscaled time elapsed between updates. Allows for smoother pausing which disregards the scaled time of the Time.deltaTime.
		float recordedTime; //Time recorded from the start of initialisation that has passed in seconds
		
		public void Awake ()
		{
			// time must be non-zero; time 2 gives speed 0.5, so a fade takes two seconds.
			speed = 1/time;
			if(!disableFunctionality)
			{
				if(!thisRenderer)
					thisRenderer = renderer;
				color1 = thisRenderer.material.color;
			}
		}
		
		public void Update ()
		{
			if(!disableFunctionality)
			{
				if(transition)
				{
					// Real time since the last update is used so the fade still runs when
					// Time.timeScale is zero.
					timeElapsed = (Time.realtimeSinceStartup - recordedTime);
					timer += timeElapsed * speed;
					thisRenderer.material.color = Color.Lerp(startColor, targetColor, timer);
					if(timer >= 1) transition = false;
					
					// Record the time for the next frame after advancing, so each frame adds only
					// its own interval.
					recordedTime = Time.realtimeSinceStartup;
				}
			}
		}
		
		public void InitialiseTransition()
		{
			recordedTime = Time.realtimeSinceStartup; //Record the updated time
			timer = 0;
			transition = true;
		}
		
		//This function initialises when the Object's renderer is turned on and then fades from original to target colour
		public void FadeFromOriginal()
		{
			if(!disableFunctionality)
			{
				startColor = color1;
				targetColor = color2;
				InitialiseTransition();
				// The start colour is applied before the renderer is enabled so the first visible
				// frame has no flash of the old colour.
				thisRenderer.material.color = startColor;
				thisRenderer.enabled = true;
			}
		}
		
		//This function initialises when the Object's renderer is turned off and then fades to Object's default colour.
		public void FadeToOriginal()
		{
			if(!disableFunctionality)
			{
				startColor = color2;
				targetColor = color1;
				thisRenderer.material.color = startColor;
				InitialiseTransition();
			}
		}
		
		//This function fades the Object from it's current alpha setting to the set alpha value.
		public void FadeFromOriginalSmooth()
		{
			if(!disableFunctionality)
			{
				startColor = thisRenderer.material.color;
				targetColor = color2;
				InitialiseTransition();
			}
		}
		
		//This function fades the Object from it's current alpha setting to the Object's original alpha value.
		public void FadeToOriginalSmooth()
		{
			if(!disableFunctionality)
			{
				startColor = thisRenderer.material.color;
				targetColor = color1;
				InitialiseTransition();
			}
		}
		
		public void SnapToOriginalColor()
		{
			if(!disableFunctionality)
			{
				thisRenderer.material.color = color1;
			}
		}
		
		
		public void SnapToTargetColor()
		{
			if(!disableFunctionality)
			{
				thisRenderer.material.color = color2;
			}
		}
		
		//This function makes the Object fully transparent.
		public void MakeInvisible()
		{
			if(!disableFunctionality)
			{
				// Only alpha is set to zero; the RGB values of the current colour are kept.
				Color c = thisRenderer.material.color;
				c.a = 0;
				thisRenderer.material.color = c;
			}
		}
		
		/// <summary>
		/// Sets a fixed point f on the color1-to-color2 blend and stops any running fade; f 0 is
		/// color1, 1 is color2.
		/// </summary>
		public void ManualVisibleSet(float f)
		{
			if(!disableFunctionality)
			{
				startColor = color1;
				targetColor = color2;
				transition = false;
				thisRenderer.enabled = true;
				
				thisRenderer.material.color = Color.Lerp(startColor, targetColor, f);
			}
		}
		
		/// <summary>
		/// Like ManualVisibleSet but from color2 towards color1, and the renderer is left as it is.
		/// </summary>
		public void ManualInvisibleSet(float f)
		{
			if(!disableFunctionality)
			{
				startColor = color2;
				targetColor = color1;
				transition = false;
				
				thisRenderer.material.color = Color.Lerp(startColor, targetColor, f);
			}
		}
		
		public void SetColor1(Color c)
		{
			color1 = c;
		}
		
		public void SetColor2(Color c)
		{
			color2 = c;
		}
	}
