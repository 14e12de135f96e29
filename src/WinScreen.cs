/*
 * Runs the end-of-run results screen. Start first settles the mission through
 * CheckMissionCompletion, which reads the run counters on Gameplay and Player, awards gems and
 * sets IsMissionCompleted. A failed mission greys out the collect button and starts CollectReward
 * after 3 s. CollectReward calls ShowData, which adds the run to the shared GameConstants totals
 * (high score, total distance, coins), submits leaderboard scores, picks a popup and starts the
 * counting coroutines. The other handlers are not called anywhere in the class, so they are
 * reached by name through Unity messaging.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections;
using System;

public class WinScreen : MonoBehaviour {

	public tk2dTextMesh Coins, Distance, TotalDistance, NearMiss, TotalCoins, HighScoreText,lblUpgradeCount, BlastesCarsText, TotalGemsText;
	public tk2dTextMesh MissionTitleText,MissionNameText,MissionDiamondText;
    public tk2dSprite CollectButton;
	public GameObject DistanceAnim, CoinsAnim, NearMissAnim, NearMissIcon, NewHighScore;
	GameObject gPlusShareManager;
	GameObject fbShareManager;
	public GameObject SharePopup;
	public GameObject RateusPopup;
    public GameObject MissionCompleteDialog;
    public GameObject CoinAnim,NMAnim,CSAnim,UIObjects;
	public GameObject EarnFreePopup;
	public GameObject Stat1Anim, Stat2Anim, Stat3Anim;
    public ParticleSystem RewardCollected;
    /// <summary>
    /// Set only by CheckMissionCompletion and false by default; Start uses it to choose between the
    /// failure path and the reward tween.
    /// </summary>
    bool IsMissionCompleted;
    bool IsHighScored;
	public Transform IntroduceShopPopup;
	int counter=0;
    public AudioClip Rewardcollect;
    public AudioClip StatsAudio;
	// Use this for initialization
	void Start () {
        PlayerPrefs.Save();
        // This must run before the branch below, which reads IsMissionCompleted. It must also run
        // before ShowData, because mission 10 compares against the high score before ShowData
        // raises it.
        CheckMissionCompletion();
        // WaitForSeconds and Invoke both use scaled time. If the time scale were left at 0, the 3
        // s Invoke and every coroutine delay on this screen would never finish.
        Time.timeScale = 1.0f;
		IsHighScored = false;
        MissionCompleteDialog.SetActive(true);
	    
            if (!IsMissionCompleted)
            {
                // Both outcomes are logged under "Mission Status", with Failed or Completed.
                UDAnalytics.LogEvent("Mission Status", "Failed", MissionSelect.MissionID.ToString());
                MissionNameText.text = "Failed";
                MissionNameText.Commit();
                MissionTitleText.text = "Better Luck Next Time..";
                MissionTitleText.scale = new Vector3(1.9f, 1.9f, 1.9f);
                MissionTitleText.Commit();
                MissionDiamondText.text = "0";
                MissionDiamondText.Commit();
                // The button is disabled and greyed because a failed mission has nothing to
                // collect. The flow continues automatically through WaitSometime instead.
                CollectButton.gameObject.GetComponent<tk2dButton>().enabled = false;
                CollectButton.color = Color.grey;
                Invoke("WaitSometime", 3f);
            }
            else
            {
                // Unlike the failure branch, this branch schedules nothing else.
                HOTween.Play("RewardCollect");
                UDAnalytics.LogEvent("Mission Status", "Completed", MissionSelect.MissionID.ToString());
                
            }

        if (GameConstants.IsSoundEnabled)
        {
            Camera.main.GetComponent<AudioSource>().Play();
        }
	}
    void WaitSometime()
    {
        StartCoroutine("CollectReward");
    }
    void ShowData()
    {
        // ShowStatistics runs its first 0.4 s wait and returns straight away. By the time it
        // writes TotalCoins, the line below that adds the level coins has already run, so the
        // label shows the new total.
        StartCoroutine("ShowStatistics");
	    // This is written before the later line adds this run's distance, so the label shows the
	    // total from before this run.
	    TotalDistance.text = GameConstants.TotalDistance.ToString();
		TotalDistance.Commit();
		if (Gameplay.CurrentLevel > GameConstants.Level_Reached) {
			GameConstants.Level_Reached = Gameplay.CurrentLevel;
			UDAnalytics.LogEvent ("Level", "Max Reached", Gameplay.CurrentLevel.ToString ());
		}
		// The comparison uses the raw float, but the stored value is rounded up. For example,
		// 812.3 m against a high score of 812 stores 813, while exactly 812.0 is not a new high
		// score.
		if (Gameplay.LevelDistanceTravelled > GameConstants.HighScore) {
			GameConstants.HighScore = Mathf.CeilToInt (Gameplay.LevelDistanceTravelled);
			IsHighScored = true;
			HOTween.Play ("HighScoreTween");
			NewHighScore.SetActive (true);
		} 
		HighScoreText.text = GameConstants.HighScore.ToString () + " m";
		HighScoreText.Commit ();
		// UpdateDistance runs up to its first yield during this call. The counting then continues
		// over later frames.
		StartCoroutine ("UpdateDistance", Mathf.CeilToInt (Gameplay.LevelDistanceTravelled));
		GameConstants.TotalDistance += Mathf.CeilToInt (Gameplay.LevelDistanceTravelled);
		// The rate popup takes priority. At play count 20, an unrated player sees only the rate
		// popup, and a rated player sees the earn-free popup. A count of 7 shows neither.
		if (Gameplay.CurrentPlayCount % 4 == 0  &&  !GameConstants.IsRated) {
			RateusPopup.SetActive (true);
			UDAnalytics.LogEvent ("RateUs Shown");
		} else if (Gameplay.CurrentPlayCount % 5 == 0) {
			EarnFreePopup.SetActive (true);
			UDAnalytics.LogEvent ("Earn Free Popup Shown");
		}
		// Starts at once, then repeats every 2 s for as long as this component stays enabled,
		// reapplying immersive mode each time.
		InvokeRepeating ("CheckImmersion", 0, 2);
		// The total-distance board gets the running total, which already includes this run. The
		// high-score board gets this run rounded down, so 812.3 m submits 812 while HighScore
		// stores 813.
		PlayGameServices.submitScore ("LEADERBOARD_TOP_DISTANCE_ID", GameConstants.TotalDistance);
		PlayGameServices.submitScore ("LEADERBOARD_HIGH_SCORE_ID", Mathf.FloorToInt (Gameplay.LevelDistanceTravelled));
		CheckTotalDistanceAchievements ();
		// These lookups are cached for the share handlers, so those handlers depend on ShowData
		// having run first.
		gPlusShareManager = GameObject.Find ("GPlusManager");
		fbShareManager = GameObject.Find ("FBManager");
		PlayGameServices.loadScoresForLeaderboard ("LEADERBOARD_TOP_DISTANCE_ID", GPGLeaderboardTimeScope.AllTime, true, true);
		// Nothing on this screen sets IsStoreIntroduced, so the intro repeats on every results
		// screen until it is set elsewhere.
		if (!GameConstants.IsStoreIntroduced) {
			Invoke ("IntroShop", 2.2f);
		}
		Coins.text = Gameplay.LevelCoinsCollected.ToString ();
		Coins.Commit ();
		Distance.text = Gameplay.LevelDistanceTravelled.ToString ();
		Distance.Commit ();
		NearMiss.text = Gameplay.NearMissCount.ToString ();
		NearMiss.Commit ();
		// The coins are added before UpdateBadge, so the upgrade badge checks affordability
		// against the new balance.
		GameConstants.TotalCoins += Gameplay.LevelCoinsCollected;
		UpdateBadge ();
		UDAnalytics.LogEvent ("Coins Collected", "Total", GameConstants.TotalCoins.ToString (), "Level", Gameplay.LevelCoinsCollected.ToString ());
	}

    /// <summary>
    /// Reveals the three stats 0.4 s apart, each with its own tween and sound. One second after the
    /// last stat it fires the interstitial event, about 2.2 s after the coroutine starts.
    /// </summary>
    IEnumerator ShowStatistics()
    {
        yield return new WaitForSeconds(0.4f);
        CoinAnim.SetActive(true);
        Stat1Anim.SetActive(true);
        HOTween.Play("CoinsAnim");
        TotalCoins.text = GameConstants.TotalCoins.ToString();
        TotalCoins.Commit();
        if (GameConstants.IsSoundEnabled)
        {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(StatsAudio);
        }
        yield return new WaitForSeconds(0.4f);
        NMAnim.SetActive(true);
        Stat2Anim.SetActive(true);
        HOTween.Play("NMAnim");
        NearMiss.text = Gameplay.NearMissCount.ToString();
        NearMiss.Commit();
        if (GameConstants.IsSoundEnabled)
        {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(StatsAudio);
        }
        yield return new WaitForSeconds(0.4f);
        CSAnim.SetActive(true);
        Stat3Anim.SetActive(true);
        HOTween.Play("CSAnim");
   	    BlastesCarsText.text = Gameplay.CurrentBlastedCars.ToString();
		BlastesCarsText.Commit();
        if (GameConstants.IsSoundEnabled)
        {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(StatsAudio);
        }
        yield return new WaitForSeconds(1f);
       UDAdsManager.InterstitEvent();

    }
	/// <summary>
	/// Hides the whole mission panel, found as the parent of the mission name label.
	/// </summary>
	void HideNoCoinsDialog () {
		MissionNameText.transform.parent.gameObject.SetActive (false);
	}
	void IntroShop(){
		IntroduceShopPopup.gameObject.SetActive (true);
		UDAnalytics.LogEvent ("Introduce Store");
	}
	/// <summary>
	/// Counts the total distance, this run included. Only the highest threshold reached is
	/// unlocked per run: a 12000 m total unlocks the 10 km achievement but not 5 km or lower.
	/// </summary>
	void CheckTotalDistanceAchievements(){
		if (GameConstants.TotalDistance >= 50000f) {
			PlayGameServices.unlockAchievement ("ACHIEVEMENT_DISTANCE_50_KM_ID", true);
		} else if (GameConstants.TotalDistance >= 35000f) {
			PlayGameServices.unlockAchievement ("ACHIEVEMENT_DISTANCE_35_KM_ID", true);
		} else if (GameConstants.TotalDistance >= 20000f) {
			PlayGameServices.unlockAchievement ("ACHIEVEMENT_DISTANCE_20_KM_ID", true);
		} else if (GameConstants.TotalDistance >= 10000f) {
			PlayGameServices.unlockAchievement ("ACHIEVEMENT_DISTANCE_10_KM_ID", true);
		} else if (GameConstants.TotalDistance >= 5000f) {
			PlayGameServices.unlockAchievement ("ACHIEVEMENT_DISTANCE_5_KM_ID", true);
		} else if (GameConstants.TotalDistance >= 2500f) {
			PlayGameServices.unlockAchievement ("ACHIEVEMENT_DISTANCE_2500_M_ID", true);
		} else if (GameConstants.TotalDistance >= 1500f) {
			PlayGameServices.unlockAchievement ("ACHIEVEMENT_DISTANCE_1500_M_ID", true);
		} else if (GameConstants.TotalDistance >= 1000f) {
			PlayGameServices.unlockAchievement ("ACHIEVEMENT_DISTANCE_1000_M_ID", true);
		}
	}
	/// <summary>
	/// Logs the same event name as the automatic popup in ShowData.
	/// </summary>
	void ShowRateUsPopup(){
		UDAnalytics.LogEvent ("RateUs Shown");
		RateusPopup.SetActive (true);
	}
	/// <summary>
	/// Setting IsRated makes the play-count check in ShowData skip the rate popup from then on.
	/// </summary>
	void RateNow () {
		GameConstants.IsRated = true;
		Application.OpenURL ("market://details?id=com.example.smashrider");
		PlayGameServices.unlockAchievement ("ACHIEVEMENT_RATED_ID", true);
		RateusPopup.SetActive (false);
		UDAnalytics.LogEvent ("Rated Game");
	}

	void RateLater () {
		RateusPopup.SetActive (false);
	}
	void CheckImmersion(){
		EtceteraAndroid.enableImmersiveMode (true);
	}
	/// <summary>
	/// Steps by ld % stepModulus, not a fixed amount, with a floor of 1. Example: ld 1234 uses
	/// stepModulus 150, so the step is 34. ld 1200 gives remainder 0, so the step is 1, which is
	/// about 1200 frames.
	/// </summary>
	IEnumerator UpdateDistance (int ld){
		int stepModulus=0;
		if (ld < 1000) {
			stepModulus = 50;
		} else if (ld < 5000) {
			stepModulus = 150;
		} else {
			stepModulus = 300;
		}
		for (int i=0;i<=ld;i+=Mathf.Max(1, ld%stepModulus)) {
			Distance.text = i.ToString() + " m";
			Distance.Commit ();
			yield return new WaitForSeconds (0.001f);
		}
		Distance.text = ld+ " m";
		Distance.Commit ();
	}
	/// <summary>
	/// A false pauseStatus means the app is resuming, so immersive mode is turned back on.
	/// </summary>
	void OnApplicationPause(bool pauseStatus){
		
		if (!pauseStatus) {
			EtceteraAndroid.enableImmersiveMode (true);
		}
	}
	/// <summary>
	/// Counts the Coins label up one step at a time from the stored total to total plus level
	/// coins, then saves the sum. For example, a total of 100 and 25 level coins gives 26 updates
	/// from 100 to 125, each at least a frame apart, before TotalCoins becomes 125.
	/// </summary>
	IEnumerator UpdateCoins () {
		Coins.text = GameConstants.TotalCoins.ToString();
		Coins.Commit ();
		yield return new WaitForSeconds (0.3f);
		int newTotal = GameConstants.TotalCoins + Gameplay.LevelCoinsCollected;
		for (int i=GameConstants.TotalCoins;i<=newTotal;i++) {
			Coins.text = i.ToString();
			Coins.Commit ();
			yield return new WaitForSeconds (0.001f);
		}
		GameConstants.TotalCoins = newTotal;
	}
	/// <summary>
	/// Counts the label up in steps of 3 from the given base. With 10 level coins it shows base+0,
	/// +3, +6 and +9, then activates CoinsAnim.
	/// </summary>
	IEnumerator UpdateTotalCoins (int totalCoins) {
		yield return new WaitForSeconds (0.5f);
		for (int i=0;i<=Gameplay.LevelCoinsCollected;i+=3) {
			TotalCoins.text = (totalCoins + i).ToString();
			TotalCoins.Commit ();
			yield return new WaitForSeconds (0.001f);
		}
		CoinsAnim.SetActive(true);
	}
	/// <summary>
	/// FromWhere must be set before loading. Application.LoadLevel takes effect at the end of the
	/// frame, so the log line after it still runs and loadedLevelName still names this scene.
	/// </summary>
	void OpenStore () {
		Store.FromWhere = "Winscreen";
		Application.LoadLevel("5. Store");
		UDAnalytics.LogEvent ("Opened Store", "Source", Application.loadedLevelName);
	}
	/// <summary>
	/// The same deferred loading applies here and in Menu, so the log calls after LoadLevel still
	/// run.
	/// </summary>
	void Retry () {
		Application.LoadLevel("6. Garage");
		UDAnalytics.LogEvent ("Game Retried");
	}
	void Menu () {
		Application.LoadLevel("2. Intro");
		UDAnalytics.LogEvent ("Opened Home", "Source", Application.loadedLevelName);
	}
	/// <summary>
	/// Sets the coins-tab flag before OpenStore sets FromWhere and loads the store scene.
	/// </summary>
	void GoToStore () {
		Store.ShowCoinsTab = true;
		OpenStore ();
	}
	/// <summary>
	/// Intensity falls 0.03 to 0 in steps of 0.004, about 8 iterations at least 0.01 s apart. The
	/// position is then forced to the fixed camera spot, not the origin, and the rotation put back.
	/// </summary>
	IEnumerator ShakeCam(){
		// The half-second wait comes before the pose is recorded, so any movement during that time
		// becomes the base for the shake.
		yield return new WaitForSeconds (0.5f);
		Vector3 originPosition = transform.position;
		Quaternion originRotation = transform.rotation;
		float shake_intensity = .03f;
		float shake_decay = 0.004f;
		while(shake_intensity > 0){
			transform.position = originPosition + UnityEngine.Random.insideUnitSphere * shake_intensity;
			transform.rotation = new Quaternion(
				originRotation.x + UnityEngine.Random.Range(-shake_intensity,shake_intensity)*.1f,
				originRotation.y + UnityEngine.Random.Range(-shake_intensity,shake_intensity)*.1f,
				originRotation.z + UnityEngine.Random.Range(-shake_intensity,shake_intensity)*.1f,
				originRotation.w + UnityEngine.Random.Range(-shake_intensity,shake_intensity)*.1f);
			shake_intensity -= shake_decay;
			// The loop stops on the first negative value without a final wait. From 0.03, seven
			// steps leave 0.002 and the eighth gives -0.002.
			if (shake_intensity < 0) {
				break;
			}
			yield return new WaitForSeconds (0.01f);
		}
		transform.position = new Vector3 (0, 0, -10);
		transform.rotation = originRotation;
	}
	/// <summary>
	/// Sends "Share" to the manager cached in ShowData and passes this GameObject as the argument.
	/// </summary>
	void OnGPlusShare () {
		gPlusShareManager.SendMessage ("Share",gameObject);
		UDAnalytics.LogEvent ("Clicked on G+", "Source", Application.loadedLevelName);
	}
	/// <summary>
	/// Each call adds 300 coins and refreshes the TotalCoins label. The G+ and FB success paths
	/// behave the same, differing only in the event they log.
	/// </summary>
	void GPlusShareSucceeded () {

		EtceteraAndroid.showAlert ("Congratulations !!!", "You got 300 coins", "OK");
		GameConstants.TotalCoins += 300;
		TotalCoins.text = GameConstants.TotalCoins.ToString ();
		TotalCoins.Commit ();
		PlayGameServices.unlockAchievement ("ACHIEVEMENT_SHARED_ID", true);
		UDAnalytics.LogEvent ("Shared on G+", "Source", Application.loadedLevelName);
	}

	void GPlusShareFailed () {
		EtceteraAndroid.showAlert ("Sharing Failed", "Please try again", "OK");
	}

	void OnFBShare () {
		fbShareManager.SendMessage ("Share",gameObject);
		UDAnalytics.LogEvent ("Clicked on FB", "Source", Application.loadedLevelName);
	}
	void FBShareSucceeded () {
		EtceteraAndroid.showAlert ("Congratulations !!!", "You got 300 coins", "OK");
		GameConstants.TotalCoins += 300;
		TotalCoins.text = GameConstants.TotalCoins.ToString ();
		TotalCoins.Commit ();
		PlayGameServices.unlockAchievement ("ACHIEVEMENT_SHARED_ID", true);
		UDAnalytics.LogEvent ("Shared on FB", "Source", Application.loadedLevelName);
	}

	void FBShareFailed () {
		EtceteraAndroid.showAlert ("Sharing Failed", "Please try again", "OK");
	}
	/// <summary>
	/// The same send as OnFBShare, but without the analytics event. ChoseGPlus mirrors OnGPlusShare
	/// in the same way.
	/// </summary>
	void ChosefbShare () {
		fbShareManager.SendMessage ("Share",gameObject);
	}

	void ChoseGPlus () {
		gPlusShareManager.SendMessage ("Share",gameObject);
	}

	/// <summary>
	/// Unlocks the share achievement as soon as the page is opened and grants no coins, unlike the
	/// G+ and FB success handlers.
	/// </summary>
	void ShareOnTwitter () {
		Application.OpenURL("https://twitter.com/share/?via=ExampleStudio&url=http://game.example&text=Heat is ON! Escape from city traffic in this fast paced Endless Game");
		PlayGameServices.unlockAchievement ("ACHIEVEMENT_SHARED_ID", true);
		UDAnalytics.LogEvent ("Shared on Twitter", "Source", Application.loadedLevelName);
	}
	/// <summary>
	/// When the player is not signed in, this call only starts authentication and does not show the
	/// leaderboard. The event is logged either way. OpenAchievement follows the same pattern.
	/// </summary>
	void OpenLeaderboard () {
		if(PlayGameServices.isSignedIn()){
			PlayGameServices.showLeaderboards();
		}
		else{
			PlayGameServices.authenticate();
		}
		UDAnalytics.LogEvent ("Opened Leaderboard", "Source", Application.loadedLevelName);
	}
	void OpenAchievement () {
		if(PlayGameServices.isSignedIn()){
			PlayGameServices.showAchievements();
		}
		else{
			PlayGameServices.authenticate();
		}
		UDAnalytics.LogEvent ("Opened Achievement", "Source", Application.loadedLevelName);
	}

	/// <summary>
	/// Counts how many of the three upgrades the player can afford now. An upgrade counts when its
	/// level is below 5 and its cost at the current level index is no more than TotalCoins. For
	/// example, magnet level 2 with slot[2] = 500 and 600 coins counts as one. The level check runs
	/// first, so each slot array is read only at indexes 0 to 4.
	/// </summary>
	void UpdateBadge()
	{
		int updatesAvailable = 0;
		// The badge is switched on first and hidden again further down when there is nothing to
		// show.
		lblUpgradeCount.transform.parent.gameObject.SetActive (true);
		if (GameConstants.CurrentMagnetLevel < 5 && Store.MagnetUpgradeSlots [GameConstants.CurrentMagnetLevel] <= GameConstants.TotalCoins) {
			updatesAvailable++;
		}
		if (GameConstants.CurrentShieldLevel < 5 && Store.ShieldUpgradeSlots [GameConstants.CurrentShieldLevel] <= GameConstants.TotalCoins) {
			updatesAvailable++;
		}
		if (GameConstants.CurrentBulletTimeLevel < 5 && Store.BulletTimeUpgradeSlots [GameConstants.CurrentBulletTimeLevel] <= GameConstants.TotalCoins) {
			updatesAvailable++;
		}
		lblUpgradeCount.text = updatesAvailable.ToString();
		lblUpgradeCount.Commit ();
		if (updatesAvailable == 0 || !GameConstants.IsStoreIntroduced)
		{
			lblUpgradeCount.transform.parent.gameObject.SetActive (false);
		}
		else{
			// Moves the badge by a relative offset of about -0.026 on y, bouncing back and forth
			// with endless yoyo loops for as long as the badge exists.
			HOTween.To(lblUpgradeCount.transform.parent, 2.0f , new TweenParms().Prop("position", new Vector3(0f,-0.02588166f,0f), true).Ease(EaseType.EaseInBounce).Loops(-1, LoopType.Yoyo));
		}
	}
	
	/// <summary>
	/// Has one branch for each MissionID from 1 to 30; any other ID completes nothing. Rewards are
	/// 2 gems for missions 1 to 7, 3 for 8 to 15, 4 for 16 to 24 and 5 for 25 to 30. Only missions
	/// 1 to 20 set a per-mission flag. The thresholds mix strict and inclusive checks: mission 1
	/// needs more than 150 coins, so 150 fails, while mission 8 passes at exactly 300.
	/// </summary>
	void CheckMissionCompletion(){
		if (MissionSelect.MissionID == 1) {
			if (Gameplay.LevelCoinsCollected > 150) {
				IsMissionCompleted = true;
				GameConstants.isMission1Completed = true;
				GameConstants.TotalGems += 2;
			}
		}  else if (MissionSelect.MissionID == 2) {
			if (Gameplay.LevelDistanceTravelled > 300) {
				IsMissionCompleted = true;
				GameConstants.isMission2Completed = true;
				GameConstants.TotalGems += 2;
			}
		}  else if (MissionSelect.MissionID == 3) {
			if (Gameplay.ShieldCollected >= 1) {
				IsMissionCompleted = true;
				GameConstants.isMission3Completed = true;
				GameConstants.TotalGems += 2;
			}
		}  else if (MissionSelect.MissionID == 4) {
			if (Gameplay.MagnetCollected >= 1) {
				IsMissionCompleted = true;
				GameConstants.isMission4Completed = true;
				GameConstants.TotalGems += 2;
			}
		}  else if (MissionSelect.MissionID == 5) {
			if (Player.PassedThroughCars >= 1) {
				IsMissionCompleted = true;
				GameConstants.isMission5Completed = true;
				GameConstants.TotalGems += 2;
			}
		}  else if (MissionSelect.MissionID == 6) {
			if (Player.BrokenBarricades >= 2) {
				IsMissionCompleted = true;
				GameConstants.isMission6Completed = true;
				GameConstants.TotalGems += 2;
			}
		}  else if (MissionSelect.MissionID == 7) {
			if (Gameplay.CurrentBlastedCars > 5) {
				IsMissionCompleted = true;
				GameConstants.isMission7Completed = true;
				GameConstants.TotalGems += 2;
			}
		}  else if (MissionSelect.MissionID == 8) {
			if (Gameplay.LevelCoinsCollected >= 300) {
				IsMissionCompleted = true;
				GameConstants.isMission8Completed = true;
				GameConstants.TotalGems += 3;
			}
		}  else if (MissionSelect.MissionID == 9) {
			if (Gameplay.LevelDistanceTravelled >= 800) {
				IsMissionCompleted = true;
				GameConstants.isMission9Completed = true;
				GameConstants.TotalGems += 3;
			}
		}  else if (MissionSelect.MissionID == 10) {
			// The high score kept before this run; ShowData updates it later.
			if (Gameplay.LevelDistanceTravelled > GameConstants.HighScore) {
				IsMissionCompleted = true;
				GameConstants.isMission10Completed = true;
				GameConstants.TotalGems += 3;
			}
		}  else if (MissionSelect.MissionID == 11) {
			if (Gameplay.CurrentBlastedCars >= 15) {
				IsMissionCompleted = true;
				GameConstants.isMission11Completed = true;
				GameConstants.TotalGems += 3;
			}
		}  else if (MissionSelect.MissionID == 12) {
			if (Gameplay.NearMissCount >= 2) {
				IsMissionCompleted = true;
				GameConstants.isMission12Completed = true;
				GameConstants.TotalGems += 3;
			}
		}  else if (MissionSelect.MissionID == 13) {
			if (Gameplay.LevelCoinsCollected >= 500) {
				IsMissionCompleted = true;
				GameConstants.isMission13Completed = true;
				GameConstants.TotalGems += 3;
			}
		}  else if (MissionSelect.MissionID == 14) {
			if (Gameplay.MagnetCollected >= 5) {
				IsMissionCompleted = true;
				GameConstants.isMission14Completed = true;
				GameConstants.TotalGems += 3;
			}
		}  else if (MissionSelect.MissionID == 15) {
			if (Gameplay.NearMissCount >= 5) {
				IsMissionCompleted = true;
				GameConstants.isMission15Completed = true;
				GameConstants.TotalGems += 3;
			}
		}  else if (MissionSelect.MissionID == 16) {
			if (Gameplay.ShieldCollected >= 5) {
				IsMissionCompleted = true;
				GameConstants.isMission16Completed = true;
				GameConstants.TotalGems += 4;
			}
		}  else if (MissionSelect.MissionID == 17) {
			if (Gameplay.LevelCoinsCollected >= 1000) {
				IsMissionCompleted = true;
				GameConstants.isMission17Completed = true;
				GameConstants.TotalGems += 4;
			}
		}  else if (MissionSelect.MissionID == 18) {
			if (Gameplay.CurrentBlastedCars >= 30) {
				IsMissionCompleted = true;
				GameConstants.isMission18Completed = true;
				GameConstants.TotalGems += 4;
			}
		}  else if (MissionSelect.MissionID == 19) {
			if (Gameplay.LevelDistanceTravelled >= 1500) {
				IsMissionCompleted = true;
				GameConstants.isMission19Completed = true;
				GameConstants.TotalGems += 4;
			}
		}  else if (MissionSelect.MissionID == 20) {
			if (Gameplay.NearMissCount >= 10) {
				IsMissionCompleted = true;
				GameConstants.isMission20Completed = true;
				GameConstants.TotalGems += 4;
			}
		}  else if (MissionSelect.MissionID == 21) {
			if (Player.BrokenBarricades >= 5) {
				IsMissionCompleted = true;
				GameConstants.TotalGems += 4;
			}
		}  else if (MissionSelect.MissionID == 22) {
			if (Player.PassedThroughCars >= 3) {
				IsMissionCompleted = true;
				GameConstants.TotalGems += 4;
			}
		}  else if (MissionSelect.MissionID == 23) {
			if (Player.BrokenBarricades >= 10) {
				IsMissionCompleted = true;
				GameConstants.TotalGems += 4;
			}
		}  else if (MissionSelect.MissionID == 24) {
			if (Gameplay.LevelDistanceTravelled >= 2500) {
				IsMissionCompleted = true;
				GameConstants.TotalGems += 4;
			}
		}  else if (MissionSelect.MissionID == 25) {
			if (Gameplay.NearMissCount >= 20) {
				IsMissionCompleted = true;
				GameConstants.TotalGems += 5;
			}
		}  else if (MissionSelect.MissionID == 26) {
			if (Gameplay.MagnetCollected >= 10) {
				IsMissionCompleted = true;
				GameConstants.TotalGems += 5;
			}
		}  else if (MissionSelect.MissionID == 27) {
			if (Gameplay.ShieldCollected >= 10) {
				IsMissionCompleted = true;
				GameConstants.TotalGems += 5;
			}
		}  else if (MissionSelect.MissionID == 28) {
			if (Player.BrokenBarricades >= 20) {
				IsMissionCompleted = true;
				GameConstants.TotalGems += 5;
			}
		}  else if (MissionSelect.MissionID == 29) {
			if (Gameplay.LevelCoinsCollected >= 2000) {
				IsMissionCompleted = true;
				GameConstants.TotalGems += 5;
			}
		}  else if (MissionSelect.MissionID == 30) {
			if (Gameplay.LevelDistanceTravelled >= 5000) {
				IsMissionCompleted = true;
				GameConstants.TotalGems += 5;
			}
		}
		
		// Counts every completed run, whether or not that mission's flag was already set.
		if (IsMissionCompleted) {
			GameConstants.MissionsCompleted ++;
		}
		
		// These checks run on every results screen and match exact counts only. Moving from 4 to 5
		// unlocks the 5-mission achievement, and while the count stays at 5, later screens repeat
		// the same unlock call.
		if(GameConstants.MissionsCompleted == 2)
		{
			PlayGameServices.unlockAchievement("ACHIEVEMENT_MISSIONS_2_ID", true);
		}
		if(GameConstants.MissionsCompleted == 5)
		{
			PlayGameServices.unlockAchievement("ACHIEVEMENT_MISSIONS_5_ID", true);
		}
		if(GameConstants.MissionsCompleted == 10)
		{
			PlayGameServices.unlockAchievement("ACHIEVEMENT_MISSIONS_10_ID", true);
		}
		if(GameConstants.MissionsCompleted == 15)
		{
			PlayGameServices.unlockAchievement("ACHIEVEMENT_MISSIONS_15_ID", true);
		}
		if(GameConstants.MissionsCompleted == 20)
		{
			PlayGameServices.unlockAchievement("ACHIEVEMENT_MISSIONS_20_ID", true);
		}
		if(GameConstants.MissionsCompleted == 25)
		{
			PlayGameServices.unlockAchievement("ACHIEVEMENT_MISSIONS_25_ID", true);
		}
		if(GameConstants.MissionsCompleted == 30)
		{
			PlayGameServices.unlockAchievement("ACHIEVEMENT_MISSIONS_30_ID", true);
		}
	}

    /// <summary>
    /// Plays the reward sound and particles, then shows the gem total, which already includes the
    /// award from CheckMissionCompletion. It snaps the camera to the same fixed spot ShakeCam uses,
    /// then 0.2 s later runs ShowData and reveals the menu UI with its tweens.
    /// </summary>
    IEnumerator CollectReward()
    {
        if (GameConstants.IsSoundEnabled)
        {
            Camera.main.GetComponent<AudioSource>().PlayOneShot(Rewardcollect);
        }
        RewardCollected.Play();
        TotalGemsText.text = GameConstants.TotalGems.ToString();
        TotalGemsText.Commit();
        yield return new WaitForSeconds(0.15f);
        Camera.main.transform.position = new Vector3(0, 0, -10);
        yield return new WaitForSeconds(0.2f);
        ShowData();
        UIObjects.SetActive(true);
        HOTween.Play("ShowShop");
        HOTween.Play("MenuAnim");
        HOTween.Play("RetryAnim");
        HOTween.Play("RateUsAnim");
    }
	
	/// <summary>
	/// The tab flag must be set before the store scene loads. The event logs the current scene
	/// because LoadLevel has not taken effect yet. GetFreeGems works the same way with the gems
	/// tab.
	/// </summary>
	void GetFreeCoins () {
		Store.ShowCoinsTab = true;
		UDAnalytics.LogEvent ("Clicked Free Coins", "Source", Application.loadedLevelName);
		Application.LoadLevel ("5. Store");
	}
	void GetFreeGems () {
		Store.ShowGemsTab = true;
		UDAnalytics.LogEvent ("Clicked Free Gems", "Source", Application.loadedLevelName);
		Application.LoadLevel ("5. Store");
	}
	/// <summary>
	/// Closes only the earn-free popup that ShowData opens on every fifth play.
	/// </summary>
	void CloseFreePopup () {
		EarnFreePopup.SetActive (false);
	}
}
