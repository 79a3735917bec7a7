using System;
using UnityEngine;

// Level 0, the start-up scene: the login, the sync of the catalogue, tasks and tips with its
// progress popup, the offer to download the new items' files, then the main game.
public static class StartupScene
{
	/// <summary>
	/// Builds the scene's objects in code and hands each controller its tables, popups and bars.
	/// </summary>
	public static void Build()
	{
		GameObject guiCamera = new GameObject("GUICamera");
		guiCamera.AddComponent(typeof(Camera));
		guiCamera.AddComponent(typeof(GUICam));
		UIManager ui = (UIManager)new GameObject("UIManager").AddComponent(typeof(UIManager));
		// -1 has every bit set, so the mask takes in every layer.
		ui.cullingMask = -1;

		new GameObject("Startup").AddComponent(typeof(Startup));
		new GameObject("Database").AddComponent(typeof(dbSecurity));
		GameObject rest = new GameObject("RESTClient");
		RESTClient client = (RESTClient)rest.AddComponent(typeof(RESTClient));
		client.baseURL = (Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:8085").TrimEnd('/');
		rest.AddComponent(typeof(RestClientInterface));
		GameObject files = new GameObject("Downloads");
		files.AddComponent(typeof(TextureImportExport));
		files.AddComponent(typeof(AssetBundleHandler));

		GameObject purchasables = new GameObject("Purchasables");
		PurchasableDB shop = (PurchasableDB)purchasables.AddComponent(typeof(PurchasableDB));
		shop.db = Tables.Purchasables(purchasables);
		shop.dbInitialise = Tables.ServerSync(shop.db, false);
		// Brings the changed catalogue items that the player owns into the inventory.
		GameObject inventory = new GameObject("InventoryDB");
		((InventoryDB)inventory.AddComponent(typeof(InventoryDB))).dbInterface = Tables.Inventory(inventory);
		GameObject tips = new GameObject("Tips");
		PhoneTipsControl tipsControl = (PhoneTipsControl)tips.AddComponent(typeof(PhoneTipsControl));
		tipsControl.db = Tables.Tips(tips);
		tipsControl.dbInitialise = Tables.ServerSync(tipsControl.db, false);
		GameObject tasks = new GameObject("Tasks");
		TasksControl tasksControl = (TasksControl)tasks.AddComponent(typeof(TasksControl));
		tasksControl.dbTask = Tables.Tasks(tasks);
		tasksControl.dbTaskHistory = Tables.TaskHistory(tasks);
		tasksControl.dbInitialise = Tables.ServerSync(tasksControl.dbTask, false);
		// The countdown copied for each task in progress, a prefab under a hidden holder.
		GameObject prefabs = new GameObject("Prefabs");
		// The holder is inactive, so the countdown under it stays a template and does not run
		// itself.
		prefabs.active = false;
		GameObject countdown = new GameObject("ActiveTaskCountdown");
		countdown.transform.parent = prefabs.transform;
		tasksControl.activeTaskCountdownGameObject = countdown;
		countdown.AddComponent(typeof(ActiveTaskCountdown));

		ServerUpdateControl update = (ServerUpdateControl)new GameObject("ServerUpdate").AddComponent(typeof(ServerUpdateControl));
		update.popupWindow = Popup("SyncPopup", "Updating the shop, tasks and tips...");
		// The bar is a child of the popup, so it is shown and hidden with it.
		update.downloadBar = Bar(update.popupWindow.gameObject);
		// The method is given by name as a string, so it has to match the method on the target
		// exactly.
		Button(update.popupWindow, "CancelButton", update, "UserCancelledUpdate");

		DownloadShopItemsControl download = (DownloadShopItemsControl)new GameObject("DownloadShopItems").AddComponent(typeof(DownloadShopItemsControl));
		download.popupWindow = Popup("DownloadPopup", "New items are ready. Download them now?");
		// Buttons are stored in the order they are added: Accept first, then Decline.
		Button(download.popupWindow, "AcceptButton", download, "StartItemDownload");
		Button(download.popupWindow, "DeclineButton", download, "CancelDownload");
		download.progressBarPopUp = Popup("ProgressPopup", "Downloading...");
		download.downloadBar = Bar(download.progressBarPopUp.gameObject);
	}

	// A popup, hidden until it is displayed.
	static PopupWindow Popup(string name, string text)
	{
		GameObject go = new GameObject(name);
		PopupWindow popup = (PopupWindow)go.AddComponent(typeof(PopupWindow));
		popup.mainText = Label(go, "Text", text);
		// Deactivated last, once its label is in place. The label, as a child, is hidden with it.
		go.active = false;
		return popup;
	}

	static SpriteText Label(GameObject parent, string name, string text)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		SpriteText label = (SpriteText)go.AddComponent(typeof(SpriteText));
		label.Text = text;
		return label;
	}

	static StatusBarChanger Bar(GameObject parent)
	{
		GameObject go = new GameObject("ProgressBar");
		go.transform.parent = parent.transform;
		StatusBarChanger bar = (StatusBarChanger)go.AddComponent(typeof(StatusBarChanger));
		// Starts empty.
		bar.currentValue = 0;
		bar.barFill = Part(go, "BarFill");
		bar.spotColor = Part(go, "SpotColor");
		return bar;
	}

	static GameObject Part(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.AddComponent(typeof(Renderer));
		return go;
	}

	// A button of the popup that calls method on target when released.
	static void Button(PopupWindow popup, string name, MonoBehaviour target, string method)
	{
		GameObject go = Part(popup.gameObject, name);
		go.AddComponent(typeof(Collider));
		ButtonUI button = (ButtonUI)go.AddComponent(typeof(ButtonUI));
		button.scriptWithMethodToInvoke = target;
		button.methodToInvoke = method;
		button.materialStates = new Material[0];
		// The label is the name without "Button", so "CancelButton" shows "Cancel".
		Label(go, "Label", name.Replace("Button", ""));
		// Grows the array by one. popup.buttons must not be null, or reading its Length throws.
		Array.Resize(ref popup.buttons, popup.buttons.Length + 1);
		popup.buttons[popup.buttons.Length - 1] = button;
	}
}
