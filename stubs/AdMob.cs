// Stand-in for the AdMob Android plug-in: the banner and interstitials print what would show.
using System;
using UnityEngine;

public enum AdMobAndroidAd { SMART_BANNER }
public enum AdMobAdPlacement { AD_LOCATION_BOTTOM }

public static class AdMobAndroidManager {
	public static Action interstitialReceivedAdEvent;
	public static Action interstitialDismissingScreenEvent;
}

public static class AdMobAndroid {
	static bool interstitialLoaded;

	static AdMobAndroid () {
		Engine.resets.Add (() => interstitialLoaded = false);
	}

	/// <summary>
	/// This stub does nothing, whereas the plug-in sets up ads for the publisher ID.
	/// </summary>
	public static void init (string publisherId) {}

	public static void createBanner (string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement) {
		Engine.Log ("ad: banner created");
	}

	public static void hideBanner (bool shouldHide) {
		Engine.Log (shouldHide ? "ad: banner hidden" : "ad: banner shown");
	}

	public static void requestInterstital (string adUnitId) {
		Engine.later.Add (() => {
			interstitialLoaded = true;
			if (AdMobAndroidManager.interstitialReceivedAdEvent != null) AdMobAndroidManager.interstitialReceivedAdEvent ();
		});
	}

	public static void displayInterstital () {
		if (!interstitialLoaded) return;
		interstitialLoaded = false;
		Engine.Log ("ad: interstitial shown");
		Engine.later.Add (() => {
			if (AdMobAndroidManager.interstitialDismissingScreenEvent != null) AdMobAndroidManager.interstitialDismissingScreenEvent ();
		});
	}
}
