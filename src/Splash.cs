/*
 * Starts the game: turns on immersive mode, starts analytics and ads, writes default values into
 * GameConstants on the first play, increments the play count, starts the games service and loads
 * the intro scene after a delay.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {

	void Start () {



		EtceteraAndroid.enableImmersiveMode(true);
		UDAnalytics.Init();
		UDAdsManager.Init();
		UDAdsManager.HideBanner();
	
		// Runs only while GamePlayCount is zero, so later launches keep upgrades, the chosen van
		// and tutorial flags.
		if(GameConstants.GamePlayCount==0){
			GameConstants.CurrentBulletTimeLevel=0;
			GameConstants.CurrentMagnetLevel=0;
			GameConstants.CurrentShieldLevel=0;
			GameConstants.TotalDistance=0;
			GameConstants.Level_Reached=0;
			GameConstants.CurrentVanSelected=1;
			GameConstants.VideoViewedCoinPack=5;
			GameConstants.VideoViewedGemsPack=5;		
			GameConstants.HighScore=-1;
			GameConstants.ISShieldTutorialOver=false;
			GameConstants.ISMagnetTutorialOver=false;
			GameConstants.IsTutorialDone=false;
			UDAnalytics.LogEvent("Started Game First Time");
			GameConstants.IsSoundEnabled=true;
		}
		GameConstants.GamePlayCount++;
		UDAnalytics.LogEvent("Started Game for","Times",GameConstants.GamePlayCount.ToString());
		PlayGameServices.init ("YOUR_PLAY_GAMES_APP_ID", false, true, true);
		PlayGameServices.setAchievementToastSettings(GPGToastPlacement.GravityBottom,0);
		
		
		StartCoroutine("GoToIntro");
		
	
	}
	/// <summary>
	/// The two waits add up to 4.3 seconds of scaled time before the intro scene loads by name.
	/// </summary>
	IEnumerator GoToIntro()
    {
        yield return new WaitForSeconds(3.8f);
		yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("2. Intro");
    }
}
