/*
 * Drives the main on-screen GUI. It slides a set of lerpable panels in and out, and it tracks how
 * many menus are open so player interaction can be switched off and on through Controller. It also
 * runs the first-run introduction tip sequence, which is keyed on the "DisplayedIntroductionTip"
 * PlayerPrefs flag. Awake builds the lerper array before Start snaps everything off-screen. The
 * menu buttons then call MenuOpened, and the menus later report back through MenuClosed. While
 * lockMenuOpen is set, every button handler and DisplayMainGUI do nothing.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Runtime;
public class MainGUINavigation : MonoBehaviour
{
	[NonSerialized]
	static public MainGUINavigation inst;
	public GameObject[] lerpableItems;
	public GameObject guiCam;
	public bool isMainGUIHidden;
	public bool isDisplayed;
	/// <summary>
	/// Parallel to lerpableItems: element i is the LerpObjectPos on lerpableItems[i], so every
	/// lerpable item must carry that component.
	/// </summary>
	LerpObjectPos[] lerpers;
	TipTypes currentTip;
	/// <summary>
	/// Count of menus opened through MenuOpened that are still open; interaction returns only when
	/// it falls back to zero.
	/// </summary>
	int currentMenusOpen;
	bool lockMenuOpen;
	public virtual void  Awake()
	{
		MainGUINavigation.inst = this;
		this.lerpers = new LerpObjectPos[lerpableItems.Length];
		int i = 0;
		while (i < lerpers.Length)
		{
			lerpers[i] = lerpableItems[i].GetComponent("LerpObjectPos") as LerpObjectPos;
			i++;
		}
		// The GUI camera stays off until Start finishes hiding the panels.
		guiCam.active = false;
		currentTip = TipTypes.blank;
	}
	public virtual IEnumerator Start()
	{
		if (Controller.instance)
		{
			Controller.instance.canInteract = false;
		}
		// Make sure the objects are in their exited positions when the game starts
		yield return null;
		// Waiting one frame first lets the lerpers run their own setup before being snapped.
		InstantHideMainGUI();
		// Wait for lerp script to catch up
		yield return null;
		yield return null;
		yield return null;
		// Three frames pass before the loading screen goes, and the GUI camera turns on three
		// seconds after that.
		LoadingScreen.inst.StopDisplay();
		yield return new WaitForSeconds(3f);
		guiCam.active = true;
	}
	public virtual IEnumerator DisplayMainGUI()
	{
		if (!lockMenuOpen)
		{
			isDisplayed = true;
			// On a first run the panels stay hidden and the introduction tip chain starts after
			// 2.5 seconds instead; TipClosed later restarts this coroutine once the flag is set.
			if (PlayerPrefs.GetInt("DisplayedIntroductionTip") == 0)
			{
				if (Controller.instance)
				{
					Controller.instance.DetectPlayer(false);
					Controller.instance.canInteract = false;
				}
				yield return new WaitForSeconds(2.5f);
				DisplayTip(TipTypes.introduction1);
			}
			else
			{
				int i = 0;
				while (i < lerpers.Length)
				{
					this.lerpers[i].EnterLerp();
					i++;
				}
				if (Controller.instance)
				{
					Controller.instance.DetectPlayer(true);
					Controller.instance.canInteract = true;
				}
			}
		}
	}
	public virtual void  HideMainGUI()
	{
		isDisplayed = false;
		isMainGUIHidden = true;
		{
			LerpObjectPos[] items = lerpers;
			int count = items.Length;
			for (int index = 0; index < count; index++)
			{
				LerpObjectPos pos = items[index];
				pos.ExitLerp();
			}
		}
	}
	public virtual void  DisplayStats()
	{
		// Element 1 is also the panel holding the StatusBarChanger children used in TipClosed.
		lerpers[1].EnterLerp();
	}
	public virtual void  DisplayCurrency()
	{
		lerpers[2].EnterLerp();
	}
	public virtual void  HideCurrency()
	{
		lerpers[2].ExitLerp();
	}
	public virtual void  InstantHideMainGUI()
	{
		isDisplayed = false;
		{
			LerpObjectPos[] items = lerpers;
			int count = items.Length;
			for (int index = 0; index < count; index++)
			{
				LerpObjectPos pos = items[index];
				pos.SnapToExit();
			}
		}
		ActionsControl.inst.SnapActionsOff();
		// An instant hide also forgets any open menus, so the next MenuClosed cannot drive the
		// count below zero.
		this.currentMenusOpen = 0;
	}
	public virtual void  InstantShowMainGUI()
	{
		isDisplayed = true;
		{
			LerpObjectPos[] items = lerpers;
			int count = items.Length;
			for (int index = 0; index < count; index++)
			{
				LerpObjectPos pos = items[index];
				pos.SnapToDisplay();
			}
		}
	}
	public virtual void  RoomsPressed()
	{
		if (!lockMenuOpen)
		{
			Tracker.instance.Log("Rooms button pressed");
			RoomsControl.inst.TurnRoomsOn();
			MenuOpened();
		}
	}
	public virtual void  InventoryPressed()
	{
		if (!lockMenuOpen)
		{
			// Unlike the other buttons, this does not call MenuOpened, so it leaves the open-menu
			// count unchanged.
			ShopInventoryControl.inst.DisplayShopInventory();
		}
	}
	public virtual void  PhonePressed()
	{
		if (!lockMenuOpen)
		{
			Tracker.instance.Log("Phone button pressed");
			PhoneControl.inst.DisplayPhone();
			MenuOpened();
		}
	}
	public virtual void  GoldShopPressed()
	{
		if (!lockMenuOpen)
		{
			Tracker.instance.Log("Gold shop button pressed");
			GoldShopControl.inst.TurnOnGoldStore();
		}
	}
	public virtual void  SettingsPressed()
	{
		if (!lockMenuOpen)
		{
			Tracker.instance.Log("Settings pressed");
			SettingsControl.inst.DisplaySettings();
			MenuOpened();
		}
	}
	public virtual void  OpenInventoryItemType(ItemTypes itemType)
	{
		if (!lockMenuOpen)
		{
			if (Controller.instance)
			{
				Controller.instance.canInteract = false;
			}
			ShopInventoryControl.inst.DisplayShopInventory();
			// Food, drink and the three furniture types all go to the food-and-drink tab; any type
			// not listed only opens the inventory.
			switch (itemType)
			{
				case ItemTypes.food:
				{
					InventoryControl.inst.FoodAndDrinkPressed();
					break;
				}
				case ItemTypes.drink:
				{
					InventoryControl.inst.FoodAndDrinkPressed();
					break;
				}
				case ItemTypes.livingRoomFurniture:
				{
					InventoryControl.inst.FoodAndDrinkPressed();
					break;
				}
				case ItemTypes.gymFurniture:
				{
					InventoryControl.inst.FoodAndDrinkPressed();
					break;
				}
				case ItemTypes.studyFurniture:
				{
					InventoryControl.inst.FoodAndDrinkPressed();
					break;
				}
				case ItemTypes.clothing:
				{
					InventoryControl.inst.ClothingPressed();
					break;
				}
				case ItemTypes.book:
				{
					InventoryControl.inst.LibraryPressed();
					break;
				}
				case ItemTypes.decoration:
				{
					InventoryControl.inst.DecorationPressed();
					break;
				}
			}
		}
	}
	public virtual void  MenuClosed()
	{
		// During the introduction both counters are left alone, so menus opened then do not affect
		// the count.
		if (PlayerPrefs.GetInt("DisplayedIntroductionTip") != 0)
		{
			currentMenusOpen--;
			// The count is clamped at zero. For example, with two menus open the first close
			// leaves 1 and changes nothing, and the second close reaches 0 and restores
			// interaction.
			if (currentMenusOpen < 1)
			{
				currentMenusOpen = 0;
				if (Controller.instance)
				{
					Controller.instance.DetectPlayer(true);
					Controller.instance.canInteract = true;
					Controller.instance.MenuClosed();
				}
				isDisplayed = true;
			}
		}
	}
	public virtual void  MenuOpened()
	{
		if (PlayerPrefs.GetInt("DisplayedIntroductionTip") != 0)
		{
			isDisplayed = false;
			currentMenusOpen++;
			if (Controller.instance)
			{
				Controller.instance.DetectPlayer(false);
				Controller.instance.canInteract = false;
				Controller.instance.MenuOpen();
			}
		}
	}
	public virtual void  DisplayTip(TipTypes tipType)
	{
		currentTip = tipType;
		TipsHandler.inst.DisplayTip(currentTip);
	}
	public virtual IEnumerator TipClosed()
	{
		// The checks run in reverse tip order because DisplayTip changes currentTip. Closing
		// introduction1 sets introduction2, but the introduction2 branch was already passed, so
		// each close advances exactly one step.
		if (currentTip == TipTypes.celebStatus)
		{
			DisplayTip(TipTypes.actions);
		}
		if (currentTip == TipTypes.stats2)
		{
			Controller.instance.DetectPlayer(false);
			// Setting the flag here is what makes the later DisplayMainGUI call slide the panels
			// in rather than restart the introduction.
			PlayerPrefs.SetInt("DisplayedIntroductionTip", 1);
			EnvControl.instance.StartCoroutine_Auto(EnvControl.instance.ChangeRoom(EnvControl.instance.livingRoom, 1));
			yield return new WaitForSeconds(3f);
			StartCoroutine_Auto(this.DisplayMainGUI());
			DisplayTip(TipTypes.celebStatus);
		}
		if (currentTip == TipTypes.stats1)
		{
			DisplayTip(TipTypes.stats2);
		}
		if (currentTip == TipTypes.introduction2)
		{
			lerpers[1].EnterLerp();
			yield return new WaitForSeconds(2f);
			Component[] statusBars = lerpers[1].gameObject.GetComponentsInChildren(typeof(StatusBarChanger));
			int i = 0;
			while (i < statusBars.Length)
			{
				// The stats1 tip appears while the third bar pops down, and the remaining bars
				// continue at 0.15 second intervals.
				if (i == 2)
				{
					DisplayTip(TipTypes.stats1);
				}
				statusBars[i].BroadcastMessage("DisplayStatPopDown");
				yield return new WaitForSeconds(0.15f);
				i++;
			}
		}
		if (currentTip == TipTypes.introduction1)
		{
			DisplayTip(TipTypes.introduction2);
		}
	}
	public virtual void  LockMenuOpen()
	{
		lockMenuOpen = true;
	}
	public virtual void  UnlockMenuOpen()
	{
		lockMenuOpen = false;
	}
	public virtual bool  GetLockMenuOpen()
	{
		return lockMenuOpen;
	}
}
