/*
 * A keyboard test driver for the XP bar: each press of "a" sends 100 as a percentage. That value
 * raises the level and stores the new level strings before UpdateBar starts the completion
 * sequence, so the sequence shows them. For example, level 1 becomes "2" and "3".
 */
using UnityEngine;

public class TestXPHelper : MonoBehaviour
{
    [System.NonSerialized]
    public static TestXPHelper inst;
    public GameObject xpStatusBar;
    private StatusBarChangerFancy statusBarControl;
    private int currentXP;
    private int currentLevel = 1;

	// Use this for initialization
	void Start () 
    {
        inst = this;
        statusBarControl = (StatusBarChangerFancy)xpStatusBar.GetComponent("StatusBarChangerFancy");
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Input.GetKeyDown("a"))
            AddXP(100);
    }

    /// bogus function
    public void AddXP(int amount)
    {
        UpdateXPPercentage(amount);
    }

    public void UpdateXPPercentage(float percentage)
    {
        if (percentage >= 100)
        {
            currentLevel++;
            statusBarControl.SetLevels(currentLevel + "", (currentLevel + 1) + "");
        }
        statusBarControl.UpdateBar(percentage);
    }
}
