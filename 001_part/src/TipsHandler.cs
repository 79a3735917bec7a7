/*
 * Shows tutorial tips, each with its own text, optional image and optional voice clip, all chosen
 * by the TipTypes value. Tips are ignored for the first five seconds after Start. Showing a tip
 * tells MainGUINavigation that a menu opened. Some tip types start or end a camera peek on
 * Controller. Closing scales the tip out, and DelayHide deactivates it only if no tip was reopened
 * meanwhile; it then notifies the phone and the navigation.
 */
using System;
using System.Collections;
using UnityEngine;

public class TipsHandler : MonoBehaviour
{
    [NonSerialized]
    public static TipsHandler inst;

    public GameObject thisGUI;
    public SpriteText tipText;
    public ScaleUpDown tipScaler;

    public float textOffset = -0.4408931f;
    public string[] tipTexts;
    public Texture2D[] tipImages;
    public AudioClip[] tipAudios;
    public AudioClip audioPopup;
    public Renderer tipImageRenderer;

    private bool blockTips = true;
    private TipTypes currentTipType;
    private bool isOpen;

    public void Awake()
    {
        inst = this;    
    }

    public IEnumerator Start()
    {
        // Start runs as a coroutine here, so blockTips is cleared five seconds after the component
        // starts.
        yield return new WaitForSeconds(5);
        blockTips = false;
    }

    public void DisplayTip(TipTypes tipType)
    {
        if(!blockTips)
        {
            // A tip replacing an open one first balances the earlier MenuOpened call, so each
            // MenuOpened stays paired with one MenuClosed.
            if(isOpen)
                MainGUINavigation.inst.MenuClosed();

            isOpen = true;

            //disable main GUI elements
            MainGUINavigation.inst.MenuOpened();
    
            AudioHandler.inst.PlayAudio(audioPopup, 0.5f);

            currentTipType = tipType;
            // tipTexts and tipImages are indexed by the enum's integer value, so each needs an
            // entry for every TipTypes value that is shown.
            tipText.Text = tipTexts[(int)currentTipType];

            thisGUI.SetActiveRecursively(true);
            tipScaler.SnapToTargetScale();
            tipScaler.ScaleToOriginal();
            
            // The path ends in the enum member's name, so the clip is found only if a Resources
            // asset has that exact name under audio/guide.
            AudioClip tipClip = (AudioClip) Resources.Load("audio/guide/" + tipType, typeof(AudioClip));
            if(tipClip)
            {
                audio.clip = tipClip;
                audio.Play();
            }
            
            if(tipImages[(int)tipType])
            {
                tipImageRenderer.material.mainTexture = tipImages[(int)tipType];
                tipImageRenderer.enabled = true;
                // With an image, the text moves to textOffset on z; without one it goes to -0.1 on
                // z.
                tipText.gameObject.transform.localPosition = new Vector3(tipText.gameObject.transform.localPosition.x, tipText.gameObject.transform.localPosition.y, textOffset);
            }
            else 
            {
                tipImageRenderer.enabled = false;
                tipText.gameObject.transform.localPosition = new Vector3(tipText.gameObject.transform.localPosition.x, tipText.gameObject.transform.localPosition.y, -0.1f);
            }

            switch(tipType)
            {
                case TipTypes.introduction1:
                    Controller.instance.StartCoroutine(Controller.instance.GoPeek());
                    break;
                case TipTypes.stats1:
                    Controller.instance.StartCoroutine(Controller.instance.GoPeek());
                    break;
                default:
                    break;
            }
        }
    }

    public void CloseTip()
    {
        // Hiding is skipped while the scaler is still animating, but the peek and audio handling
        // below runs either way.
        if (!tipScaler.scaling)
        {
            MainGUINavigation.inst.MenuClosed();
            isOpen = false;

            tipScaler.ScaleFromOriginal();
            StartCoroutine(DelayHide());
        }

        switch(currentTipType)
        {
            case TipTypes.introduction2:
                Controller.instance.StartCoroutine(Controller.instance.EndPeek());
                break;
            case TipTypes.stats2:
                Controller.instance.StartCoroutine(Controller.instance.EndPeek());
                audio.Stop();
                break;
            case TipTypes.directInteractions:
                audio.Stop();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Waits for the scale-down to finish before deactivating, unless a tip was shown again
    /// meanwhile.
    /// </summary>
    public IEnumerator DelayHide()
    {
        yield return new WaitForSeconds(tipScaler.scaleTime);
        
        if(!isOpen)
            thisGUI.SetActiveRecursively(false);

        // currentTipType is read after the wait, so if another tip was displayed meanwhile, the
        // newer tip's type decides this notification.
        switch(currentTipType)
        {
            case TipTypes.phone1:
                PhoneControl.inst.TipClosed();
                break;
            default:
                break;
        }

        MainGUINavigation.inst.StartCoroutine(MainGUINavigation.inst.TipClosed());
    }
}
