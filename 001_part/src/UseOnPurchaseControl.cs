/*
 * Shows a popup after a purchase that lets the player use the item straight away. Displaying it
 * plays a sound, fades in the overlay and scales the popup up. Hiding fades and scales it out,
 * then switches both objects off after scaleTime. Choosing use hides the popup and, once the
 * scale-out has had time to finish, asks InventoryControl to use the stored item id.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class UseOnPurchaseControl : MonoBehaviour
{
    [NonSerialized]
    public static UseOnPurchaseControl inst;

    private int itemPurchased;

    public GameObject useOnPurchaseObject;

    public GameObject useOnPurchaseOverlay;

    private ScaleUpDown useOnPurchaseScaler;

    public AudioClip audioPopup;

    private bool usingItem;

    public virtual void Awake()
    {
        inst = this;
        useOnPurchaseScaler = useOnPurchaseObject.GetComponent(typeof(ScaleUpDown)) as ScaleUpDown;
    }

    public virtual void DisplayUseOnPurchase(int itemID)
    {
        AudioHandler.inst.PlayAudio(audioPopup, 0.5f);
        itemPurchased = itemID;
        useOnPurchaseOverlay.active = true;
        useOnPurchaseOverlay.SendMessage("FadeToOriginal");
        useOnPurchaseObject.SetActiveRecursively(true);
        // Snapping first makes the scale-in start from the target scale rather than from wherever
        // an earlier animation stopped.
        useOnPurchaseScaler.SnapToTargetScale();
        useOnPurchaseScaler.ScaleToOriginal();
        // The flag is cleared here so that a plain hide of this popup waits one frame, as
        // DelayHideUseOnPurchase expects.
        usingItem = false;
    }

    public virtual void HideUseOnPurchase()
    {
        StartCoroutine_Auto(DelayHideUseOnPurchase());
    }

    public virtual IEnumerator DelayHideUseOnPurchase()
    {
        // A plain hide starts one frame late; when the hide comes from UseOnPurchase it starts at
        // once, so it lines up with the wait in DelayUseOnPurchase.
        if (!usingItem)
        {
            yield return null;
        }
        useOnPurchaseOverlay.SendMessage("FadeFromOriginalSmooth");
        useOnPurchaseScaler.ScaleFromOriginal();
        yield return new WaitForSeconds(useOnPurchaseScaler.scaleTime);
        useOnPurchaseOverlay.active = false;
        useOnPurchaseObject.SetActiveRecursively(false);
    }

    public virtual void UseOnPurchase()
    {
        usingItem = true;
        StartCoroutine_Auto(DelayUseOnPurchase());
    }

    public virtual IEnumerator DelayUseOnPurchase()
    {
        HideUseOnPurchase();
        yield return new WaitForSeconds(useOnPurchaseScaler.scaleTime);
        // The item id stored at display time is used after one scaleTime, by which point the popup
        // has finished shrinking.
        InventoryControl.inst.StartCoroutine_Auto(InventoryControl.inst.UseInventoryItem(itemPurchased));
    }

    public virtual void Main()
    {
    }
}
