/*
 * Currency counter that can be set outright or animated. AnimateCurrency waits while the GUI is
 * locked, then adds the increment to the target. Each frame it eases the shown number toward the
 * target, while a spinning 3D coin replaces the flat icon and particles and rate-limited cash
 * sounds play. LockGUI and UnlockGUI let other code hold pending animations back.
 */
using UnityEngine;
using System.Collections;

public class CurrencyIconDisplay : MonoBehaviour
{
	public SpriteText currencyText;
	public float incrementSpeed;
	public Renderer coinIcon;
	public Renderer coin3D;
	public OneShotParticles particleController;
	public AudioClip cashAudio;
	public bool disableSound;
	
	private bool playingAudio;
	
	private RotateAround coinSpinner;
	
	private int currentCurrency;
	/// <summary>
	/// Kept as a float so Lerp can approach the target between frames. Only the rounded value is
	/// shown.
	/// </summary>
	private float displayedCurrency;
	
	private bool lockGUI;
	
	public void Awake()
	{
		coinSpinner = coin3D.gameObject.GetComponent("RotateAround") as RotateAround;
	}

	public void SetCurrencyDisplay(int n)
	{
		currentCurrency = n;
		displayedCurrency = n;
		currencyText.Text = displayedCurrency + "";
	}
	
	public IEnumerator AnimateCurrency(int increment)
	{
		while(lockGUI) yield return null;
		
		currentCurrency += increment;
		
		coinIcon.enabled = false;
		coin3D.enabled = true;
		
		if (!disableSound) AudioHandler.inst.PlayAudio(cashAudio, .75f);
	
		while(displayedCurrency != currentCurrency)
		{
			// A fixed-fraction Lerp never lands exactly. For example, 0 to 100 at speed 0.1 gives
			// 10, 19, 27.1 and so on, hence the snap once the rounded value matches. With
			// incrementSpeed 0 the value never moves.
			displayedCurrency = Mathf.Lerp(displayedCurrency, currentCurrency, incrementSpeed);
			int intCurrency = Mathf.RoundToInt(displayedCurrency);
			currencyText.Text = intCurrency + "";
			
			if (intCurrency == currentCurrency) displayedCurrency = intCurrency;
			
			coinSpinner.StartRotate();
			// Particles only fire while counting up.
			if (displayedCurrency < currentCurrency) particleController.StartCoroutine(particleController.OneShot());
			
			if (!playingAudio)
			{
				// LockAudio holds playingAudio for 0.5 s, so during the count the cash sound
				// repeats at most about twice a second.
				StartCoroutine(LockAudio());
				if (!disableSound && displayedCurrency < currentCurrency) AudioHandler.inst.PlayAudio(cashAudio, .75f);
			}
			yield return null;
		}
		
		while(coinSpinner.GetRotating()) yield return null;
		
		// Reached only after the spinner stops, so the flat icon returns once the 3D coin is at
		// rest.
		coinIcon.enabled = true;
		coin3D.enabled = false;
	}
	
	public void LockGUI()
	{
		lockGUI = true;
	}
	
	public void UnlockGUI()
	{
		lockGUI = false;
	}
	
	IEnumerator LockAudio()
	{
		playingAudio = true;
		yield return new WaitForSeconds(.5f);
		playingAudio = false;
	}
}
