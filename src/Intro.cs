/*
 * Drives the main menu scene. Start either shows a one-time update dialog or runs the daily return
 * reward, fills the high score, coin and level labels, applies the saved sound setting and shows a
 * banner. The other methods are menu actions: they load scenes, toggle sound, show credits, open
 * leaderboards, achievements or store pages, and slide a side panel in and out. ProcessReward and
 * OnRewardCollected switch between the reward screen and the tk2dCam object.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

public class Intro : MonoBehaviour {
	public GameObject CreditScreen, tk2dCam, PE3DButton, UpdateDialog;
	public tk2dSprite SoundIcon;
	public tk2dTextMesh CoinsText, DistanceText, HighestLevelDistance;
	public Transform[] ticks;
	public static int LevelIndex;
	public static bool IsCreditsShown;
	public tk2dTextMesh lblRewardMessage;
	public Transform rewardsScreen;
	public static AudioClip ButtonPress;
	public AudioClip BtnPress;
	// Use this for initialization
	void Start () {
		ButtonPress=BtnPress;
		// -1 stops the device screen from dimming while the menu is open.
		Screen.sleepTimeout = -1;
		LevelIndex = 0;
		
		// A returning player with more than one play gets the update dialog, and the reward waits
		// until HideUpdateDialog runs. A first-time player gets neither the dialog nor a reward on
		// this launch.
		if(!GameConstants.IsNewCarGiven)
		{
			if(GameConstants.GamePlayCount>1)
			{
				GameConstants.IsNewCarGiven=true;
				UpdateDialog.SetActive(true);
			}
			else
				GameConstants.IsNewCarGiven=true;
		}
		else
			ProcessReward();
		IsCreditsShown = false;
		// Restores normal speed so the menu tweens and the delayed Invoke calls run.
		Time.timeScale =1f;
		ShowIntro();
		if (GameConstants.HighScore == -1)
			DistanceText.text = "0 m";
		else
			DistanceText.text = GameConstants.HighScore.ToString() + " m";
		
		DistanceText.Commit ();
		CoinsText.text = GameConstants.TotalCoins.ToString ();
		CoinsText.Commit(); 
		HighestLevelDistance.text = GameConstants.Level_Reached+"/50";
		HighestLevelDistance.Commit ();
		
		// Turns immersive mode back on every 2 seconds so the system bars stay hidden after they
		// reappear.
		InvokeRepeating ("CheckImmersion", 0f, 2f);
		
		if(GameConstants.IsSoundEnabled)
		{
			Camera.main.GetComponent<AudioSource>().Play();
			SoundIcon.SetSprite("Btn_Sound1");
		}
		else
			SoundIcon.SetSprite("Btn_Sound2");
		
		UDAdsManager.ShowBanner();
	}

	void HideUpdateDialog()
	{
		UpdateDialog.SetActive(false);
		ProcessReward();
	}

	void GPSAuth()
	{
		PlayGameServices.authenticate();
	}
	
	void CheckImmersion(){
		EtceteraAndroid.enableImmersiveMode (true);}
	
	//Play btn function
	void GoToGame()
	{	
		// The one-second delay lets the RunButtonOut tween play before the scene changes.
		Invoke("LoadGame", 1f);
		UDAnalytics.LogEvent("Play Clicked");
		HOTween.Play("RunButtonOut");
	}
	
	void LoadGame()
	{
		Application.LoadLevel("6. Garage");
	}
	
	void ShowCredits()
	{	
		CreditScreen.SetActive(true);
		IsCreditsShown = true;
		
		UDAnalytics.LogEvent("Viewed Credits");
	}
	
	void HideCredits()
	{
		IsCreditsShown = false;
		CreditScreen.SetActive(false);
	}
	
	void ToggleSound()
	{
		GameConstants.IsSoundEnabled = !GameConstants.IsSoundEnabled;
		
		if(GameConstants.IsSoundEnabled)
		{
			SoundIcon.SetSprite("Btn_Sound1");
			Camera.main.audio.mute = false;
			Camera.main.audio.Play();
		}
		else
		{
			SoundIcon.SetSprite("Btn_Sound2");
			Camera.main.audio.mute = true;
		}
		
		UDAnalytics.LogEvent("Toggled", "Sound to", GameConstants.IsSoundEnabled.ToString());
	}
	
	void ShowIntro()
	{
		HOTween.To(Camera.main.transform, 0.5f, new TweenParms().Prop("position", new Vector3(0f, 0f, -10f)));
	}
	
	public void OpenStore()
	{
		UDAnalytics.LogEvent("Open Store", "Source", "Intro");
		Store.FromWhere = "Menu";
		Application.LoadLevel("5. Store");
	}
	
	void OpenLeaderboard()
	{
		if(PlayGameServices.isSignedIn())
			PlayGameServices.showLeaderboards();
		else
			PlayGameServices.authenticate();
		
		UDAnalytics.LogEvent("Opened Leaderboard", "Source",Application.loadedLevelName);
	}
	
	void OpenAchievement()
	{
		if(PlayGameServices.isSignedIn())
			PlayGameServices.showAchievements();
		else
			PlayGameServices.authenticate();
		
		UDAnalytics.LogEvent("Opened Achievement", "Source",Application.loadedLevelName);
	}
	
	void OpenMoreGames()
	{
		Application.OpenURL("market://search?q=pub:Example+Games+Studio");
		UDAnalytics.LogEvent("Opened More Games", "Source",Application.loadedLevelName);
	}
	
	void ProcessReward()
	{
		// long.Parse throws if the stored tick string is not a number. Days counts whole days
		// since the last paid visit. A value of 1 extends the streak, 0 closes the reward screen
		// and leaves LastStartTicks alone, and any other value restarts the streak at 1, including
		// a negative value from a clock set back.
		TimeSpan pastTime = TimeSpan.FromTicks(long.Parse(GameConstants.LastStartTicks));
		TimeSpan currTime = TimeSpan.FromTicks(System.DateTime.Now.Ticks);
		
		if((currTime-pastTime).Days == 1)
			GameConstants.ReturnStreak++;
		else if((currTime-pastTime).Days == 0)
		{
			OnRewardCollected();
			return;
		}
		else
			GameConstants.ReturnStreak = 1;
		
		tk2dCam.SetActive(false);
		rewardsScreen.gameObject.SetActive(true);
		
		// Caps the streak at 5, so ticks needs at least five entries. For example, a streak of 5
		// plus another next-day visit becomes 6, is clamped to 5 and pays 75 × 5 = 375 coins.
		GameConstants.ReturnStreak = Mathf.Clamp(GameConstants.ReturnStreak, 1, 5);
		
		// Only paid visits store the new time, so a same-day return is measured from the last
		// reward.
		GameConstants.LastStartTicks = System.DateTime.Now.Ticks.ToString();
		
		for(int i = 1;i<=GameConstants.ReturnStreak;i++)
		{
			ticks[i-1].gameObject.SetActive(true);
		}
		GameConstants.TotalCoins += 75*GameConstants.ReturnStreak;
		CoinsText.text = GameConstants.TotalCoins.ToString ();
		CoinsText.Commit();

		lblRewardMessage.text = string.Format("{0}",75*GameConstants.ReturnStreak);
		lblRewardMessage.Commit();
		
		UDAnalytics.LogEvent("Returned to Game", "Streak", GameConstants.ReturnStreak.ToString());
	}
	
	void OnRewardCollected()
	{
		UDAnalytics.LogEvent("Streak Reward Collected");
		rewardsScreen.gameObject.SetActive(false);
		tk2dCam.SetActive(true);
		
	}

	void OpenPE3D()
	{
		HOTween.Play("PE3DPanel");
		// Swapping the message makes the same button close the panel on its next press.
		PE3DButton.GetComponent<tk2dButton>().messageName = "ClosePE3D";
	}

	void ClosePE3D()
	{
		HOTween.Rewind("PE3DPanel");
		PE3DButton.GetComponent<tk2dButton>().messageName = "OpenPE3D";
	}
	
	void GotoPE3D()
	{	
		// Rewinds the panel first so it is closed when the player comes back.
		ClosePE3D();
		Application.OpenURL("market://details?id=com.examplestudio.parkingevo");
		UDAnalytics.LogEvent("Clicked Parking Evolution 3D icon");
	}
}
