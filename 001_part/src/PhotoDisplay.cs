/*
 * Shows a captured photo in a panel and offers sharing it. DisplayPhoto blocks interaction, shows
 * the panel with loading text and starts RevealPhoto, which polls ScreenshotHandler until the
 * image is larger than 100 by 100 pixels, then shows it with a fade. ClosePhoto stops that
 * polling, restores interaction, returns to photo mode and deletes the image. The share buttons
 * act only while the photo field holds a texture.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PhotoDisplay : MonoBehaviour
{
    private Vector2 minPhotoResolution = new Vector2(100f, 100f);
    public GameObject thisGUI;
    public Renderer photoRenderer;
    public SpriteText loadingText;
    public Texture2D blankTexture;
    public MaterialTransition materialTransition;
    private Texture2D photo;

    public virtual void DisplayPhoto()
    {
        if (Controller.instance) Controller.instance.canInteract = false;
        thisGUI.SetActiveRecursively(true);
        loadingText.gameObject.renderer.enabled = true;
        // Started by name so that ClosePhoto can stop it with StopCoroutine by the same name.
        StartCoroutine("RevealPhoto");
    }

    public virtual void ResetPhoto()
    {
        photoRenderer.material.mainTexture = blankTexture;
        materialTransition.SnapToTargetColor();
    }

    public virtual IEnumerator RevealPhoto()
    {
        // WaitForSeconds counts scaled time, so without this a paused timeScale of 0 would keep
        // the waits below from ending.
        Time.timeScale = 1f;
        yield return new WaitForSeconds(1f);
        photo = ScreenshotHandler.inst.GetImage();
        Vector2 photoResolution = new Vector2(photo.width, photo.height);
        Vector2 screenResolution = new Vector2(Screen.width, Screen.height);
        bool photoOK = CheckMinimumResolution(minPhotoResolution, photoResolution);
        // A missing file gives a 0 by 0 texture, which fails the check, so this keeps polling
        // every 0.2 seconds until a large enough capture is readable.
        while (!photoOK)
        {
            yield return new WaitForSeconds(0.2f);
            photo = ScreenshotHandler.inst.GetImage();
            photoResolution = new Vector2(photo.width, photo.height);
            screenResolution = new Vector2(Screen.width, Screen.height);
            photoOK = CheckMinimumResolution(minPhotoResolution, photoResolution);
        }
        loadingText.gameObject.renderer.enabled = false;
        photoRenderer.material.mainTexture = photo;
        materialTransition.SnapToTargetColor();
        materialTransition.FadeToOriginal();
    }

    private bool CheckMatchingResolutions(Vector2 resolution1, Vector2 resolution2)
    {
        if (resolution1.x != resolution2.x || resolution1.y != resolution2.y)
        { return false; }
        return true;
    }

    private bool CheckMinimumResolution(Vector2 minResolution, Vector2 currentResolution)
    {
        // Both sides must be strictly larger: a 100 by 200 image fails against the 100 by 100
        // minimum.
        if (currentResolution.x <= minResolution.x || currentResolution.y <= minResolution.y)
        { return false; }
        return true;
    }

    public virtual void ClosePhoto()
    {
        StopCoroutine("RevealPhoto");
        thisGUI.SetActiveRecursively(false);
        if (Controller.instance) Controller.instance.canInteract = true;
        PhotoControl.inst.DisplayPhotoMode();
        ScreenshotHandler.inst.RemoveImage();
        // Clearing the field makes the share buttons do nothing until another photo is revealed.
        photo = null;
    }

    public virtual void EmailPressed()
    {
        if (photo)
        {
            // Email is given the ".png" copy made by GetLocalPicture rather than the raw capture
            // file.
            SharingControl.inst.EmailShareImage(ScreenshotHandler.inst.GetImageLocation() + ".png");
        }
    }

    public virtual void FacebookPressed()
    {
        if (photo) SharingControl.inst.FacebookShareImage(photo);
    }

    public virtual void TwitterPressed()
    {
        if (photo) SharingControl.inst.TwitterShareImage(ScreenshotHandler.inst.GetImageLocation(), photo);
    }

    // Constructors
    public PhotoDisplay() { }
}
