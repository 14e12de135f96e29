// Stand-in for the analytics plug-ins, Flurry (FlurryAndroid) and Google Universal Analytics
// (Analytics.gua): each event is printed with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid {
	public static void onStartSession (string apiKey, bool initializeInUnity, bool enableLogging) {
		Engine.Log ("analytics: session started");
	}
	public static void logEvent (string eventName) { Engine.Log ("analytics: " + eventName); }
	public static void logEvent (string eventName, Dictionary<string, string> parameters) { logEvent (eventName, parameters, false); }
	public static void logEvent (string eventName, Dictionary<string, string> parameters, bool isTimed) {
		Engine.Log ("analytics: " + (isTimed ? "timed " : "") + eventName + " {" + string.Join (", ", parameters.Select (p => p.Key + "=" + p.Value)) + "}");
	}
}

public class Analytics {
	public static Analytics gua = new Analytics ();
	public void sendEventHit (string category, string action, string label, int value) {
		// The value is neither printed nor kept, whereas a real event hit sends it.
		Engine.Log ("analytics hit: " + category + "/" + action + "/" + label);
	}
	public void sendAppScreenHit (string screenName) { Engine.Log ("analytics screen: " + screenName); }
}
