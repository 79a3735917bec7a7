/*
 * Drives a combined shop and inventory menu. Opening slides the panel in through LerpObjectPos,
 * refreshes shop locks, inventory items, level text and currency displays, and hides the main GUI.
 * Switching between shop and inventory categories carries the selected category across when the
 * other side is showing items, then closes that side. Closing restores the main GUI and slides the
 * panel out before the overlay is hidden. First-time tips are shown after a one-second delay and
 * recorded once per PlayerPrefs flag.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ShopInventoryControl : MonoBehaviour
{
    [NonSerialized]
    public static ShopInventoryControl inst;

    public GameObject shopInventoryParent;

    private LerpObjectPos lerper;

    public GameObject onTopDisplay;

    public GameObject overlay;

    public SpriteText xpText;

    public CurrencyIconDisplay goldCurrency;

    public CurrencyIconDisplay silverCurrency;

    public bool isMenuOn;

    public SpriteText currentCategoryText;

    public virtual void Awake()
    {
        inst = this;
        lerper = shopInventoryParent.GetComponent(typeof(LerpObjectPos)) as LerpObjectPos;
        // The panel and top display are switched on in Awake so the lerper can act on them; Start
        // waits one frame before snapping the panel to its exit position.
        shopInventoryParent.active = true;
        onTopDisplay.SetActiveRecursively(true);
        currentCategoryText.Text = string.Empty;
    }

    public virtual IEnumerator Start()
    {
        yield return null;
        lerper.SnapToExit();
    }

    public virtual void DisplayShopInventory()
    {
        SetStats();
        MainGUINavigation.inst.MenuOpened();
        MainGUINavigation.inst.HideMainGUI();
        isMenuOn = true;
        overlay.active = true;
        lerper.EnterLerp();
        ShopControl.inst.CheckLockedItems();
        InventoryControl.inst.RefreshItems();
        silverCurrency.SetCurrencyDisplay(CurrencyControl.inst.GetCurrency(Currencies.silver));
        goldCurrency.SetCurrencyDisplay(CurrencyControl.inst.GetCurrency(Currencies.gold));
        // The flag is only set when DelayTipDisplay actually shows the tip, so a tip skipped on
        // one opening is tried again on the next.
        if (PlayerPrefs.GetInt("DisplayedInventory", 0) == 0)
        {
            StartCoroutine_Auto(DelayTipDisplay(TipTypes.inventory));
        }
    }

    public virtual IEnumerator DelayTipDisplay(TipTypes tipType)
    {
        yield return new WaitForSeconds(1f);
        // After the one-second wait, the tip shows only if the top display is still active and the
        // panel has stopped moving; otherwise nothing is recorded.
        if (onTopDisplay.active && !lerper.GetLerping())
        {
            if (tipType == TipTypes.inventory)
            {
                PlayerPrefs.SetInt("DisplayedInventory", 1);
                TipsHandler.inst.DisplayTip(TipTypes.inventory);
            }
            if (tipType == TipTypes.shop)
            {
                PlayerPrefs.SetInt("DisplayedShop", 1);
                TipsHandler.inst.DisplayTip(TipTypes.shop);
            }
        }
    }

    public virtual void CategoryPressed(Categories category)
    {
        currentCategoryText.Text = category.ToString();
    }

    public virtual void TurnInventoryCategoriesOn()
    {
        InventoryControl.inst.DisplayInventoryCategories();
        if (ShopControl.inst.isDisplayingItems)
        {
            // The shop's current category is read before its close coroutine starts, so the
            // inventory opens on the category the shop was showing and the label matches it.
            Categories category = (Categories)ShopControl.inst.GetCurrentCategory();
            InventoryControl.inst.CategoryPressed((int)category);
            currentCategoryText.Text = category.ToString();
        }
        else
        {
            currentCategoryText.Text = string.Empty;
        }
        ShopControl.inst.StartCoroutine_Auto(ShopControl.inst.CloseShop());
        SetStats();
    }

    public virtual void TurnShopCategoriesOn()
    {
        ShopControl.inst.StartCoroutine_Auto(ShopControl.inst.DisplayShopCategories());
        if (InventoryControl.inst.isDisplayingItems)
        {
            // Mirrors TurnInventoryCategoriesOn: the inventory's category is read before the
            // inventory is closed, and the shop takes over that selection.
            Categories category = (Categories)InventoryControl.inst.GetCurrentCategory();
            ShopControl.inst.CategoryPressed((int)category);
            currentCategoryText.Text = category.ToString();
        }
        else
        {
            currentCategoryText.Text = string.Empty;
        }
        InventoryControl.inst.StartCoroutine_Auto(InventoryControl.inst.CloseInventory());
        SetStats();
        if (PlayerPrefs.GetInt("DisplayedShop", 0) == 0)
        {
            StartCoroutine_Auto(DelayTipDisplay(TipTypes.shop));
        }
    }

    public virtual void BackToShopCategories()
    {
        // The back button is rebound to TurnMenusOff, so pressing back again from the category
        // list closes the whole menu.
        ItemMenuBackButtonControl.inst.ChangeButtonMethod("TurnMenusOff");
        TurnShopCategoriesOn();
    }

    public virtual void BackToInventoryCategories()
    {
        ItemMenuBackButtonControl.inst.ChangeButtonMethod("TurnMenusOff");
        TurnInventoryCategoriesOn();
    }

    public virtual void TurnMenusOff()
    {
        isMenuOn = false;
        MainGUINavigation.inst.MenuClosed();
        MainGUINavigation.inst.StartCoroutine_Auto(MainGUINavigation.inst.DisplayMainGUI());
        // The slide-out starts one frame later, and the overlay stays active for lerpTime so it
        // covers the exit movement.
        StartCoroutine_Auto(DelayTurnOff());
    }

    public virtual IEnumerator DelayTurnOff()
    {
        yield return null;
        lerper.ExitLerp();
        yield return new WaitForSeconds(lerper.lerpTime);
        overlay.active = false;
    }

    public virtual void SetStats()
    {
        // The level number is turned into text by appending an empty string.
        xpText.Text = XPHelper.instance.GetCurrentLevel() + string.Empty;
    }

    public virtual void Main()
    {
    }
}
