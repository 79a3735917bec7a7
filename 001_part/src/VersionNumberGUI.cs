using UnityEngine;

/// <summary>
/// Shows Statics.currentVersion once at start.
/// </summary>
public class VersionNumberGUI : MonoBehaviour
{
    public SpriteText versionText;

	// Use this for initialization
	void Start () 
    {
        versionText.Text = Statics.currentVersion;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
