/*
 * Drives a status bar by sliding the fill texture's horizontal offset between minOffsetVal (value
 * 0) and maxOffsetVal (value 100), and tints the fill and spot against a danger threshold.
 * Changing currentValue, directly or through SetStatusBarValue, makes LateUpdate tween from the
 * material's present offset to the new target. SnapStatusBarValue jumps there at once.
 */
using UnityEngine;

[System.Serializable]
public class StatusBarChanger : MonoBehaviour
{
	public float currentValue = 100;
	public float dangerValue = 50;
	public bool reverseDangerColoring;
	public float tweenTime = 2;
	public bool lockColor;
	
	private float checkValue;
	private float offsetCurrentValue;
	public float minOffsetVal = .28f;
	public float maxOffsetVal = -.23f;
	private float offsetDifference;
	
	public Color goodColor = Color.green;
	public Color badColor = Color.red;
	public Color currentColor = Color.green;

	private float tweenTimer = 1;
	private Vector2 startEndTween;
	private bool tweening;
	public GameObject barFill;
	public GameObject spotColor;
	
	
	// Use this for initialization
	public void Start ()
	{
		// This is only set here, so conversions before Start map every value to minOffsetVal.
		offsetDifference = maxOffsetVal - minOffsetVal;
		ConvertToOffsetValues();
		CheckColorChange();
		RenderTexture();
	}
	
	// Update is called once per frame
	public void LateUpdate ()
	{
		if(checkValue != currentValue)
		{
			StartTween();
		}

		if(tweenTimer < 1)
		{		
			// tweenTime is in seconds; a tweenTime of 0 makes this step infinite, ending the tween
			// at once. The last step lerps at 1 or more, which ends on the target.
			tweenTimer += Time.deltaTime * (1 / tweenTime);
			offsetCurrentValue = Mathf.Lerp(startEndTween.x, startEndTween.y, tweenTimer);
			CheckColorChange();
			RenderTexture();
		}
		
		if(Input.GetKeyDown("s"))
		{
			SnapStatusBarValue(0);
		}
	}
	
	public void StartTween()
	{
		checkValue = currentValue;
		
		tweenTimer = 0;
		
		startEndTween.x = barFill.renderer.material.GetTextureOffset("_MainTex").x;
		
		ConvertToOffsetValues();
		
		startEndTween.y = offsetCurrentValue;
		
		tweening = true;
	}
	
	public void ConvertToOffsetValues()
	{
		// With the default offsets the difference is -0.51, so a value of 50 gives 0.28 - 0.255 =
		// 0.025.
		offsetCurrentValue = currentValue / 100 * offsetDifference;
		offsetCurrentValue += minOffsetVal;
	}
	public void CheckColorChange ()
	{
		if(!lockColor)
		{
			float workDangerValue;
			
			// Turns the offset back into a 0-to-1 fill fraction, so the colour follows the tweened
			// position rather than the target.
			workDangerValue = offsetCurrentValue - minOffsetVal;
				
			workDangerValue /= offsetDifference;
			
			if(reverseDangerColoring)
			{
				if(workDangerValue > (dangerValue / 100))
				{
					// Moves toward badColor as the fill rises past the threshold: danger 50 and
					// fill 0.75 give t = 0.75 / 0.5 - 1 = 0.5.
					currentColor = Color.Lerp(goodColor, badColor, workDangerValue / (dangerValue / 100) - 1);
				}
				else
				{
					currentColor = goodColor;
				}
			}
			else
			{
				if(workDangerValue < (dangerValue / 100))
				{
					// Below the threshold the colour fades toward badColor: danger 50 and fill
					// 0.25 give t = 0.5, halfway between bad and good.
					currentColor = Color.Lerp(badColor, goodColor, workDangerValue / (dangerValue / 100));
				}
				else
				{
					currentColor = goodColor;
				}
			}
		}
	}
	public void RenderTexture ()
	{

		barFill.renderer.material.SetTextureOffset("_MainTex", new Vector2(offsetCurrentValue, -0.01f));
		
		if(!lockColor)
		{
			barFill.renderer.material.color = currentColor;
			spotColor.renderer.material.color = currentColor;
		}
	}
	public void SetStatusBarValue(float value)
	{
		currentValue = value;
		StartTween();
	}
	public void SnapStatusBarValue(float value)
	{
		// Setting checkValue to the new value keeps LateUpdate from starting a tween, and a timer
		// of 1 stops any running one.
		tweenTimer = 1;
		checkValue = value;
		
		currentValue = value;
		ConvertToOffsetValues();
		RenderTexture();
	}
}
