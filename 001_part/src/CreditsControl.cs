/*
 * Credits screen that pages a list of names through a fixed set of SpriteText slots, each of which
 * may have a link button, and loops until it is closed. DisplayCredits activates the GUI and fades
 * a background in. After half a second it swaps that for a solid background and starts RunCredits
 * by name, so CloseCredits can stop it by the same string. currentScreen holds the page on show so
 * LinkPressed can map a slot back to a url.
 */
using UnityEngine;
using System.Collections;

public class CreditsControl : MonoBehaviour 
{
	[System.NonSerialized] static public CreditsControl inst;
	
	/// <summary>
	/// names, linksAvailable and urls are indexed per name, while spriteTexts and links are indexed
	/// per slot. links therefore needs at least as many entries as spriteTexts.
	/// </summary>
	public string[] names;
	public SpriteText[] spriteTexts;
	public bool[] linksAvailable;
	public GameObject[] links;
	public string[] urls;

	
	public float nameDisplayTime = 5;
	
	public GameObject thisGUI;
	public GameObject fadingBackground;
	public GameObject solidBackground;
	
	public GameObject backButton;
	
	private int currentScreen;
	
	public void Awake()
	{
		inst = this;
	}
	
	public IEnumerator Start()
	{
		backButton.active = true;
		yield return null;
		backButton.active = false;
	}
		
	public IEnumerator DisplayCredits()
	{

		thisGUI.SetActiveRecursively(true);
		solidBackground.active = false;
		fadingBackground.SendMessage("FadeToOriginal");
		
		for (int i = 0; i < spriteTexts.Length; i++)
		{
			spriteTexts[i].gameObject.renderer.enabled = false;
			links[i].active = false;
		}
		
		backButton.SendMessage("SnapToExit");
		backButton.SendMessage("EnterLerp");

		yield return new WaitForSeconds(0.5f);
		
		solidBackground.active = true;
		fadingBackground.active = false;
		
		StartCoroutine("RunCredits");
	}
	
	IEnumerator RunCredits()
	{
		currentScreen = 0;
		
		// Dividing as floats lets Ceil round up. For example, 7 names in 3 slots gives 2.33, which
		// becomes 3 screens.
		float[] calculationArray = new float[2];
		calculationArray[0] = names.Length;
		calculationArray[1] = spriteTexts.Length;
		
		int screenCount = (int)Mathf.Ceil(calculationArray[0]/calculationArray[1]);
		
		for (int i = 0; i < screenCount; i++)
		{
			for (int j = 0; j < spriteTexts.Length; j++)
			{
				// Slot j on screen i shows name i*slots+j. On the last screen, slots past the end
				// of names are left alone.
				int currentName = i * spriteTexts.Length + j;
				
				if (currentName < names.Length)
				{
					spriteTexts[j].Text = names[currentName];
					spriteTexts[j].gameObject.renderer.enabled = true;
					
					spriteTexts[j].SendMessage("FadeToOriginal");
					
					if (linksAvailable[currentName]) links[j].active = true;
				}
				
			}
			
			yield return new WaitForSeconds(nameDisplayTime);
			
			for (int m = 0; m < spriteTexts.Length; m++)
			{
				spriteTexts[m].SendMessage("FadeFromOriginalSmooth");
				links[m].active = false;
			}
			
			yield return new WaitForSeconds(.5f);
			
			if (i == screenCount - 1)
			{
				// Slot 2 is hardcoded for the closing line, so at least three slots are required.
				spriteTexts[2].SendMessage("FadeToOriginal");
				spriteTexts[2].Text = "Thanks for playing";
				yield return new WaitForSeconds(nameDisplayTime);
				spriteTexts[2].SendMessage("FadeFromOriginal");
				yield return new WaitForSeconds(.5f);
				// After the loop increments, both values become 0, so the credits restart from the
				// first screen and loop until StopCoroutine.
				i = -1;
				currentScreen = -1;
			}
			
			currentScreen++;
		}
	}
	
	public void CloseCredits()
	{
		StopCoroutine("RunCredits");
		
		int i = 0;
		backButton.SendMessage("ExitLerp");
		solidBackground.active = false;
		fadingBackground.active = true;
		fadingBackground.SendMessage("FadeFromOriginalSmooth");
		for (i = 0; i < spriteTexts.Length; i++) spriteTexts[i].SendMessage("FadeFromOriginalSmooth");

		StartCoroutine(DelayClose());
	}
	
	IEnumerator DelayClose()
	{
		yield return new WaitForSeconds(.5f);
		// Waits out the half-second fades before deactivating the GUI.
		thisGUI.SetActiveRecursively(false);
	}
	
	public void LinkPressed(int id)
	{
		// This assumes links.Length equals the slots per screen. For example, on screen 1 with 3
		// links, id 2 opens urls[5].
		int idInArray = currentScreen * links.Length + id;
		Application.OpenURL(urls[idInArray]);
	}
}
