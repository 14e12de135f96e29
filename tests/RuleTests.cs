/*
 * Checks the rules and edge cases behind the jobs in JobTests, through the same RunTest helpers.
 * Each case sets saved values or run statics, opens a scene, acts, and checks what was kept, shown
 * or traced. Theories put each rule's boundary values side by side, such as the days since the
 * last start, car prices and the levels they need, mission thresholds and play counts.
 */
using System;
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

// The rules and branches the jobs rest on, related cases together.
public class RuleTests : RunTest {

	/// <summary>
	/// A start 5 minutes ago keeps the streak at 2 and pays nothing. A start 3 days ago restarts
	/// the streak at 1 and pays 1 × 75 coins. The reward screen shows only when something is paid.
	/// </summary>
	[Theory]
	[InlineData (0, 2, 2, 0)]
	[InlineData (3, 4, 1, 75)]
	public void TheDailyStreakKeepsOnTheSameDayRestartsAfterAGapAndStopsAtFive (int daysAgo, int streak, int newStreak, int reward) {
		GameConstants.IsNewCarGiven = true;
		GameConstants.ReturnStreak = streak;
		GameConstants.LastStartTicks = DateTime.Now.AddDays (-daysAgo).AddMinutes (-5).Ticks.ToString ();
		Open ("2. Intro");
		Assert.Equal (newStreak, GameConstants.ReturnStreak);
		Assert.Equal (reward, GameConstants.TotalCoins);
		Assert.Equal (reward > 0, Shown ("RewardsScreen"));
	}

	[Fact]
	public void AReturningPlayerSeesTheUpdateDialogBeforeTheReward () {
		// A second launch that reaches the intro shows the update dialog first. Closing it brings
		// up the reward screen with 75 coins.
		Game.Start ();
		Game.Wait (0.1f);
		Open ("2. Intro");
		Assert.True (Shown ("UpdateDialog"));
		Assert.False (Shown ("RewardsScreen"));
		Game.Tap ("HideUpdateDialog");
		Assert.False (Shown ("UpdateDialog"));
		Assert.True (Shown ("RewardsScreen"));
		Assert.Equal (75, GameConstants.TotalCoins);
	}

	/// <summary>
	/// Car 6 needs level 10, car 8 level 15 and car 10 level 20. Below that level, the level dialog
	/// opens whatever the coins. A bought car takes every coin given here, so car 6 costs 15000
	/// coins and car 10 costs 50000. Cars 7 and 9 have no level gate and, short of funds, get the
	/// not-enough dialog instead.
	/// </summary>
	[Theory]
	[InlineData (6, 9, 99999, 99, false, true)]
	[InlineData (6, 10, 15000, 30, true, false)]
	[InlineData (7, 0, 20000, 34, false, false)]
	[InlineData (8, 14, 99999, 99, false, true)]
	[InlineData (9, 0, 39999, 45, false, false)]
	[InlineData (10, 19, 99999, 99, false, true)]
	[InlineData (10, 20, 50000, 50, true, false)]
	public void CarsCostCoinsAndGemsAndSomeWaitForALevel (int car, int level, int coins, int gems, bool bought, bool levelDialog) {
		GameConstants.Level_Reached = level;
		GameConstants.TotalCoins = coins;
		GameConstants.TotalGems = gems;
		GameConstants.CurrentVanSelected = car;
		Open ("6. Garage");
		Game.Tap ("PurchaseThisCar");
		// The purchase flag is read straight from PlayerPrefs under IS_VAN<n>_PURCHASED, so the
		// check also covers the key the game writes.
		Assert.Equal (bought, PlayerPrefs.GetInt ("IS_VAN" + car + "_PURCHASED") == 1);
		Assert.Equal (bought ? 0 : coins, GameConstants.TotalCoins);
		Assert.Equal (levelDialog, Shown ("LevelDialog"));
		Assert.Equal (!bought && !levelDialog, Shown ("NoCoinsDialog"));
		if (levelDialog) Assert.Equal ("Reach level " + (car == 6 ? 10 : car == 8 ? 15 : 20) + " to unlock this car..", Text ("LevelNeededText"));
	}

	[Theory]
	[InlineData ("Back", "2. Intro")]
	[InlineData ("GetFreeCoins", "5. Store")]
	[InlineData ("GetFreeGems", "5. Store")]
	public void LeavingTheGarageStopsItsSwipes (string exit, string scene) {
		// Every exit reaches its scene, and a swipe made afterwards plays no swipe sound, so the
		// garage's swipe handling has stopped.
		Open ("6. Garage");
		if (exit == "Back") Game.Back (); else Game.Tap (exit);
		Game.Wait (0.1f);
		Assert.Equal (scene, Application.loadedLevelName);
		Game.Swipe (true);
		Assert.False (Traced ("Main Camera: sound SwipeSound"));
	}

	[Fact]
	public void StoreUpgradesStopAtLevelFiveAndTheStoreKnowsWhereItWasOpenedFrom () {
		GameConstants.IsStoreIntroduced = true;
		// With the magnet at level 5, its buy button is hidden. Tapping upgrade leaves the level
		// at 5 and shows the not-enough dialog even with 99999 coins.
		GameConstants.CurrentMagnetLevel = 5;
		GameConstants.TotalCoins = 99999;
		Open ("4. WinScreen");
		Game.Tap ("OpenStore");
		Game.Wait (0.1f);
		Assert.True (Shown ("FromWinscreen"));
		Assert.False (Shown ("FromMenu"));
		Assert.False (Shown ("Buy_Magnet"));
		Assert.True (Shown ("Buy_Shield"));
		Game.Tap ("UpgradeMagnet");
		Assert.Equal (5, GameConstants.CurrentMagnetLevel);
		Assert.True (Shown ("NoCoinsDialog"));

		// The store marks which screen opened it: FromWinscreen from the results, FromMenu from
		// the menu.
		Game.Tap ("OpenMenu");
		Game.Wait (0.1f);
		Game.Tap ("OpenStore");
		Game.Wait (0.1f);
		Assert.True (Shown ("FromMenu"));
		Assert.False (Shown ("FromWinscreen"));
	}

	[Fact]
	public void WithNoVideoToShowTheStoreSaysSo () {
		// Launching straight into the store, with no video ready, makes each coin-pack tap open
		// the no-video dialog again after it is closed.
		Game.Start ("5. Store");
		Game.Wait (0.1f);
		Game.Tap ("CoinPack2Clicked");
		Assert.True (Shown ("NoVideoDialog"));
		Game.Tap ("HideNoVideoDialog");
		Game.Tap ("CoinPack2Clicked");
		Assert.True (Shown ("NoVideoDialog"));
	}

	/// <summary>
	/// Mission 1 with exactly 150 coins fails, while mission 13 is met at exactly 500 coins and
	/// fails at 499. Mission 10 is met by a 120 m run when the high score is 100. Missions below 8
	/// pay 2 gems and the rest pay 3.
	/// </summary>
	[Theory]
	[InlineData (1, 150, 0, false)]
	[InlineData (2, 0, 300, false)]
	[InlineData (10, 0, 120, true)]
	[InlineData (13, 499, 0, false)]
	[InlineData (13, 500, 0, true)]
	public void MissionsAreMetPastTheirThresholds (int mission, int coins, float distance, bool met) {
		GameConstants.HighScore = 100;
		MissionSelect.CallMission (mission);
		Gameplay.LevelCoinsCollected = coins;
		Gameplay.LevelDistanceTravelled = distance;
		Open ("4. WinScreen");
		Assert.Equal (met ? 1 : 0, GameConstants.MissionsCompleted);
		Assert.Equal (met ? (mission < 8 ? 2 : 3) : 0, GameConstants.TotalGems);
		Assert.Equal (!met, Traced ("MissionNameText: Failed"));
	}

	[Theory]
	[InlineData (5, false, "EarnFreePopup")]
	[InlineData (20, true, "EarnFreePopup")]
	public void ResultsAskForARatingOrOfferFreeCoinsByPlayCount (int plays, bool rated, string popup) {
		GameConstants.IsRated = rated;
		Gameplay.CurrentPlayCount = plays;
		Open ("4. WinScreen");
		Game.Wait (3.5f);
		Assert.True (Shown (popup));
		Assert.False (Shown (popup == "RateusPopup" ? "EarnFreePopup" : "RateusPopup"));
	}

	[Fact]
	public void DistanceAchievementsCountTheTotalAndTheBadgeWaitsForTheStore () {
		// The 4000 m already driven plus this run's 1200 makes 5200, which earns the 5 km
		// achievement. The 1000 m one is not traced here, although a 1234.5 m run with no earlier
		// total earns it in JobTests. The upgrade count reads 3, but the badge stays hidden while
		// the store has not been introduced.
		GameConstants.TotalDistance = 4000;
		GameConstants.TotalCoins = 5000;
		Gameplay.LevelDistanceTravelled = 1200;
		Open ("4. WinScreen");
		Game.Wait (3.5f);
		Assert.True (Traced ("Play Games: achievement ACHIEVEMENT_DISTANCE_5_KM_ID"));
		Assert.False (Traced ("Play Games: achievement ACHIEVEMENT_DISTANCE_1000_M_ID"));
		Assert.Equal ("3", Text ("lblUpgradeCount"));
		Assert.False (Shown ("UpgradeBadge"));
	}

	[Fact]
	public void ACancelledFacebookSignInOrPostSaysSharingFailedAndOnlyTheRealPostPays () {
		Open ("4. WinScreen");
		Game.Wait (3.5f);
		int coins = GameConstants.TotalCoins;
		Game.Tap ("OnFBShare");
		// FBManager is fed results as the Facebook SDK would send them: a cancelled login, and
		// later a feed result carrying a cancel message. Each one raises the same "Sharing Failed"
		// alert, so it is counted twice.
		GameObject facebook = Find ("FBManager");
		facebook.SendMessage ("OnLogin", new FBResult ("{\"cancelled\":true}", null));
		Assert.True (Traced ("alert: Sharing Failed / Please try again [OK]"));
		Game.Alert ("OK");
		Game.Wait (0.1f);
		facebook.SendMessage ("OnFeedDone", new FBResult ("User Cancelled the post", null));
		Assert.Equal (2, Count ("alert: Sharing Failed / Please try again [OK]"));
		Assert.Equal (coins + 300, GameConstants.TotalCoins);
	}

	[Fact]
	public void WithoutAVideoExitShowsTheInterstitialAndWithNeitherQuitsAtOnce () {
		// The first exit here uses the video ad, as in JobTests. The next exit shows the
		// interstitial and quits one frame later. With no interstitial loaded either, "Yes" quits
		// at once.
		Open ("2. Intro");
		Game.Back ();
		Game.Alert ("Yes");
		Game.Wait (0.1f);
		Engine.QuitRequested = false;
		Game.Back ();
		Game.Alert ("Yes");
		Assert.True (Traced ("ad: interstitial shown"));
		Assert.False (Engine.QuitRequested);
		Game.Wait (0.1f);
		Assert.True (Engine.QuitRequested);

		Engine.QuitRequested = false;
		UDAdsManager.IsInterstitialLoaded = false;
		Game.Back ();
		Game.Alert ("Yes");
		Assert.True (Engine.QuitRequested);
	}

	[Fact]
	public void TheLeaderboardFillsARowAnEntryAndRefillsFromTheTopAfterClosing () {
		// Submitting 500 and a random score gives two rows. Closing and reopening the board
		// refills it from rank 1, with still two rows and no third. The names are compared
		// unordered because the random score may rank above or below 500.
		Game.Tap ("SubmitBestScore", "LeaderboardManager", 500);
		Game.Tap ("SubmitRandomScore", "LeaderboardManager");
		Game.Wait (0.1f);
		Game.Tap ("ShowLeaderboard", "LeaderboardManager");
		Game.Wait (0.1f);
		Game.Tap ("CloseLB", "LeaderboardManager");
		Game.Tap ("ShowLeaderboard", "LeaderboardManager");
		Game.Wait (0.1f);
		ScoreItem first = Find ("ScorePanel1").GetComponent<ScoreItem> ();
		ScoreItem second = Find ("ScorePanel2").GetComponent<ScoreItem> ();
		Assert.Equal (new[] { "1", "2" }, new[] { first.lblRank.text, second.lblRank.text });
		Assert.Equal (new[] { "215452", SystemInfo.deviceName }.OrderBy (n => n), new[] { first.lblName.text, second.lblName.text }.OrderBy (n => n));
		Assert.False (Shown ("ScorePanel3"));
	}

	[Theory]
	[InlineData ("Car", false, 2, 10)]
	[InlineData ("Car", true, 0, 0)]
	[InlineData ("CoinWave", false, 0, 0)]
	public void NearMissesPayByVehicleButNotWhileBoostingAndCoinsAreNoNearMiss (string passing, bool boosting, int nearMisses, int coins) {
		// Bullet time level 5 makes boosting possible for the held case. A car 4 to the side gives
		// two near misses and 10 coins without boost, and nothing while boosting. A coin wave in
		// the same place is no near miss.
		GameConstants.IsTutorialDone = true;
		GameConstants.CurrentBulletTimeLevel = 5;
		Gameplay gameplay = Run ();
		Spawn (passing == "Car" ? gameplay.Cars[0] : gameplay.CoinWave, 4, 20);
		if (boosting) Game.Hold (2f); else Game.Wait (2f);
		Assert.Equal (nearMisses, Gameplay.NearMissCount);
		Assert.Equal (coins, Gameplay.LevelCoinsCollected);
	}

	[Fact]
	public void PassingBetweenTwoCarsCountsOnce () {
		Gameplay gameplay = Run ();
		// Cars 4 units to each side of the van count as one pass between cars and show the
		// passed-cars label.
		Spawn (gameplay.Cars[0], -4, 20);
		Spawn (gameplay.Cars[0], 4, 20);
		Game.Wait (2f);
		Assert.Equal (1, Player.PassedThroughCars);
		Assert.True (Shown ("PassedCars"));
	}

	[Fact]
	public void ACarBesideTheVanWhenARunEndsMakesNoPassInTheNext () {
		Gameplay gameplay = Run ();
		// A car 4 to the side at z 0 is level with the van when the run ends. The next run's
		// single car on the other side then gives no pass, so nothing carries over from the car
		// left beside the van.
		Spawn (gameplay.Cars[0], 4, 0);
		Game.Wait (0.1f);
		Game.Tap ("GameOver");
		Game.Wait (0.1f);
		gameplay = Run ();
		Spawn (gameplay.Cars[0], -4, 20);
		Game.Wait (2f);
		Assert.Equal (0, Player.PassedThroughCars);
	}

	[Fact]
	public void BoostIsCappedByTheLevelAndFallsBackWhenReleased () {
		GameConstants.IsTutorialDone = true;
		// At the start of a run, holding does not lift the multiplier above 1. After 3.6 s more, a
		// hold brings it to about 1.5, and 2 s after release it has fallen to 1.18–1.2.
		Run ();
		Game.Hold (0.5f);
		Assert.True (Player.BoostMultiplier <= 1f);
		Game.Wait (3.6f);
		Game.Hold (0.5f);
		Assert.InRange (Player.BoostMultiplier, 1.45f, 1.55f);
		Game.Wait (2f);
		Assert.InRange (Player.BoostMultiplier, 1.18f, 1.2f);
	}

	[Fact]
	public void TheShieldWearsOffAndTheVanCanCrashAgain () {
		// 7.5 s after the shield is taken it is off: the van's collider is solid again and the
		// shield is hidden. A car in the van's lane now ends the run on the results screen.
		Gameplay gameplay = RunWithPickup (g => g.ShieldPickup, 10);
		Game.Wait (7.5f);
		Assert.False (Player.IsShieldActive);
		Assert.False (Find ("Player").GetComponent<BoxCollider> ().isTrigger);
		Assert.False (Shown ("Shield"));
		Spawn (gameplay.Cars[0], 0, 10);
		Game.Wait (1f);
		Assert.Equal ("4. WinScreen", Application.loadedLevelName);
	}
}
