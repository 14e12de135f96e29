/*
 * Puts the AdMob and Heyzap ad calls behind static methods. Init must run first: it starts both
 * networks, requests the first interstitial, fetches videos and creates the bottom banner, which
 * ShowBanner and HideBanner then toggle. IsInterstitialLoaded is set by the AdMob received event
 * and cleared when an interstitial is shown.
 */
using System;

public class UDAdsManager {
	private const int INTERSTIT_INTERVAL = 4;
	private static int interstitCounter;
	public static bool IsInterstitialLoaded;
	private static string BANNER_ID;
	private static string INTERSTITIAL_ID;

	public static void Init(){
		AdMobAndroid.init ("YOUR_ADMOB_PUBLISHER_ID");
		BANNER_ID = "YOUR_ADMOB_BANNER_UNIT_ID";
		INTERSTITIAL_ID = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";
		AdMobAndroid.requestInterstital (INTERSTITIAL_ID);
		AdMobAndroidManager.interstitialReceivedAdEvent += InerstitialRecieved;

		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZVideoAd.fetch("default");
		HZIncentivizedAd.fetch("default");

		CreateBanner();
	}

	public static void InerstitialRecieved(){
		IsInterstitialLoaded = true;
	}

	public static void CreateBanner(){
		AdMobAndroid.createBanner (BANNER_ID, AdMobAndroidAd.SMART_BANNER, AdMobAdPlacement.AD_LOCATION_BOTTOM);
	}

	public static void ShowBanner(){
		AdMobAndroid.hideBanner (false);
	}

	public static void HideBanner(){
		AdMobAndroid.hideBanner (true);
	}

	public static void InterstitEvent(){
		// The counter cycles 1, 2, 3, 0. On 3 a new interstitial is requested, and on 0 one is
		// shown if loaded, so at most every fourth call shows an ad.
		interstitCounter = (interstitCounter + 1) % INTERSTIT_INTERVAL;
		if (interstitCounter == (INTERSTIT_INTERVAL - 1)) {
			AdMobAndroid.requestInterstital (INTERSTITIAL_ID);
		}else if (interstitCounter == 0) {
			if (IsInterstitialLoaded) {
				AdMobAndroid.displayInterstital ();
				AdMobAndroid.requestInterstital (INTERSTITIAL_ID);
				IsInterstitialLoaded = false;
			}
		}
	}

	public static void ExitInterstitEvent(){
		// Shows a Heyzap video if one is available, otherwise a loaded AdMob interstitial, and
		// quits when it is hidden, clicked or fails or when the interstitial is dismissed; with
		// neither ready the app quits at once.
		if (HZVideoAd.isAvailable("default")) {
            HZVideoAd.AdDisplayListener listener = new HZVideoAd.AdDisplayListener((string adState, string adTag) => {
                if (adState.Equals("hide") || adState.Equals("click") || adState.Equals("failed"))
                {
                    UnityEngine.Application.Quit();
                }
            });
            HZVideoAd.setDisplayListener(listener);
			HZVideoAd.show("default");

		} else {
			if (IsInterstitialLoaded) {
				AdMobAndroid.displayInterstital ();
				AdMobAndroidManager.interstitialDismissingScreenEvent += HandledismissingOverlayEvent;
			} else {
				UnityEngine.Application.Quit();
			}
		}
	}

	static void HandledismissingOverlayEvent ()
	{
		UnityEngine.Application.Quit();
	}
}
