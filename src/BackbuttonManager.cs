/*
 * Shows an exit confirmation alert when Escape is released, unless one is already open or the
 * credits are showing. The handler is subscribed only while the alert is up; on Yes it logs the
 * event and triggers the exit interstitial, then clears the flag.
 */
using UnityEngine;

public class BackbuttonManager : MonoBehaviour {
	public static bool isBackPressed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (!isBackPressed && Input.GetKeyUp (KeyCode.Escape) && !Intro.IsCreditsShown) {
			isBackPressed = true;
			
			EtceteraAndroid.showAlert ("Exit Game", "Do you want to exit ?", "Yes", "No");
			
			EtceteraAndroidManager.alertButtonClickedEvent += HandlealertButtonClickedEvent;
		}
	}
	
	void HandlealertButtonClickedEvent (string obj) {
		if (obj == "Yes") {
			UDAnalytics.LogEvent ("Exiting Game");
			UDAdsManager.ExitInterstitEvent ();
		}
		isBackPressed = false;
		
		EtceteraAndroidManager.alertButtonClickedEvent -= HandlealertButtonClickedEvent;
	}
}
