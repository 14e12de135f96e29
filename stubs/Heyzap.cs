// Stand-in for the Heyzap ads plug-in (HeyzapAds, HZVideoAd, HZIncentivizedAd): a fetched ad is
// available until shown; showing it tells the listener set at that time how it went, on a later
// frame. A rewarded video is watched to its end unless a test closes it early.
using System.Collections.Generic;
using UnityEngine;

public static class HeyzapAds {
	public const int FLAG_NO_OPTIONS = 1;
	public static void start (string publisherId, int options) {}
}

public class HZAd<T> {
	public delegate void AdDisplayListener (string adState, string adTag);
	static HashSet<string> fetched = new HashSet<string> ();
	static AdDisplayListener listener;
	// For a test only: the next video is closed before its end.
	public static bool CloseNextForTest;

	static HZAd () {
		Engine.resets.Add (() => { fetched.Clear (); listener = null; });
	}

	public static void fetch (string tag) { fetched.Add (tag); }
	public static bool isAvailable (string tag) { return fetched.Contains (tag); }
	public static void setDisplayListener (AdDisplayListener displayListener) { listener = displayListener; }

	public static void show (string tag) {
		if (!fetched.Remove (tag)) return;
		Engine.Log ("ad: " + typeof (T).Name + " played");
		Engine.later.Add (() => {
			Tell ("show", tag);
			if (typeof (T) == typeof (HZIncentivizedAd)) Tell (CloseNextForTest ? "incentivized_result_incomplete" : "incentivized_result_complete", tag);
			CloseNextForTest = false;
			Tell ("hide", tag);
		});
	}

	static void Tell (string state, string tag) { if (listener != null) listener (state, tag); }
}

public class HZVideoAd : HZAd<HZVideoAd> {}
public class HZIncentivizedAd : HZAd<HZIncentivizedAd> {}
