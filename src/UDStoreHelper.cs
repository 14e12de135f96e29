/*
 * Connects to Google Play billing and reports purchases back to a scene object. Init queries the
 * inventory once billing is supported, marks vans already owned, calls initCallback with
 * "success", and only then attaches the purchase handlers, so the Buy methods depend on a
 * completed Init. Each Buy method records the object to notify in callbackGO. A successful
 * purchase is consumed at once, and a successful consume sends the matching method name to that
 * object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UDStoreHelper : MonoBehaviour {
	private const string BUY_VAN_2 = "com.peltavia.cityheistrun.van2";
	private const string BUY_VAN_3 = "com.peltavia.cityheistrun.van3";
	private const string BUY_COIN_PACK_1 = "com.peltavia.cityheistrun.coinpack1";
	private const string BUY_COIN_PACK_2 = "com.peltavia.cityheistrun.coinpack2";
	private const string BUY_COIN_PACK_3 = "com.peltavia.cityheistrun.coinpack3";

	/// <summary>
	/// Only the object from the latest Buy call receives the result message.
	/// </summary>
	private static GameObject callbackGO;
	private static bool isStoreInited;

	public static void Init(System.Action<string> initCallback){
		// After one successful inventory query, later calls report success at once without
		// touching billing.
		if (isStoreInited == false){
			GoogleIAB.enableLogging( true );
			// If billing is unsupported or the inventory query fails, initCallback is never
			// called.
			GoogleIABManager.billingNotSupportedEvent += (string status) => {

			};
			GoogleIABManager.billingSupportedEvent += () => {
				GoogleIABManager.queryInventoryFailedEvent += (string invStatus) => {

				};
				GoogleIABManager.queryInventorySucceededEvent += (List<GooglePurchase> purchases, List<GoogleSkuInfo> skuInfos) => {
					Debug.Log("....................outside foreach" + purchases.Count);
					foreach (GooglePurchase p in purchases){
						Debug.Log("...................inside foreach" + p.productId);
						if (p.productId == BUY_VAN_2){
							GameConstants.IsVan2Purchased = true;
						}
						if (p.productId == BUY_VAN_3){
							GameConstants.IsVan3Purchased = true;
						}
					}

					isStoreInited = true;
					initCallback("success");

					// The result message goes out only after the purchase has been consumed.
					GoogleIABManager.purchaseSucceededEvent += (GooglePurchase obj) => {
						GoogleIAB.consumeProduct(obj.productId);
					};

					GoogleIABManager.consumePurchaseSucceededEvent += (GooglePurchase p) => {
						if (p.productId == BUY_VAN_2){
							callbackGO.SendMessage("Van2PurchaseSuccessful");
						}else if (p.productId == BUY_VAN_3){
							callbackGO.SendMessage("Van3PurchaseSuccessful");
						}else if (p.productId == BUY_COIN_PACK_1){
							callbackGO.SendMessage("CoinPack1PurchaseSuccessful");
						}else if (p.productId == BUY_COIN_PACK_2){
							callbackGO.SendMessage("CoinPack2PurchaseSuccessful");
						}else if (p.productId == BUY_COIN_PACK_3){
							callbackGO.SendMessage("CoinPack3PurchaseSuccessful");
						}
					};

					GoogleIABManager.purchaseFailedEvent += (string stat) => {
						Debug.Log("Failed: " + stat);
					};
					
				};
				GoogleIAB.queryInventory(new string[]{BUY_VAN_2, BUY_VAN_3, BUY_COIN_PACK_1, BUY_COIN_PACK_2, BUY_COIN_PACK_3});
			};
			// Starting billing here is what later raises the supported or unsupported event
			// handled above.
			GoogleIAB.init ( "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY" );


		}else{
			initCallback("success");
		}
	}

	public static void BuyVan2(GameObject gameObject){
		callbackGO = gameObject;
		GoogleIAB.purchaseProduct(BUY_VAN_2);
	}

	public static void BuyVan3(GameObject gameObject){
		callbackGO = gameObject;
		GoogleIAB.purchaseProduct(BUY_VAN_3);
	}

	public static void BuyCoinPack1(GameObject gameObject){
		callbackGO = gameObject;
		GoogleIAB.purchaseProduct(BUY_COIN_PACK_1);
	}

	public static void BuyCoinPack2(GameObject gameObject){
		callbackGO = gameObject;
		GoogleIAB.purchaseProduct(BUY_COIN_PACK_2);
	}

	public static void BuyCoinPack3(GameObject gameObject){
		callbackGO = gameObject;
		GoogleIAB.purchaseProduct(BUY_COIN_PACK_3);
	}


}
