// Stand-in for the Etcetera Android plug-in: alerts print and wait for the user's answer, which
// the host delivers; immersive mode shows nothing.
using System;
using UnityEngine;

public static class EtceteraAndroidManager {
	public static Action<string> alertButtonClickedEvent;
}

public static class EtceteraAndroid {
	static bool alertOpen;

	public static void showAlert (string title, string message, string positiveButton) {
		alertOpen = true;
		Engine.Log ("alert: " + title + " / " + message + " [" + positiveButton + "]");
	}

	public static void showAlert (string title, string message, string positiveButton, string negativeButton) {
		alertOpen = true;
		Engine.Log ("alert: " + title + " / " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}

	public static void enableImmersiveMode (bool shouldEnable) {}

	// The user presses a button of the open alert.
	public static void Answer (string button) {
		if (!alertOpen) { Engine.Log ("no alert is open"); return; }
		alertOpen = false;
		if (EtceteraAndroidManager.alertButtonClickedEvent != null) EtceteraAndroidManager.alertButtonClickedEvent (button);
	}
}
