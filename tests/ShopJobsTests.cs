using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopJobsTests
{
	// A fresh data folder holding what the game stores once the first-play tips are done.
	static string TutorialDone()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
		Directory.CreateDirectory(data);
		File.WriteAllLines(Path.Combine(data, "playerprefs.txt"), new[] { "DisplayedIntroductionTip=int:1", "DisplayedShop=int:1", "DisplayedInventory=int:1" });
		return data;
	}

	static string Tip()
	{
		return ((SpriteText)GameObject.Find("TipText").GetComponent(typeof(SpriteText))).Text;
	}

	// 14: the first start accepts the item downloads; the next one lists them in the shop. Food is
	// sorted by silver price and the level 2 smoothie is locked; apples are bought three at a time
	// with silver and one is used at once; the gold-only tuxedo is refused for silver and, at 15
	// gold, can't be afforded; the mask is bought with gold.
	[Fact]
	public void ShopListsSellsUsesAndRefuses()
	{
		string data = TutorialDone();
		Play.Server();
		Play.Start(0, data);
		bool accepted = false;
		for (int i = 0; i < 600 && Application.loadedLevel == 0; i++)
			Play.Type(!accepted && (accepted = GameObject.Find("AcceptButton")) ? "tap AcceptButton" : "wait 0.1");
		Play.MainGame(6, data);

		Play.Type("tap InventoryButton", "wait 1", "tap ShopTab", "wait 1", "tap ShopFoodButton", "wait 4");
		ShopGUIItem[] items = Engine.AllObjects.Where(g => g.name == "ShopItem(Clone)").Select(g => (ShopGUIItem)g.GetComponent(typeof(ShopGUIItem))).ToArray();
		Assert.Equal(new[] { "Apple", "Water", "Orange Juice", "Sandwich", "Cupcake", "Berry Smoothie" }, items.Select(s => s.titleText.Text));
		Assert.Equal(new[] { false, false, false, false, false, true }, items.Select(s => s.lockedObject.active));

		Play.Type("tap ShopItem(Clone)#1", "tap PlusButton", "tap PlusButton", "tap BuySilverButton", "wait 1", "tap UseNowButton", "wait 2");
		Assert.Equal(185, CurrencyControl.inst.GetCurrency(Currencies.silver));
		Assert.Equal(3L, Play.Query("SELECT quantity FROM inventory WHERE inventoryID = 6"));
		Assert.Equal(15L, Play.Query("SELECT cost FROM purchasableReceipts WHERE purchasableID = 6 AND quantity = 3 AND currency = 'silver'"));

		Play.Type("tap MenuBackButton", "wait 1", "tap ShopClothingButton", "wait 3", "tap ShopItem(Clone)#1", "tap BuySilverButton");
		Assert.Equal("This item can only be bought with gold.", Tip());
		Play.Type("tap TipCloseButton", "wait 1", "tap BuyGoldButton");
		Assert.Equal("You can't afford this item.", Tip());
		Play.Type("tap TipCloseButton", "tap ConfirmCloseButton", "wait 1", "tap ShopItem(Clone)#2", "tap BuyGoldButton", "wait 1");
		Assert.Equal(7, CurrencyControl.inst.GetCurrency(Currencies.gold));
		Assert.Equal("Superhero Mask", Play.Query("SELECT name FROM inventory WHERE inventoryID = 447"));
		Assert.Equal(3L, Play.Query("SELECT cost FROM purchasableReceipts WHERE purchasableID = 447 AND currency = 'gold'"));
	}

	// 15: billing answers unpaid, so the pack ends cancelled with no gold; that clears the
	// connecting state, so the next pack, which the test makes billing pay, adds its 120 gold.
	[Fact]
	public void GoldPackCancelledUnpaidAndCreditedWhenPaid()
	{
		Play.MainGame(6, TutorialDone());
		Play.Type("tap GoldShopButton", "wait 1", "tap BuyGold1Button", "wait 1");
		Assert.Equal(10, CurrencyControl.inst.GetCurrency(Currencies.gold));
		IABAndroid.PayNextPurchaseInTest();
		Play.Type("tap BuyGold2Button", "wait 2");
		Assert.Equal(130, CurrencyControl.inst.GetCurrency(Currencies.gold));
		Assert.Equal(130L, Play.Query("SELECT gold FROM garsadex"));
	}
}
