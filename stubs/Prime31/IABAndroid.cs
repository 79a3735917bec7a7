// Stand-in for the Android in-app billing plug-in: it answers unpaid. Every purchase ends
// cancelled and is reported through IABAndroidManager; only a test's own call to
// PayNextPurchaseInTest makes the next purchase succeed.
using System;
using UnityEngine;

public static class IABAndroid
{
	static bool payNext;

	public static void init(string publicKey) { Debug.Log("IABAndroid.init"); }

	public static void purchaseProduct(string productId)
	{
		bool paid = payNext;
		payNext = false;
		Debug.Log("IABAndroid.purchaseProduct: " + productId + (paid ? " paid" : " cancelled (billing unavailable)"));
		if (paid) IABAndroidManager.Report(IABAndroidManager.purchaseSucceededEvent, productId);
		else IABAndroidManager.Report(IABAndroidManager.purchaseCancelledEvent, productId);
	}

	public static void stopBillingService() { Debug.Log("IABAndroid.stopBillingService"); }

	// For tests only.
	public static void PayNextPurchaseInTest() { payNext = true; }
}

public static class IABAndroidManager
{
	public static Action<string> purchaseSucceededEvent;
	public static Action<string> purchaseCancelledEvent;

	internal static void Report(Action<string> handler, string productId)
	{
		if (handler != null) handler(productId);
	}
}
