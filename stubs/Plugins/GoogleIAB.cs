// Stand-in for the Android in-app billing plug-in behind MyStoreKitScript (GoogleIAB, GoogleIABManager):
// a purchase answers unpaid through purchaseFailedEvent and a restore finds nothing.
// Only a test may make a purchase paid (testPaid); it then completes with the product id as purchaseData.
using System;
using UnityEngine;

public static class GoogleIABManager {

	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void RaiseQueryInventoryFailed(string error) {
		if (queryInventoryFailedEvent != null) queryInventoryFailedEvent(error);
	}

	internal static void RaisePurchaseComplete(string purchaseData, string signature) {
		if (purchaseCompleteAwaitingVerificationEvent != null) purchaseCompleteAwaitingVerificationEvent(purchaseData, signature);
	}

	internal static void RaisePurchaseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
}

public static class GoogleIAB {

	// Set only by a test: purchases complete as paid while true (default false: unpaid).
	public static bool testPaid;

	public static void queryInventory(string[] skus) {
		Debug.Log("GoogleIAB: restore found nothing");
		GoogleIABManager.RaiseQueryInventoryFailed("not paid");
	}

	public static void purchaseProduct(string sku) {
		if (testPaid) {
			Debug.Log("GoogleIAB: " + sku + " paid (set by a test)");
			GoogleIABManager.RaisePurchaseComplete(sku, "test-signature");
		} else {
			Debug.Log("GoogleIAB: " + sku + " was not paid");
			GoogleIABManager.RaisePurchaseFailed("purchase of " + sku + " was not paid");
		}
	}
}
