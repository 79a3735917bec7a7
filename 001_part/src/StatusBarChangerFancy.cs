/*
 * Plays a level-up sequence on an XP bar and passes ordinary progress values through to a
 * StatusBarChanger. UpdateBar sets the bar, and a value of 100 or more starts DisplayBarComplete.
 * That coroutine fades materials in, fires particles, shows the stored level strings, scales them
 * in and fades out. It then resets the bar to 0 and replays the latest stored value. SetLevels
 * only stores the strings for the next sequence, while SetDisplayedLevels also writes them at
 * once.
 */
using System;
using System.Collections;
using UnityEngine;

public class StatusBarChangerFancy : MonoBehaviour
{
    [NonSerialized]
    public static StatusBarChangerFancy inst;

    public StatusBarChanger statusBarChanger;
    public float barCompleteTime = 4;
    public MaterialTransition[] materialTransitions;
    public OneShotParticles[] particles;
    public SpriteText[] levelTexts;
    public ScaleUpDown[] levelScalers;
    
    private float currentXPPercentage;
    private bool lockFullBar;
    private float fullBarDisplayTime = 3;
    private bool displayingBarComplete;
    private string currentLevel = "1";
    private string nextLevel = "2";

    public void Awake()
    {
        inst = this;
    }

    public void UpdateBar(float xpPercentage)
    {
        // The value is stored even while the sequence runs. For example, UpdateBar(100) followed
        // by UpdateBar(30) during the sequence leaves 30 to be replayed when it ends.
        currentXPPercentage = xpPercentage;
        if(!displayingBarComplete)
        {
            statusBarChanger.SetStatusBarValue(currentXPPercentage);
            if (currentXPPercentage >= 100)
            {
                // Resets the stored value, so if no update arrives during the sequence, the bar is
                // replayed at 0 afterwards.
                currentXPPercentage = 0; 
                displayingBarComplete = true;
                StartCoroutine("DisplayBarComplete");
            }
        }
    }

    public IEnumerator DisplayBarComplete()
    {
        //fade in material transitions
        materialTransitions[0].FadeFromOriginal();
        // Indexes 0 and 1 are used without checks, and index 2 is read below, so the array needs
        // at least three entries; only entry 2 may be unassigned.
        materialTransitions[1].FadeFromOriginal();
        
        //wait a little for them to fully fade
        yield return new WaitForSeconds(materialTransitions[0].time);

        //trigger particles
        StartCoroutine(FireParticles(0, 2, 0.25f));
        if(materialTransitions[2])
            materialTransitions[2].FadeFromOriginal();
        //wait
        yield return new WaitForSeconds(barCompleteTime);

        //display next levels
        if (levelTexts.Length > 0)
        {
            levelTexts[0].Text = currentLevel;
            if(levelTexts.Length > 1 && levelTexts[1])
                levelTexts[1].Text = nextLevel;
        }

        //scale in the new level
        for (int i = 0; i < levelScalers.Length; i++)
            levelScalers[i].ScaleFromOriginal();

        //trigger particles
        StartCoroutine(FireParticles(0, 2, 0));

        //fade out material transitions
        for(int i = 0; i < materialTransitions.Length; i++)
            if(materialTransitions[i])
                materialTransitions[i].FadeToOriginal();

        //wait a little for them to fully fade
        yield return new WaitForSeconds(materialTransitions[0].time);
        
        if(materialTransitions[2])
            materialTransitions[2].gameObject.renderer.enabled = false;

        displayingBarComplete = false;
        statusBarChanger.SnapStatusBarValue(0);
        // Snapping to 0 first means the replayed value fills from empty instead of dropping back
        // from a full bar.
        UpdateBar(currentXPPercentage);
    }

    public void SetLevels(string current, string next)
    {
        currentLevel = current;
        nextLevel = next;
    }

    public void SetDisplayedLevels(string current, string next)
    {
        SetLevels(current, next);
        if (levelTexts.Length > 0)
        {
            levelTexts[0].Text = current;
            if(levelTexts.Length > 1 && levelTexts[1])
                levelTexts[1].Text = next;
        }
    }

    public  IEnumerator FireParticles(int start, int end, float emitDelay)
    {
        // The end index is inclusive, so FireParticles(0, 2, ...) fires particles 0, 1 and 2 and
        // needs at least three entries.
        for(int i = start; i < end+1; i++)
        {
            particles[i].StartCoroutine(particles[i].OneShot());    
            yield return new WaitForSeconds(emitDelay);
        }
    }
}
