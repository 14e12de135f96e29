/*
 * Drives the game end to end, one job per test, through the RunTest base. A test sets saved values
 * on GameConstants or Gameplay statics, opens a scene or starts a run, and feeds input and time
 * through Game (Tap, Tilt, Hold, Swipe, Back, Alert, Wait). It then checks saved values, the
 * loaded scene and trace lines printed by stubs and text meshes. Several stubs answer on a later
 * frame, so a Game.Wait usually sits between an action and its check. The first test expects
 * defaults it never sets, so the tests rely on starting from a fresh save. The last test also runs
 * the built program as a child process on the same prefs file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job in the design's list, in its order.
public class JobTests : RunTest {

	/// <summary>
	/// A first launch gives play count 1, high score -1, sound on and car 1, and sends the
	/// first-time analytics event; the second Game.Start stands for the next launch, which counts 2
	/// and does not send that event again.
	/// </summary>
	[Fact]
	public void FirstLaunchSetsDefaultsStartsServicesAndOpensIntroAfterFourPointThreeSeconds () {
		Assert.Equal (1, GameConstants.GamePlayCount);
		Assert.Equal (-1, GameConstants.HighScore);
		Assert.True (GameConstants.IsSoundEnabled);
		Assert.Equal (1, GameConstants.CurrentVanSelected);
		Assert.True (Traced ("analytics: Started Game First Time"));
		Assert.True (Traced ("Play Games: started"));
		// Waiting 4.1 s and then 0.2 s more brackets the switch: the game is still on the splash
		// at 4.1 s and on the intro by 4.3 s.
		Game.Wait (4.1f);
		Assert.Equal ("1. Splash", Application.loadedLevelName);
		Game.Wait (0.2f);
		Assert.Equal ("2. Intro", Application.loadedLevelName);

		Game.Start ();
		Game.Wait (0.1f);
		Assert.Equal (2, GameConstants.GamePlayCount);
		Assert.False (Traced ("analytics: Started Game First Time"));
	}

	/// <summary>
	/// Values are set before Open so the menu reads them on load: high score 345 shows as "345 m",
	/// and level 7 shows against the 50-level cap as "7/50".
	/// </summary>
	[Fact]
	public void MainMenuShowsProgressTogglesSoundAndOpensLinks () {
		GameConstants.TotalCoins = 120;
		GameConstants.HighScore = 345;
		GameConstants.Level_Reached = 7;
		Open ("2. Intro");
		Assert.Equal ("345 m", Text ("DistanceText"));
		Assert.Equal ("120", Text ("CoinsText"));
		Assert.Equal ("7/50", Text ("HighestLevelDistance"));

		// The sound toggle does three things: it clears the saved flag, mutes the main camera's
		// audio and swaps the icon to Btn_Sound2.
		Game.Tap ("ToggleSound");
		Assert.False (GameConstants.IsSoundEnabled);
		Assert.True (Camera.main.audio.mute);
		Assert.True (Traced ("SoundIcon: sprite Btn_Sound2"));
		Game.Tap ("ShowCredits");
		Assert.True (Shown ("CreditScreen"));
		Game.Tap ("HideCredits");
		Assert.False (Shown ("CreditScreen"));
		Game.Tap ("OpenMoreGames");
		Assert.True (Traced ("open URL: market://search?q=pub:Example+Games+Studio"));
		// The PE3D button swaps its own messageName, so the same button alternates between opening
		// and closing the panel; GotoPE3D also opens the store link.
		Game.Tap ("OpenPE3D");
		Assert.Equal ("ClosePE3D", Find ("PE3DButton").GetComponent<tk2dButton> ().messageName);
		Game.Tap ("GotoPE3D");
		Assert.Equal ("OpenPE3D", Find ("PE3DButton").GetComponent<tk2dButton> ().messageName);
		Assert.True (Traced ("open URL: market://details?id=com.examplestudio.parkingevo"));

		// The first tap shows no achievement list even after 0.1 s; only the second tap shows it.
		Game.Tap ("OpenAchievement");
		Game.Wait (0.1f);
		Assert.False (Traced ("Play Games: achievements shown"));
		Game.Tap ("OpenAchievement");
		Assert.True (Traced ("Play Games: achievements shown"));
	}

	/// <summary>
	/// A last start 30 hours ago counts as the next day, more than one day and less than two. The
	/// streak goes 2 to 3 and pays 3 × 75 = 225 coins, so the total goes 10 + 225 = 235. The third
	/// tick is shown and the fourth is not.
	/// </summary>
	[Fact]
	public void ReturningTheNextDayExtendsTheStreakAndPays75CoinsADay () {
		GameConstants.IsNewCarGiven = true;
		GameConstants.ReturnStreak = 2;
		GameConstants.LastStartTicks = DateTime.Now.AddHours (-30).Ticks.ToString ();
		GameConstants.TotalCoins = 10;
		Open ("2. Intro");
		Assert.Equal (3, GameConstants.ReturnStreak);
		Assert.Equal (235, GameConstants.TotalCoins);
		Assert.Equal ("225", Text ("lblRewardMessage"));
		Assert.True (Shown ("Tick3"));
		Assert.False (Shown ("Tick4"));
	}

	/// <summary>
	/// "No" leaves the game running. "Yes" does not quit on the same frame: the quit request
	/// appears one wait later, after the exit video ad is traced as played.
	/// </summary>
	[Fact]
	public void BackAsksBeforeExitingAndYesShowsTheExitAdThenQuits () {
		Open ("2. Intro");
		Game.Back ();
		Assert.True (Traced ("alert: Exit Game / Do you want to exit ? [Yes] [No]"));
		Game.Alert ("No");
		Game.Wait (0.1f);
		Assert.False (Engine.QuitRequested);

		Game.Back ();
		Game.Alert ("Yes");
		Assert.False (Engine.QuitRequested);
		Game.Wait (0.1f);
		Assert.True (Traced ("ad: HZVideoAd played"));
		Assert.True (Engine.QuitRequested);
	}

	/// <summary>
	/// The garage opens on car 1. A swipe to the left turns the carousel to car 2, and the 0.6 s
	/// wait covers the turn. Car 2's price, 2500 coins and 10 gems, shows with it. The third
	/// argument of Assert.Equal rounds both values to 3 decimals before comparing.
	/// </summary>
	[Fact]
	public void SwipesAndArrowsTurnTheCarouselToShowTheCarInFront () {
		Open ("6. Garage");
		Assert.Equal ("Oceanic X1", Text ("CarNameText"));
		Game.Swipe (false);
		Game.Wait (0.6f);
		Assert.Equal ("Leather Vlad", Text ("CarNameText"));
		Assert.Equal ("2500", Text ("CoinsText"));
		Assert.Equal ("10", Text ("GemsText"));
		Assert.Equal (2, GameConstants.CurrentVanSelected);
		Assert.Equal (0.9f, Find ("PlayButton").transform.localPosition.x, 3);

		Game.Tap ("ClickedLeftArrow");
		Game.Wait (0.6f);
		Assert.Equal ("Oceanic X1", Text ("CarNameText"));
		Assert.Equal (0.39f, Find ("PlayButton").transform.localPosition.x, 3);
	}

	/// <summary>
	/// Car 2 costs 2500 coins and 10 gems, so 3000 and 12 leave 500 and 2, and its achievement
	/// unlocks. Car 3 is then out of reach with 500 coins: the purchase flag stays off, the
	/// not-enough dialog opens and the coins stay at 500.
	/// </summary>
	[Fact]
	public void BuyingACarTakesCoinsAndGemsOrShowsTheNotEnoughDialog () {
		GameConstants.TotalCoins = 3000;
		GameConstants.TotalGems = 12;
		GameConstants.CurrentVanSelected = 2;
		Open ("6. Garage");
		Game.Tap ("PurchaseThisCar");
		Assert.True (GameConstants.IsVan2Purchased);
		Assert.Equal (500, GameConstants.TotalCoins);
		Assert.Equal (2, GameConstants.TotalGems);
		Assert.Equal ("500", Text ("TotalCoinsText"));
		Assert.True (Traced ("Play Games: achievement YOUR_ACHIEVEMENT_ID_CAR_2"));

		Game.Tap ("ClickedRightArrow");
		Game.Wait (0.6f);
		Assert.Equal ("Dement Assault", Text ("CarNameText"));
		Game.Tap ("PurchaseThisCar");
		Assert.False (GameConstants.IsVan3Purchased);
		Assert.True (Shown ("NoCoinsDialog"));
		Assert.Equal (500, GameConstants.TotalCoins);
	}

	/// <summary>
	/// Before the tutorial is done, the garage's play button always loads Game_1.
	/// </summary>
	[Fact]
	public void TheTutorialRunIsAlwaysGame1AndLaterRunsFollowTheLevelOrder () {
		Open ("6. Garage");
		Game.Tap ("LoadGameplay");
		Game.Wait (0.1f);
		Assert.Equal ("3. Game_1", Application.loadedLevelName);

		// Once the tutorial is done, four runs in a row load scenes 1, 2, 3 and then 2 again, and
		// WhichLevelLoaded matches each scene's number.
		GameConstants.IsTutorialDone = true;
		Open ("2. Intro");
		string[] loaded = new string[4];
		for (int i = 0; i < 4; i++) {
			Open ("6. Garage");
			Game.Tap ("LoadGameplay");
			Game.Wait (0.1f);
			loaded[i] = Application.loadedLevelName + " " + Gameplay.WhichLevelLoaded;
		}
		Assert.Equal (new[] { "3. Game_1 1", "3. Game_2 2", "3. Game_3 3", "3. Game_2 2" }, loaded);
	}

	/// <summary>
	/// Tilting -0.3 for 0.5 s moves the van to x between -8 and -7, while the road piece Env1 has
	/// scrolled behind z -20.
	/// </summary>
	[Fact]
	public void ARunSteersByTiltScrollsMeetsTrafficAndEndsInACrashWithResults () {
		GameConstants.IsTutorialDone = true;
		Open ("3. Game_1");
		Game.Tilt (-0.3f);
		Game.Wait (0.5f);
		Assert.InRange (Find ("Player").transform.position.x, -8f, -7f);
		Assert.True (Find ("Env1").transform.position.z < -20);
		Game.Tilt (0);
		// The run is left to play out, for up to 120 × 0.5 s = 60 s, until a crash leaves the
		// scene. The crash vibrates and opens the results screen.
		for (int i = 0; i < 120 && Application.loadedLevelName == "3. Game_1"; i++) Game.Wait (0.5f);
		Assert.True (Traced ("vibrate"));
		Assert.Equal ("4. WinScreen", Application.loadedLevelName);
		// The level is whole hundreds of metres, capped at 50: for example, 1234.5 m gives 12. The
		// distance shown and kept as the high score is rounded up, so 1234.5 gives 1235.
		Assert.Equal (Math.Min ((int)(Gameplay.LevelDistanceTravelled / 100), 50), Gameplay.CurrentLevel);
		int distance = Mathf.CeilToInt (Gameplay.LevelDistanceTravelled);
		// The counter runs up to the run's distance, one step a frame.
		for (int i = 0; i < 200 && !Traced ("Distance: " + distance + " m"); i++) Game.Wait (0.5f);
		Assert.Equal (distance, GameConstants.HighScore);
		Assert.True (Traced ("Distance: " + distance + " m"));
	}

	[Fact]
	public void AMagnetCountsDownAndDrawsCoinsFromAnotherLane () {
		// The magnet's countdown starts at 5. A coin wave 8 units to the side still gives 5 coins
		// within 2 s, and the magnet is off about 5.5 s after pickup.
		Gameplay gameplay = RunWithPickup (g => g.MagnetPickup, 20);
		Game.Wait (0.5f);
		Assert.True (Player.IsMagnetActive);
		Assert.Equal (1, Gameplay.MagnetCollected);
		Assert.True (Traced ("CountdownText: 5"));
		Spawn (gameplay.CoinWave, 8, 30);
		Game.Wait (2f);
		Assert.Equal (5, Gameplay.LevelCoinsCollected);
		Game.Wait (3f);
		Assert.False (Player.IsMagnetActive);
		// A second magnet while one is active runs its own full time and a single count.
		Spawn (gameplay.MagnetPickup, 0, 20);
		Game.Wait (3f);
		Spawn (gameplay.MagnetPickup, 0, 20);
		// This check comes 2.6 s after the second pickup, which is 5.6 s after the first and past
		// the first magnet's 5 s. The magnet still being on, with the countdown at 3, shows the
		// second magnet's own time running.
		Game.Wait (2.6f);
		Assert.True (Player.IsMagnetActive);
		Assert.Equal ("3", Text ("CountdownText"));
	}

	[Fact]
	public void AShieldBlastsCarsForCoinsInsteadOfCrashing () {
		// With the shield on, a car in the van's lane does not end the run. The car is counted as
		// blasted, its AICar is switched off, and within another second the car and the Blast
		// clone are both gone.
		Gameplay gameplay = RunWithPickup (g => g.ShieldPickup, 20);
		Game.Wait (0.5f);
		Assert.True (Player.IsShieldActive);
		Assert.True (Shown ("Shield"));
		GameObject car = Spawn (gameplay.Cars[0], 0, 20);
		Game.Wait (1f);
		Assert.Equal ("3. Game_1", Application.loadedLevelName);
		Assert.Equal (1, Gameplay.CurrentBlastedCars);
		// One coin from ShieldBlast itself and one from its CoinCollected message.
		Assert.Equal (2, Gameplay.LevelCoinsCollected);
		Assert.False (car.GetComponent<AICar> ().enabled);
		Game.Wait (1f);
		Assert.DoesNotContain (car, Engine.Objects);
		Assert.Null (Find ("Blast(Clone)"));
		// A second shield while one is active lasts its own full time.
		Spawn (gameplay.ShieldPickup, 0, 20);
		Game.Wait (5f);
		Spawn (gameplay.Cars[0], 0, 20);
		Game.Wait (1f);
		Assert.True (Player.IsShieldActive);
		Assert.Equal ("3. Game_1", Application.loadedLevelName);
	}

	/// <summary>
	/// The 2.1 s wait lets the run reach level 1. BoostIsCappedByTheLevel in RuleTests shows that
	/// boost does not lift the multiplier at level 0. Holding 0.5 s then pushes the multiplier
	/// above 1.3, drains the meter, breaks the barricade 15 ahead and leaves time at half speed,
	/// and the run goes on.
	/// </summary>
	[Fact]
	public void HoldingBoostsDrainsTheMeterAndSmashesABarricade () {
		GameConstants.IsTutorialDone = true;
		Gameplay gameplay = Run ();
		Game.Wait (2.1f);
		Assert.Equal (1, Gameplay.CurrentLevel);
		float meter = Van ().BoostMeter.scale.x;
		Spawn (gameplay.Barricade, 0, 15);
		Game.Hold (0.5f);
		Assert.True (Player.BoostMultiplier > 1.3f);
		Assert.True (Van ().BoostMeter.scale.x < meter);
		Assert.Equal (1, Player.BrokenBarricades);
		Assert.Equal (0.5f, Time.timeScale);
		Assert.Equal ("3. Game_1", Application.loadedLevelName);
	}

	/// <summary>
	/// The bus counts as two near misses worth 20 coins in all, and "+10" is shown. In RuleTests,
	/// an ordinary car (Cars[0]) in the same spot gives two near misses but only 10 coins. The
	/// near-miss achievement unlocks here as well.
	/// </summary>
	[Fact]
	public void ABusPassingCloseIsANearMissWorthTenCoins () {
		Gameplay gameplay = Run ();
		Spawn (gameplay.Cars[1], 4, 20);
		Game.Wait (2f);
		Assert.Equal (2, Gameplay.NearMissCount);
		Assert.Equal (20, Gameplay.LevelCoinsCollected);
		Assert.True (Traced ("CoinForNMText: +10"));
		Assert.True (Traced ("Play Games: achievement YOUR_EVADER_ACHIEVEMENT_ID"));
	}

	[Fact]
	public void EachRunHasTheNextMissionAndMeetingItPaysGems () {
		Open ("3. Game_1");
		Assert.True (Traced ("MissionText: Collect 150 Coins in one run!"));
		// The total is set to 151, not 150, because RuleTests shows that exactly 150 coins fails
		// mission 1.
		Gameplay.LevelCoinsCollected = 151;
		// Ending the run by GameOver marks the mission met and pays 2 gems. The next run then asks
		// for mission 2.
		Game.Tap ("GameOver");
		Game.Wait (0.1f);
		Assert.Equal ("4. WinScreen", Application.loadedLevelName);
		Assert.Equal (1, GameConstants.MissionsCompleted);
		Assert.Equal (2, GameConstants.TotalGems);
		Assert.True (GameConstants.isMission1Completed);
		Game.Tap ("CollectReward");
		Game.Wait (0.1f);
		Assert.True (Traced ("TotalGemsText: 2"));
		Open ("3. Game_1");
		Assert.Equal (2, MissionSelect.MissionID);
	}

	/// <summary>
	/// The results screen is opened with a prepared run. Its mission 1 fails with 40 coins, and the
	/// screen is checked after 5 s.
	/// </summary>
	[Fact]
	public void TheResultsScreenKeepsTheRunAndSubmitsScores () {
		GameConstants.IsStoreIntroduced = true;
		GameConstants.TotalCoins = 300;
		Gameplay.LevelDistanceTravelled = 1234.5f;
		Gameplay.CurrentLevel = 12;
		Gameplay.LevelCoinsCollected = 40;
		Gameplay.NearMissCount = 3;
		Gameplay.CurrentPlayCount = 4;
		MissionSelect.CallMission (1);
		Open ("4. WinScreen");
		Assert.True (Traced ("MissionNameText: Failed"));
		Game.Wait (5f);
		// The 1234.5 m run is rounded up to 1235 for the high score, the total distance and the
		// top-distance leaderboard, but the high-score leaderboard gets it cut down to 1234. The
		// coins go 300 + 40 = 340, and the 1000 m achievement unlocks.
		Assert.Equal (1235, GameConstants.HighScore);
		Assert.Equal (1235, GameConstants.TotalDistance);
		Assert.Equal (12, GameConstants.Level_Reached);
		Assert.Equal (340, GameConstants.TotalCoins);
		Assert.True (Traced ("HighScoreText: 1235 m"));
		Assert.True (Traced ("Distance: 1235 m"));
		Assert.True (Traced ("TotalCoins: 340"));
		Assert.True (Traced ("Play Games: score 1235 to LEADERBOARD_TOP_DISTANCE_ID"));
		Assert.True (Traced ("Play Games: score 1234 to LEADERBOARD_HIGH_SCORE_ID"));
		Assert.True (Traced ("Play Games: achievement ACHIEVEMENT_DISTANCE_1000_M_ID"));
		// At play count 4 and not yet rated, the rating popup shows. With the store introduced and
		// 340 coins, the upgrade count reads 3.
		Assert.True (Shown ("RateusPopup"));
		Assert.True (Shown ("lblUpgradeCount"));
		Assert.Equal ("3", Text ("lblUpgradeCount"));
	}

	/// <summary>
	/// Rating sets the rated flag and opens the store page, and Twitter sharing opens a share URL.
	/// The 3.5 s wait comes before any share is tapped, as in the other results-screen tests.
	/// </summary>
	[Fact]
	public void RatingAndSharingOpenLinksAndAShareGives300Coins () {
		Open ("4. WinScreen");
		Game.Tap ("RateNow");
		Assert.True (GameConstants.IsRated);
		Assert.True (Traced ("open URL: market://details?id=com.example.smashrider"));
		Game.Tap ("ShareOnTwitter");
		Assert.Contains (Engine.Trace, l => l.StartsWith ("open URL: https://twitter.com/share/"));
		Game.Wait (3.5f);
		int coins = GameConstants.TotalCoins;
		// A Google+ share pays 300 coins one frame later and shows a congratulations alert. A
		// Facebook share then pays another 300, for 600 in all, and unlocks the shared
		// achievement.
		Game.Tap ("OnGPlusShare");
		Game.Wait (0.1f);
		Assert.Equal (coins + 300, GameConstants.TotalCoins);
		Assert.True (Traced ("TotalCoins: " + (coins + 300)));
		Assert.True (Traced ("alert: Congratulations !!! / You got 300 coins [OK]"));
		Game.Alert ("OK");
		Game.Tap ("OnFBShare");
		Game.Wait (0.1f);
		Assert.Equal (coins + 600, GameConstants.TotalCoins);
		Assert.True (Traced ("Play Games: achievement ACHIEVEMENT_SHARED_ID"));
	}

	/// <summary>
	/// The first magnet upgrade is free: the level goes to 1, the coins stay at 150, the store
	/// tutorial closes and the next magnet upgrade is priced at 600.
	/// </summary>
	[Fact]
	public void TheFirstStoreUpgradeIsFreeThenUpgradesCostCoins () {
		GameConstants.TotalCoins = 150;
		Open ("5. Store");
		Assert.True (Shown ("UpgradeTutorial"));
		Game.Tap ("UpgradeMagnet");
		Assert.Equal (1, GameConstants.CurrentMagnetLevel);
		Assert.Equal (150, GameConstants.TotalCoins);
		Assert.True (GameConstants.IsStoreIntroduced);
		Assert.False (Shown ("UpgradeTutorial"));
		Assert.True (Traced ("M_Slot_1_Tut: sprite UpgradeSpot2"));
		Assert.Equal ("600", Text ("MagnetNextUpgradeText"));

		// Bullet time level 1 then costs all 150 coins. The shield upgrade with 0 coins leaves its
		// level at 0 and opens the not-enough dialog.
		Game.Tap ("UpgradeBulletTime");
		Assert.Equal (1, GameConstants.CurrentBulletTimeLevel);
		Assert.Equal (0, GameConstants.TotalCoins);
		Assert.True (Traced ("B_Slot_1: sprite UpgradeSpot2"));
		Game.Tap ("UpgradeShield");
		Assert.Equal (0, GameConstants.CurrentShieldLevel);
		Assert.True (Shown ("NoCoinsDialog"));

		// Opening the gems tab hides the power-up and coins tabs, so only one tab shows at a time.
		Game.Tap ("OpenGemsTab");
		Assert.True (Shown ("GemsTab"));
		Assert.False (Shown ("PowerupTab"));
		Assert.False (Shown ("CoinsTab"));
	}

	[Fact]
	public void StoreVideosPayCoinsAndAGemPackAfterFiveVideos () {
		Open ("5. Store");
		// A video closed before its end pays nothing, and the next one still plays.
		HZIncentivizedAd.CloseNextForTest = true;
		// The closed video pays nothing. The fetch stands for the next video being ready, and the
		// following tap pays 300 coins for coin pack 1.
		Game.Tap ("CoinPack1Clicked");
		Game.Wait (0.1f);
		Assert.Equal (0, GameConstants.TotalCoins);
		HZIncentivizedAd.fetch ("default");
		Game.Tap ("CoinPack1Clicked");
		Game.Wait (0.1f);
		Assert.Equal (300, GameConstants.TotalCoins);
		// Five views of gem pack 2 give 15 gems in all and leave its view counter at 5.
		for (int i = 0; i < 5; i++) {
			Game.Tap ("GemsPack2Clicked");
			Game.Wait (0.1f);
		}
		Assert.Equal (15, GameConstants.TotalGems);
		Assert.Equal (5, GameConstants.VideoViewedGemsPack);
		Assert.True (Traced ("GemsPackText: 1 video"));
	}

	/// <summary>
	/// Stands in for the object that asks for a purchase. The store helper reports success by
	/// sending it the message Van2PurchaseSuccessful, and received stays null until that message
	/// arrives.
	/// </summary>
	public class PurchaseReceiver : MonoBehaviour {
		public string received;
		void Van2PurchaseSuccessful () { received = "Van2PurchaseSuccessful"; }
	}

	/// <summary>
	/// Init reports "success" one frame later. Asking for van 2 alone fails as not paid: nothing is
	/// sent to the receiver and the car is not marked bought. Completing the purchase of that
	/// product id then sends the success message.
	/// </summary>
	[Fact]
	public void InAppPurchasesAreNotPaidHereAndAPaidOneIsConsumed () {
		string init = null;
		UDStoreHelper.Init (status => init = status);
		Game.Wait (0.1f);
		Assert.Equal ("success", init);
		PurchaseReceiver receiver = new GameObject ("Receiver").AddComponent<PurchaseReceiver> ();
		UDStoreHelper.BuyVan2 (receiver.gameObject);
		Game.Wait (0.1f);
		Assert.True (Traced ("log: Failed: not paid"));
		Assert.Null (receiver.received);
		Assert.False (GameConstants.IsVan2Purchased);

		GoogleIAB.CompletePurchaseForTest ("com.peltavia.cityheistrun.van2");
		Game.Wait (0.1f);
		Assert.Equal ("Van2PurchaseSuccessful", receiver.received);
	}

	[Fact]
	public void TheWebLeaderboardTakesAScoreAndShowsTheTopScores () {
		// The tap goes to LeaderboardManager with 500 as its argument. The board then shows that
		// single score at rank 1 under the device name, and no second row.
		Game.Tap ("SubmitBestScore", "LeaderboardManager", 500);
		Game.Wait (0.1f);
		Game.Tap ("ShowLeaderboard", "LeaderboardManager");
		Game.Wait (0.1f);
		Assert.True (Shown ("LeaderboardPanel"));
		ScoreItem first = Find ("ScorePanel1").GetComponent<ScoreItem> ();
		Assert.Equal ("1", first.lblRank.text);
		Assert.Equal (SystemInfo.deviceName, first.lblName.text);
		Assert.Equal ("500", first.lblScore.text);
		Assert.False (Shown ("ScorePanel2"));
		Game.Tap ("CloseLB", "LeaderboardManager");
		Assert.False (Shown ("LeaderboardPanel"));
	}

	[Fact]
	public void AfterSignInTheTopRankerLabelShowsRankOne () {
		// Both scores go straight into the Play Games stub, which sorts them high to low. Rank 1
		// is therefore 300, and the label joins value, device name and the stub's "300 m" with
		// dashes.
		PlayGameServices.submitScore ("YOUR_LEADERBOARD_ID", 100);
		PlayGameServices.submitScore ("YOUR_LEADERBOARD_ID", 300);
		Open ("2. Intro");
		Game.Tap ("OpenLeaderboard");
		Game.Wait (0.1f);
		Assert.Equal ("300 - " + SystemInfo.deviceName + " - 300 m", Text ("lblTopRanker"));
	}

	/// <summary>
	/// The banner is hidden at launch and shown on the intro.
	/// </summary>
	[Fact]
	public void TheBannerShowsOnMenusAndAnInterstitialFollowsEveryFourthResultsScreen () {
		Assert.True (Traced ("ad: banner hidden"));
		Open ("2. Intro");
		Assert.True (Traced ("ad: banner shown"));
		int[] shownAfter = new int[8];
		// Each pass shows the results screen for 6 s and records how many interstitials have been
		// traced so far.
		for (int i = 0; i < 8; i++) {
			Open ("4. WinScreen");
			Game.Wait (6f);
			shownAfter[i] = Count ("ad: interstitial shown");
		}
		// The first interstitial comes within the first four screens, and the next exactly four
		// screens later. For example, if first is 2, the count is still 1 at index 5 and 2 at
		// index 6. first is at most 3, so first + 4 stays inside the 8 entries.
		int first = Array.IndexOf (shownAfter, 1);
		Assert.InRange (first, 0, 3);
		Assert.Equal (2, shownAfter[first + 4]);
		Assert.Equal (1, shownAfter[first + 3]);
	}

	[Fact]
	public void AnalyticsEventsCarryTheirParametersAndScreensAreSent () {
		// Arguments after the event name pair up as name and value. The odd last "Unpaired" is
		// dropped, so only Source=Menu is traced.
		UDAnalytics.LogEvent ("Opened", "Source", "Menu", "Unpaired");
		Assert.True (Traced ("analytics: Opened {Source=Menu}"));
		UDAnalytics.LogEventTimed ("Level", "Id", "2");
		Assert.True (Traced ("analytics: timed Level {Id=2}"));
		// Every screen view is traced as a screen, but only WinScreen is also sent as an event.
		UDAnalytics.SendScreenView ("WinScreen");
		Assert.True (Traced ("analytics screen: WinScreen"));
		Assert.True (Traced ("analytics: WinScreen"));
		UDAnalytics.SendScreenView ("Menu");
		Assert.True (Traced ("analytics screen: Menu"));
		Assert.False (Traced ("analytics: Menu"));
	}

	[Fact]
	public void TutorialsTeachBoostThenTheFirstMagnetAndShieldGiveNoPower () {
		// A fresh run begins at tutorial phase 3 with the boost tutorial shown. A 0.2 s hold
		// closes it and marks the tutorial done.
		Gameplay gameplay = Run ();
		Assert.Equal (3, Gameplay.AtTutPhase);
		Assert.True (Shown ("BoostTutorial"));
		Game.Hold (0.2f);
		Assert.False (Shown ("BoostTutorial"));
		Assert.True (GameConstants.IsTutorialDone);

		// The first magnet and shield pickups only show their tutorials, give no power and mark
		// those tutorials over. The tutorials close within 3 s, and the next two pickups do switch
		// both powers on.
		Spawn (gameplay.MagnetPickup, 0, 10);
		Spawn (gameplay.ShieldPickup, 0, 20);
		Game.Wait (0.5f);
		Assert.False (Player.IsMagnetActive);
		Assert.False (Player.IsShieldActive);
		Assert.True (GameConstants.ISMagnetTutorialOver && GameConstants.ISShieldTutorialOver);
		Assert.True (Shown ("MagnetTutorial") && Shown ("ShieldTutorial"));
		Game.Wait (3f);
		Assert.False (Shown ("MagnetTutorial") || Shown ("ShieldTutorial"));
		Spawn (gameplay.MagnetPickup, 0, 10);
		Spawn (gameplay.ShieldPickup, 0, 20);
		Game.Wait (0.5f);
		Assert.True (Player.IsMagnetActive && Player.IsShieldActive);
	}

	[Fact]
	public void EffectsSpinBlinkShakeSwitchLanesAndMoveTheTarget () {
		// The logo is still at a turn of 0 after 1 s.
		Open ("2. Intro");
		Transform logo = Find ("Logo").transform;
		Game.Wait (1f);
		Assert.Equal (0, logo.rotation.eulerAngles.y, 1);
		Game.Wait (0.5f);
		float[] turns = new float[3];
		// Three turns measured over 0.02 s each, from 1.5 s on, each smaller than the last and
		// still positive, show the spin slowing down. Adding 360 before taking % 360 keeps a step
		// across 0 degrees positive, so 359 to 1 reads as 2.
		for (int i = 0; i < 3; i++) {
			float before = logo.rotation.eulerAngles.y;
			Game.Wait (0.02f);
			turns[i] = (logo.rotation.eulerAngles.y - before + 360) % 360;
		}
		Assert.True (turns[0] > turns[1] && turns[1] > turns[2] && turns[2] > 0);

		Gameplay gameplay = Run ();
		GameObject car = gameplay.Cars[0];
		// Only cop cars come now, and the van drives to the far side from the first one.
		gameplay.Cars = new[] { gameplay.CopCar };
		gameplay.CoinWave = gameplay.Barricade = gameplay.MagnetPickup = gameplay.ShieldPickup = gameplay.CopCar;
		Game.Tap ("Spawn");
		GameObject cop = Find ("CopCar");
		float lane = cop.transform.position.x, speed = cop.GetComponent<CopCar> ().speed;
		// The van is steered away from the cop's side while the cop's light is watched for 50
		// frames of 0.02 s, which is 1 s. It must switch between 3 and 10 times.
		Game.Tilt (lane > 0 ? -1 : 1);
		Renderer light = cop.transform.Find ("Light").renderer;
		int changes = 0;
		for (int i = 0; i < 50; i++) {
			bool was = light.enabled;
			Game.Wait (0.02f);
			if (light.enabled != was) changes++;
		}
		Assert.InRange (changes, 3, 10);
		Game.Tilt (0);
		Game.Wait (0.2f);
		// Once the van has moved, the cop ends up exactly 4 units nearer the centre (lane - 4 from
		// a positive lane, lane + 4 from a negative one) and at a changed speed.
		Assert.Equal (lane > 0 ? lane - 4 : lane + 4, cop.transform.position.x);
		Assert.NotEqual (speed, cop.GetComponent<CopCar> ().speed);

		// A car dropped 8 ahead in the van's lane makes the crash animation appear. Its x position
		// changes from one frame to the next, which is the shake.
		Spawn (car, Van ().transform.position.x, 8);
		Game.Wait (0.1f);
		GameObject crash = Find ("CollisionAnim");
		Assert.True (crash.activeSelf);
		Vector3 shaken = crash.transform.position;
		Game.Wait (0.02f);
		Assert.NotEqual (shaken.x, crash.transform.position.x);

		// The target and the ball are plain objects with box colliders at the same spot. After one
		// frame the hit effect is placed at the target's z of 50; after the next, the target has
		// moved to z 0 and to an x between -5 and 8.
		GameObject target = new GameObject ("Target");
		target.AddComponent<BoxCollider> ().isTrigger = true;
		DemoSceneTarget demo = target.AddComponent<DemoSceneTarget> ();
		demo.hitEffect = new GameObject ("Hit").AddComponent<ParticleSystem> ();
		target.transform.position = new Vector3 (0, 50, 50);
		new GameObject ("Ball").AddComponent<BoxCollider> ().transform.position = new Vector3 (0, 50, 50);
		Game.Wait (0.02f);
		Assert.Equal (50f, demo.hitEffect.transform.position.z);
		Game.Wait (0.02f);
		Assert.Equal (0f, target.transform.position.z);
		Assert.InRange (target.transform.position.x, -5f, 8f);
	}

	[Fact]
	public void ProgressIsSavedForTheNextRunAndDeleteDataWipesIt () {
		Open ("2. Intro");
		// Level_Reached is saved when the game quits.
		GameConstants.Level_Reached = 9;
		Game.Back ();
		Game.Alert ("Yes");
		Game.Wait (0.1f);
		// The host is a new process on the same prefs file. It shows level 9 on the menu and gives
		// the free first magnet upgrade, so the level saved at quit was read back.
		string output = Host ("wait 5", "tap OpenStore", "wait 0.1", "tap UpgradeMagnet");
		Assert.Contains ("HighestLevelDistance: 9/50", output);
		Assert.Contains ("M_Slot_1_Tut: sprite UpgradeSpot2", output);
		// The end of input saved that the store tutorial is over.
		Assert.DoesNotContain ("  UpgradeTutorial", Host ("wait 5", "tap OpenStore", "wait 0.1", "look"));

		GameConstants.DeleteData ();
		Assert.Equal (0, GameConstants.Level_Reached);
	}

	// The program itself, on the same saved file, reading the commands to the end.
	static string Host (params string[] commands) {
		ProcessStartInfo start = new ProcessStartInfo ("dotnet", Path.Combine (AppContext.BaseDirectory, "Host.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true
		};
		start.Environment["PLAYERPREFS_FILE"] = System.Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE");
		Process host = Process.Start (start);
		foreach (string command in commands) host.StandardInput.WriteLine (command);
		host.StandardInput.Close ();
		string output = host.StandardOutput.ReadToEnd ();
		host.WaitForExit ();
		return output;
	}
}
