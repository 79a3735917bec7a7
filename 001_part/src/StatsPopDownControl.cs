/*
 * Shows a pop-down that names a stat's tier and tints a caption with that tier's colour, then
 * hides itself after displayTime. Display and hide both start TimedLock, so further calls are
 * ignored while the scale animation runs. A display starts TimedDisplay, which later calls
 * HideStatPopDown; the GUI is deactivated only after the scale-out time.
 */
using System.Collections;
using UnityEngine;

public class StatsPopDownControl : MonoBehaviour
{
    public GameObject thisGUI;
    public ScaleUpDown scaler;
    public stats thisStat;
    public Renderer levelCaption;
    public SpriteText levelText;
    public float displayTime = 3;
    public Color[] tierColors;
    public int totalStatTiers = 5;
    public int maxStatValue = 100;
    public AudioClip popDownAudio;

    private bool isDisplayed;
    private bool locked;
  
    public void ToggleStatPopDown()
    {
        if(!isDisplayed)
            DisplayStatPopDown();
        else
            HideStatPopDown();
    }

    public void DisplayStatPopDown()
    {
        if (!locked)
        {
            AudioHandler.inst.PlayAudio(popDownAudio, 0.5f);
            
            isDisplayed = true;
            
            thisGUI.SetActiveRecursively(true);
            StartCoroutine(TimedLock());

            float stat = garsadex.inst.Get(thisStat);
            // The tier is the first band whose upper edge is above the stat. Example: maxStatValue
            // 100 and 5 tiers give chunkRange 20, so a stat of 45 fails 20 and 40 and stops at 60,
            // giving tier 2. A stat of 100 or more matches no band and keeps the default of 4.
            int chunkRange = maxStatValue / totalStatTiers; 

            int currentLevel = 4;
            for(int i=0;i<totalStatTiers;i++)
            {
                if(stat < chunkRange * (i+1))
                {
                    currentLevel = i;
                    break;
                }
                
            }
    
            StatValueConverter stat_converter = new StatValueConverter ();
            levelText.Text = stat_converter.GetDescription(currentLevel);

            levelCaption.material.color = tierColors[currentLevel];

            scaler.SnapToTargetScale();
            scaler.ScaleToOriginal();
            // Started by name so that HideStatPopDown can cancel it with
            // StopCoroutine("TimedDisplay"), which only stops coroutines started through the
            // string overload.
            StartCoroutine("TimedDisplay");
        }
    }

    public void HideStatPopDown()
    {
        if (!locked)
        {
            isDisplayed = false;
            StartCoroutine(TimedLock());
            StopCoroutine("TimedDisplay");
            scaler.ScaleFromOriginal();
            StartCoroutine(DelaySwitchOff());
        }
    }

    public IEnumerator DelaySwitchOff()
    {
        yield return new WaitForSeconds(scaler.scaleTime);
        thisGUI.SetActiveRecursively(false);
    }

    public IEnumerator TimedLock()
    {
        locked = true;
        yield return new WaitForSeconds(scaler.scaleTime);
        locked = false;
    }

    public IEnumerator TimedDisplay()
    {
        yield return new WaitForSeconds(displayTime);
        HideStatPopDown();
    }
}
