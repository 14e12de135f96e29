// Stand-in for the Google in-app billing plug-in (GoogleIAB, GoogleIABManager). Nothing is ever
// paid here: a purchase fails unless a test's own call completes it. Answers come on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GooglePurchase {
	public string productId;
}

public class GoogleSkuInfo {
	public string productId;
}

public static class GoogleIABManager {
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
}

public static class GoogleIAB {
	static HashSet<string> owned = new HashSet<string> ();

	static GoogleIAB () {
		Engine.resets.Add (() => owned.Clear ());
	}

	public static void enableLogging (bool shouldEnable) {}

	/// <summary>
	/// Billing is always reported as supported and the key goes unchecked; billingNotSupportedEvent
	/// is never raised.
	/// </summary>
	public static void init (string publicKey) {
		Engine.later.Add (() => { if (GoogleIABManager.billingSupportedEvent != null) GoogleIABManager.billingSupportedEvent (); });
	}

	/// <summary>
	/// Reports no owned products, and each SKU holds only its product id, where the store would
	/// give details such as price and title.
	/// </summary>
	public static void queryInventory (string[] skus) {
		List<GooglePurchase> purchases = new List<GooglePurchase> ();
		List<GoogleSkuInfo> infos = skus.Select (s => new GoogleSkuInfo { productId = s }).ToList ();
		Engine.later.Add (() => {
			if (GoogleIABManager.queryInventorySucceededEvent != null) GoogleIABManager.queryInventorySucceededEvent (purchases, infos);
		});
	}

	public static void purchaseProduct (string sku) {
		Engine.Log ("billing: purchase " + sku + " not paid");
		Engine.later.Add (() => { if (GoogleIABManager.purchaseFailedEvent != null) GoogleIABManager.purchaseFailedEvent ("not paid"); });
	}

	// For a test only: the store reports the product as paid.
	public static void CompletePurchaseForTest (string sku) {
		owned.Add (sku);
		Engine.later.Add (() => {
			if (GoogleIABManager.purchaseSucceededEvent != null) GoogleIABManager.purchaseSucceededEvent (new GooglePurchase { productId = sku });
		});
	}

	public static void consumeProduct (string sku) {
		if (!owned.Remove (sku)) return;
		Engine.Log ("billing: consumed " + sku);
		Engine.later.Add (() => {
			if (GoogleIABManager.consumePurchaseSucceededEvent != null) GoogleIABManager.consumePurchaseSucceededEvent (new GooglePurchase { productId = sku });
		});
	}
}
