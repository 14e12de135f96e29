/*
 * Runs a vehicle-selection screen with eleven cars on a carousel that spins on the y axis. Swipes
 * and the arrow handlers turn the whole row by one slot of 32.73 degrees. OnTriggerEnter fires
 * when a car reaches the trigger, records its name in CurrentCar and redraws the price, name, stat
 * bars and play-button position for that car. PurchaseThisCar reads CurrentCar to check the price
 * and any level gate, then moves coins, gems and ownership flags in the static GameConstants
 * store. LoadGameplay and the store handlers unsubscribe the swipe handler before changing scene.
 */
using UnityEngine;
using Holoville.HOTween;

public class Garage : MonoBehaviour {

	/// <summary>
	/// Parent of all cars. Its yaw picks the car in the slot: each car sits one step of 32.73
	/// degrees (about 360/11) from the next.
	/// </summary>
	public Transform Cars; 
	/// <summary>
	/// Name of the last object to enter this trigger. It is set only in OnTriggerEnter and matched
	/// against "Car_2" to "Car_10" by PurchaseThisCar, so the car objects must keep those exact
	/// names.
	/// </summary>
	private string CurrentCar;

	/// <summary>
	/// Badge shown when the car in the slot is owned. PurchaseThisCar also drops it in with an
	/// elastic tween after a purchase.
	/// </summary>
	public GameObject Purchased;
	/// <summary>
	/// Shown for the free cars Car_1 and Car_11. Only the Car_2 and Car_10 branches turn it off.
	/// </summary>
	public GameObject FreeCar;
	/// <summary>
	/// Slid to local x 0.39 when the car in the slot can be played, and to 0.9 when it still has to
	/// be bought.
	/// </summary>
	public GameObject PlayButton;
	/// <summary>
	/// Opened by PurchaseThisCar when coins or gems fall short, and closed by HideNoCoinsDialog.
	/// </summary>
	public GameObject NoCoinsDialog;
	/// <summary>
	/// Opened when a car's level gate is not met, with LevelNeededText filled in first. Closed by
	/// HideNoLevelDialog.
	/// </summary>
	public GameObject LevelDialog;

	/// <summary>
	/// Shows the coin price of the car in the slot. These strings must match the thresholds in
	/// PurchaseThisCar; for Car_2 both are 2500.
	/// </summary>
	public tk2dTextMesh CoinsText;
	public tk2dTextMesh GemsText;
	public tk2dTextMesh TotalCoinsText;
	public tk2dTextMesh TotalGemsText;
	/// <summary>
	/// Fed by UpdateCoinsGems, the only place these totals are redrawn.
	/// </summary>
	public tk2dTextMesh CarNameText;
	public tk2dTextMesh LevelNeededText;
	/// <summary>
	/// Shows progress as "&lt;Level_Reached&gt;/50", set once in Start.
	/// </summary>
	public tk2dTextMesh LevelReachedText;
	/// <summary>
	/// Nine-step cycle of gameplay scene numbers (1 to 3), read in LoadGameplay at
	/// Intro.LevelIndex.
	/// </summary>
	int[] NextLevelToLoad;

	//Desc
	public tk2dSlicedSprite Desc1;
	/// <summary>
	/// Desc1 to Desc4 are bars whose x scale is tweened to a value fixed per car, while y and z
	/// stay at 1.
	/// </summary>
	public tk2dSlicedSprite Desc2;
	public tk2dSlicedSprite Desc3;
	public tk2dSlicedSprite Desc4;

	public AudioClip SwipeSound;
	/// <summary>
	/// Played once when a purchase goes through.
	/// </summary>
	public AudioClip PurchasecSound;

	// Use this for initialization
	void Start () {

		// Gesture exposes the event through the type, so the subscription outlives this scene.
		// Every path that leaves the garage removes the handler first.
		Gesture.onSwipeE += HandleonSwipeE;

		// Order of scenes after the tutorial. For example, index 3 gives scene 2, and index 8
		// gives scene 1 and wraps the index to 0.
		NextLevelToLoad = new int[9]{1,2,3,2,3,1,3,2,1};

		// Shows the stored totals as soon as the screen opens. PurchaseThisCar calls it again
		// after it changes them.
		UpdateCoinsGems ();

		LevelReachedText.text = GameConstants.Level_Reached + "/50";
		LevelReachedText.Commit ();
		

		// Background audio on the main camera starts only when sound is on. The same AudioSource
		// is later used for one-shot effects.
		if (GameConstants.IsSoundEnabled) {
			Camera.main.GetComponent<AudioSource>().Play();
		}

	
		// Turns the row back to the saved car. Car n sits at 360 - (n - 1) * 32.73 degrees: car 3
		// gives 360 - 65.46 = 294.54. A value of 1, or any other value not listed, keeps the
		// rotation set in the scene.
		if (GameConstants.CurrentVanSelected == 2) {
			Cars.transform.rotation = Quaternion.Euler(0, 327.27f, 0);
		}
		else if(GameConstants.CurrentVanSelected == 3)
		{
			Cars.transform.rotation = Quaternion.Euler(0, 294.54f, 0);
		}
		else if(GameConstants.CurrentVanSelected == 4)
		{
			Cars.transform.rotation = Quaternion.Euler(0, 261.81f, 0);
		}
		else if(GameConstants.CurrentVanSelected == 5)
		{
			Cars.transform.rotation = Quaternion.Euler(0, 229.08f, 0);
		}
		else if(GameConstants.CurrentVanSelected == 6)
		{
			Cars.transform.rotation = Quaternion.Euler(0, 196.35f, 0);
		}
		else if(GameConstants.CurrentVanSelected == 7)
		{
			Cars.transform.rotation = Quaternion.Euler(0, 163.62f, 0);
		}
		else if(GameConstants.CurrentVanSelected == 8)
		{
			Cars.transform.rotation = Quaternion.Euler(0, 130.89f, 0);
		}
		else if(GameConstants.CurrentVanSelected == 9)
		{
			Cars.transform.rotation = Quaternion.Euler(0, 98.16f, 0);
		}
		else if(GameConstants.CurrentVanSelected == 10)
		{
			Cars.transform.rotation = Quaternion.Euler(0, 65.43f, 0);
		}
		else if(GameConstants.CurrentVanSelected == 11)
		{
			Cars.transform.rotation = Quaternion.Euler(0, 32.73f, 0);
		}
	}

	/// <summary>
	/// Runs every frame, where a key release is seen. Back (Escape on Android) returns to the intro
	/// scene.
	/// </summary>
	void Update () {

		// The swipe handler is unsubscribed before the scene load, as the existing note in Start
		// requires.
		if (Input.GetKeyUp (KeyCode.Escape)) {

			Gesture.onSwipeE -= HandleonSwipeE;

			Application.LoadLevel("2. Intro");
		}

		// Re-enabled every frame so the system bars stay hidden after they are revealed.
		EtceteraAndroid.enableImmersiveMode(true);
	}

	/// <summary>
	/// Copies GameConstants.TotalCoins and TotalGems into the two total labels. Commit is needed
	/// after each text change for the tk2d mesh to redraw.
	/// </summary>
	void UpdateCoinsGems()
	{
		TotalCoinsText.text = GameConstants.TotalCoins.ToString ();
		TotalCoinsText.Commit ();
		TotalGemsText.text = GameConstants.TotalGems.ToString ();
		TotalGemsText.Commit ();
	}

	/// <summary>
	/// Turns the row one slot, with direction taken from the sign of the swipe's x. A positive x
	/// adds 32.73 degrees, anything else subtracts it. The tween is relative (the true flag), so
	/// each swipe adds to the current yaw.
	/// </summary>
	void HandleonSwipeE (SwipeInfo sw)
	{
		// Swipes are ignored while the row is turning. A second relative tween started mid-turn
		// would take the in-between angle as its start and leave the row between slots.
		if (!HOTween.IsTweening(Cars)) {

			if(sw.direction.x > 0)
			{
				HOTween.To(Cars, 0.5f, new TweenParms().Prop("rotation", new Vector3(0f, 32.73f, 0f), true)
				        .Ease(EaseType.EaseInOutCirc));
			}
			else
			{
				HOTween.To(Cars, 0.5f, new TweenParms().Prop("rotation", new Vector3(0f, -32.73f, 0f), true)
				        .Ease(EaseType.EaseInOutCirc));
			}
		
			// Because it is inside the guard, the swipe sound plays only when a turn actually
			// starts.
			if (GameConstants.IsSoundEnabled) {
				Camera.main.GetComponent<AudioSource>().PlayOneShot(SwipeSound);
			}
		}
	}

	/// <summary>
	/// Chooses and loads a gameplay scene, setting Gameplay.WhichLevelLoaded to match the scene
	/// number before the load.
	/// </summary>
	void LoadGameplay()
	{
		Gesture.onSwipeE -= HandleonSwipeE;

		// Until the tutorial is done, scene 1 is always loaded and Intro.LevelIndex is left
		// unchanged.
		if (!GameConstants.IsTutorialDone) {
			Gameplay.WhichLevelLoaded = 1;
			Application.LoadLevel("3. Game_1");
		} else {
			// Reads the entry at the current index, then advances the shared Intro.LevelIndex, so
			// each play moves one step through the nine-entry cycle.
			int currLvl = NextLevelToLoad[Intro.LevelIndex++];

			// The index goes back to 0 after the last of the nine entries.
			if(Intro.LevelIndex == 9)
				Intro.LevelIndex = 0;

			// Entries are only 1, 2 or 3, and each maps to the scene of the same number.
			if(currLvl == 1)
			{
				Gameplay.WhichLevelLoaded = 1;
				Application.LoadLevel("3. Game_1");
			}
			else if(currLvl == 2)
			{
				Gameplay.WhichLevelLoaded = 2;
				Application.LoadLevel("3. Game_2");
			}
			else if(currLvl == 3)
			{
				Gameplay.WhichLevelLoaded = 3;
				Application.LoadLevel("3. Game_3");
			}
		}
	}

	/// <summary>
	/// Runs when a car of the row enters this trigger as the row turns. It sets up every detail
	/// shown for that car and stores its number in GameConstants.CurrentVanSelected, which Start
	/// reads the next time this screen opens.
	/// </summary>
	void OnTriggerEnter(Collider coll) {

		// The object's name drives every branch below. A name that matches no branch still gets
		// the spin tween and sets CurrentCar, but leaves the labels as they were.
		CurrentCar = coll.gameObject.name;

		 // Spins the car in place without end: 10 degrees every 0.2 s, added each loop, so 50
		 // degrees per second. It ignores Time.timeScale, so the spin keeps going while the game
		 // is paused. OnTriggerExit is the only place it is stopped.
		 HOTween.To(coll.gameObject.transform, 0.2f, new TweenParms().Prop("localRotation", new Vector3(0, 10, 0), true)
	        .Ease(EaseType.Linear).Loops(-1, LoopType.Incremental).UpdateType(UpdateType.TimeScaleIndependentUpdate));

		// The free first car has no price ("0000", "00"), and the badge is hidden.
		if (CurrentCar == "Car_1") {
			
			GameConstants.CurrentVanSelected = 1;
			Purchased.SetActive(false);	
			FreeCar.SetActive (true);	
			CoinsText.text = "0000";
			CoinsText.Commit ();
			GemsText.text = "00";	
			CarNameText.text = "Oceanic X1";
			CarNameText.Commit ();
			GemsText.Commit ();	

			// Stat bars for this car. The tweens are absolute (the false flag), so the final
			// widths do not depend on the car shown before.
			HOTween.To(Desc1, 0.2f, new TweenParms().Prop ("scale", new Vector3(50, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc2, 0.2f, new TweenParms().Prop ("scale", new Vector3(75, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc3, 0.2f, new TweenParms().Prop ("scale", new Vector3(60, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc4, 0.2f, new TweenParms().Prop ("scale", new Vector3(60, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			// A free car can always be played, so the play button goes to its ready spot at x
			// 0.39.
			if(PlayButton.transform.position.x != 0.390f)
			{
				HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInCirc));
			}
		} else if (CurrentCar == "Car_2") {
			// Branches Car_2 to Car_10 share one pattern: price labels, name, badge from the
			// IsVanNPurchased flag, bars, then the play button placed by ownership.
			GameConstants.CurrentVanSelected = 2;
			FreeCar.SetActive (false);	
			CoinsText.text = "2500";	
			CoinsText.Commit ();
			GemsText.text = "10";	
			GemsText.Commit ();
			CarNameText.text = "Leather Vlad";
			CarNameText.Commit ();
			// Shows the badge only if this car is already owned.
			Purchased.SetActive(GameConstants.IsVan2Purchased);

			HOTween.To(Desc1, 0.2f, new TweenParms().Prop ("scale", new Vector3(60, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc2, 0.2f, new TweenParms().Prop ("scale", new Vector3(80, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc3, 0.2f, new TweenParms().Prop ("scale", new Vector3(70, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc4, 0.2f, new TweenParms().Prop ("scale", new Vector3(100, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			// An owned car gets the play button at x 0.39, and an unowned car gets it at x 0.9.
			if(GameConstants.IsVan2Purchased)
			{
				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				if(PlayButton.transform.position.x != 9.0f)
				{
						HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.9f, -0.75f, 5.5f), false)
						        .Ease(EaseType.EaseInOutCirc));
				}
			}

		} else if (CurrentCar == "Car_3") {
			// Fixed price 5000 coins and 15 gems, the same amounts PurchaseThisCar checks for
			// Car_3.
			GameConstants.CurrentVanSelected = 3;	
			CoinsText.text = "5000";	
			CoinsText.Commit ();
			GemsText.text = "15";	
			GemsText.Commit ();
			CarNameText.text = "Dement Assault";
			CarNameText.Commit ();
			Purchased.SetActive(GameConstants.IsVan3Purchased);

			HOTween.To(Desc1, 0.2f, new TweenParms().Prop ("scale", new Vector3(80, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc2, 0.2f, new TweenParms().Prop ("scale", new Vector3(95, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc3, 0.2f, new TweenParms().Prop ("scale", new Vector3(100, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc4, 0.2f, new TweenParms().Prop ("scale", new Vector3(95, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			if(GameConstants.IsVan3Purchased)
			{
				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				if(PlayButton.transform.position.x != 9.0f)
				{
						HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.9f, -0.75f, 5.5f), false)
						        .Ease(EaseType.EaseInOutCirc));
				}
			}

		} else if (CurrentCar == "Car_4") {
			GameConstants.CurrentVanSelected = 4;	
			CoinsText.text = "7500";	
			CoinsText.Commit ();
			GemsText.text = "20";	
			GemsText.Commit ();
			CarNameText.text = "Roadster V87";
			CarNameText.Commit ();

			HOTween.To(Desc1, 0.2f, new TweenParms().Prop ("scale", new Vector3(100, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc2, 0.2f, new TweenParms().Prop ("scale", new Vector3(150, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc3, 0.2f, new TweenParms().Prop ("scale", new Vector3(90, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc4, 0.2f, new TweenParms().Prop ("scale", new Vector3(100, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			Purchased.SetActive(GameConstants.IsVan4Purchased);

			if(GameConstants.IsVan4Purchased)
			{
				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				if(PlayButton.transform.position.x != 9.0f)
				{
						HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.9f, -0.75f, 5.5f), false)
						        .Ease(EaseType.EaseInOutCirc));
				}
			}

		} else if (CurrentCar == "Car_5") {
			GameConstants.CurrentVanSelected = 5;	
			CoinsText.text = "10000";							
			CoinsText.Commit ();
			GemsText.text = "25";	
			GemsText.Commit ();

			Purchased.SetActive(GameConstants.IsVan5Purchased);
			CarNameText.text = "Grass Cruiser";
			CarNameText.Commit ();

			HOTween.To(Desc1, 0.2f, new TweenParms().Prop ("scale", new Vector3(250, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc2, 0.2f, new TweenParms().Prop ("scale", new Vector3(175, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc3, 0.2f, new TweenParms().Prop ("scale", new Vector3(220, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc4, 0.2f, new TweenParms().Prop ("scale", new Vector3(200, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			if(GameConstants.IsVan5Purchased)
			{
				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				if(PlayButton.transform.position.x != 9.0f)
				{
						HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.9f, -0.75f, 5.5f), false)
						        .Ease(EaseType.EaseInOutCirc));
				}
			}

		} else if (CurrentCar == "Car_6") {
			GameConstants.CurrentVanSelected = 6;	
			CoinsText.text = "15000";		
			CoinsText.Commit ();
			GemsText.text = "30";	
			GemsText.Commit ();
			Purchased.SetActive(GameConstants.IsVan6Purchased);
			CarNameText.text = "Death Grimm";
			CarNameText.Commit ();

			HOTween.To(Desc1, 0.2f, new TweenParms().Prop ("scale", new Vector3(270, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc2, 0.2f, new TweenParms().Prop ("scale", new Vector3(275, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc3, 0.2f, new TweenParms().Prop ("scale", new Vector3(300, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc4, 0.2f, new TweenParms().Prop ("scale", new Vector3(225, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			if(GameConstants.IsVan6Purchased)
			{
				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				if(PlayButton.transform.position.x != 9.0f)
				{
						HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.9f, -0.75f, 5.5f), false)
						        .Ease(EaseType.EaseInOutCirc));
				}
			}

		} else if (CurrentCar == "Car_7") {
			GameConstants.CurrentVanSelected = 7;	
			CoinsText.text = "20000";	
			CoinsText.Commit ();
			GemsText.text = "35";
			GemsText.Commit ();

			Purchased.SetActive(GameConstants.IsVan7Purchased);
			CarNameText.text = "Fire Dragger";
			CarNameText.Commit ();

			HOTween.To(Desc1, 0.2f, new TweenParms().Prop ("scale", new Vector3(330, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc2, 0.2f, new TweenParms().Prop ("scale", new Vector3(350, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc3, 0.2f, new TweenParms().Prop ("scale", new Vector3(300, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc4, 0.2f, new TweenParms().Prop ("scale", new Vector3(300, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			if(GameConstants.IsVan7Purchased)
			{
				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				if(PlayButton.transform.position.x != 9.0f)
				{
						HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.9f, -0.75f, 5.5f), false)
						        .Ease(EaseType.EaseInOutCirc));
				}
			}

		} else if (CurrentCar == "Car_8") {
			GameConstants.CurrentVanSelected = 8;	
			CoinsText.text = "30000";	
			CoinsText.Commit ();
			GemsText.text = "40";	
			GemsText.Commit ();
			Purchased.SetActive(GameConstants.IsVan8Purchased);
			CarNameText.text = "Red King Hauler";
			CarNameText.Commit ();

			HOTween.To(Desc1, 0.2f, new TweenParms().Prop ("scale", new Vector3(350, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc2, 0.2f, new TweenParms().Prop ("scale", new Vector3(375, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc3, 0.2f, new TweenParms().Prop ("scale", new Vector3(400, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc4, 0.2f, new TweenParms().Prop ("scale", new Vector3(400, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			if(GameConstants.IsVan8Purchased)
			{
				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				if(PlayButton.transform.position.x != 9.0f)
				{
						HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.9f, -0.75f, 5.5f), false)
						        .Ease(EaseType.EaseInOutCirc));
				}
			}

		} else if (CurrentCar == "Car_9") {
			GameConstants.CurrentVanSelected = 9;
			CoinsText.text = "40000";	 
			CoinsText.Commit ();
			GemsText.text = "45";	
			GemsText.Commit ();
			Purchased.SetActive(GameConstants.IsVan9Purchased);
			CarNameText.text = "Hammer Safari";
			CarNameText.Commit ();

			HOTween.To(Desc1, 0.2f, new TweenParms().Prop ("scale", new Vector3(410, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc2, 0.2f, new TweenParms().Prop ("scale", new Vector3(405, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc3, 0.2f, new TweenParms().Prop ("scale", new Vector3(420, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc4, 0.2f, new TweenParms().Prop ("scale", new Vector3(450, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			if(GameConstants.IsVan9Purchased)
			{
				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				if(PlayButton.transform.position.x != 9.0f)
				{
						HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.9f, -0.75f, 5.5f), false)
						        .Ease(EaseType.EaseInOutCirc));
				}
			}

		} else if (CurrentCar == "Car_10") {
			GameConstants.CurrentVanSelected = 10;
			FreeCar.SetActive (false);	
			CoinsText.text = "50000";	
			CoinsText.Commit ();
			GemsText.text = "50";	
			GemsText.Commit ();
			Purchased.SetActive(GameConstants.IsVan10Purchased);
			CarNameText.text = "Infamous Irron";
			CarNameText.Commit ();

			HOTween.To(Desc1, 0.2f, new TweenParms().Prop ("scale", new Vector3(450, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc2, 0.2f, new TweenParms().Prop ("scale", new Vector3(485, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc3, 0.2f, new TweenParms().Prop ("scale", new Vector3(420, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc4, 0.2f, new TweenParms().Prop ("scale", new Vector3(450, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			if(GameConstants.IsVan10Purchased)
			{
				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				if(PlayButton.transform.position.x != 9.0f)
				{
						HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.9f, -0.75f, 5.5f), false)
						        .Ease(EaseType.EaseInOutCirc));
				}
			}

		} else if (CurrentCar == "Car_11") {
			// The second free car. Like Car_1 it shows zero prices, and PurchaseThisCar has no
			// branch for it.
			GameConstants.CurrentVanSelected = 11;	
			Purchased.SetActive(false);
			FreeCar.SetActive (true);	
			CoinsText.text = "0000";							
			CoinsText.Commit ();
			GemsText.text = "00";	
			CarNameText.text = "Hotdog Van";
			CarNameText.Commit ();
			GemsText.Commit ();

			HOTween.To(Desc1, 0.2f, new TweenParms().Prop ("scale", new Vector3(60, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc2, 0.2f, new TweenParms().Prop ("scale", new Vector3(85, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc3, 0.2f, new TweenParms().Prop ("scale", new Vector3(75, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			HOTween.To(Desc4, 0.2f, new TweenParms().Prop ("scale", new Vector3(70, 1, 1), false)
					.Ease(EaseType.EaseInCirc));

			if(PlayButton.transform.position.x != 0.39f)
			{
				HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
				        .Ease(EaseType.EaseInOutCirc));
			}
		}
	}

	/// <summary>
	/// Runs when a car leaves the trigger. It stops that car's spin and resets its local yaw to
	/// 213.68 degrees, so cars rest at one fixed angle when not in the slot.
	/// </summary>
	void OnTriggerExit(Collider coll) {
		// Kills every HOTween tween on that transform, which includes the endless spin started in
		// OnTriggerEnter.
		HOTween.Kill (coll.gameObject.transform);

		coll.transform.localRotation = Quaternion.Euler(0f, 213.68f, 0f);
	}

	/// <summary>
	/// Buys the car named in CurrentCar. It logs the click, checks the level gate (Car_6, Car_8 and
	/// Car_10 only), then needs both coins and gems at or above the price. On success it sets the
	/// owned flag, subtracts both amounts, unlocks an achievement and animates the badge and play
	/// button. Otherwise it opens a dialog. Free or unknown cars fall through to the total refresh
	/// at the end.
	/// </summary>
	void PurchaseThisCar()
	{
		if (CurrentCar == "Car_2") {

			// Logged before the price check, so every attempt is counted, including failed ones.
			UDAnalytics.LogEvent ("Clicked to purchase", new []{"Car", CurrentCar});			
			// Coins and gems must both be enough. For example, 3000 coins and 12 gems pass and
			// leave 500 and 2; 3000 coins and 9 gems fail with no change.
			if(GameConstants.TotalCoins >= 2500 && GameConstants.TotalGems >= 10)
			{				
				UDAnalytics.LogEvent ("Successfuly purchased", new []{"Car", CurrentCar});
				// Places the badge at its start point before it is shown, so the elastic tween
				// below always plays from the same spot.
				Purchased.transform.localPosition = new Vector3(-0.15f, -0.46f, 3.26f);
				Purchased.SetActive(true);
				if (GameConstants.IsSoundEnabled) {
					Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchasecSound);
				}
				// The owned flag is set before the totals are reduced. Nothing here stops a second
				// purchase, because OnTriggerEnter shows the car as owned but this branch does not
				// check the flag.
				GameConstants.IsVan2Purchased = true;
				GameConstants.TotalCoins -= 2500;
				GameConstants.TotalGems -= 10;
				// The second argument is passed on to PlayGameServices.unlockAchievement as is.
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_2", true);

				// Drops the badge from its start point to its resting point over 0.5 s, with an
				// elastic overshoot.
				HOTween.To(Purchased.gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3(-0.095f, -0.75f, 5.55f), false)
					.Ease (EaseType.EaseOutElastic));

				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				// Shown for any shortfall of coins or gems. The totals and the owned flag stay
				// unchanged.
				NoCoinsDialog.SetActive(true);
			}
			


		} else if (CurrentCar == "Car_3") {

			UDAnalytics.LogEvent ("Clicked to purchase", new []{"Car", CurrentCar});			
			
			if(GameConstants.TotalCoins >= 5000 && GameConstants.TotalGems >= 15)
			{				
				UDAnalytics.LogEvent ("Successfuly purchased", new []{"Car", CurrentCar});
				Purchased.transform.localPosition = new Vector3(-0.15f, -0.46f, 3.26f);
				Purchased.SetActive(true);
				if (GameConstants.IsSoundEnabled) {
					Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchasecSound);
				}
				GameConstants.IsVan3Purchased = true;
				GameConstants.TotalCoins -= 5000;
				GameConstants.TotalGems -= 15;
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_3", true);

				HOTween.To(Purchased.gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3(-0.095f, -0.75f, 5.55f), false)
					.Ease (EaseType.EaseOutElastic));

				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				NoCoinsDialog.SetActive(true);
			}

			


		} else if (CurrentCar == "Car_4") {

			UDAnalytics.LogEvent ("Clicked to purchase", new []{"Car", CurrentCar});			
			
			if(GameConstants.TotalCoins >= 7500 && GameConstants.TotalGems >= 20)
			{				
				UDAnalytics.LogEvent ("Successfuly purchased", new []{"Car", CurrentCar});
				Purchased.transform.localPosition = new Vector3(-0.15f, -0.46f, 3.26f);
				Purchased.SetActive(true);
				if (GameConstants.IsSoundEnabled) {
					Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchasecSound);
				}
				GameConstants.IsVan4Purchased = true;
				GameConstants.TotalCoins -= 7500;
				GameConstants.TotalGems -= 20;
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_4", true);

				HOTween.To(Purchased.gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3(-0.095f, -0.75f, 5.55f), false)
					.Ease (EaseType.EaseOutElastic));

				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				NoCoinsDialog.SetActive(true);
			}

			


		} else if (CurrentCar == "Car_5") {

			UDAnalytics.LogEvent ("Clicked to purchase", new []{"Car", CurrentCar});			
			
			if(GameConstants.TotalCoins >= 10000 && GameConstants.TotalGems >= 25)
			{				
				UDAnalytics.LogEvent ("Successfuly purchased", new []{"Car", CurrentCar});
				Purchased.transform.localPosition = new Vector3(-0.15f, -0.46f, 3.26f);
				Purchased.SetActive(true);
				if (GameConstants.IsSoundEnabled) {
					Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchasecSound);
				}
				GameConstants.IsVan5Purchased = true;
				GameConstants.TotalCoins -= 10000;
				GameConstants.TotalGems -= 25;
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_5", true);

				HOTween.To(Purchased.gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3(-0.095f, -0.75f, 5.55f), false)
					.Ease (EaseType.EaseOutElastic));

				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				NoCoinsDialog.SetActive(true);
			}

			



		} else if (CurrentCar == "Car_6") {

			UDAnalytics.LogEvent ("Clicked to purchase", new []{"Car", CurrentCar});			
			
			// The level gate is checked before money: below level 10 only the level dialog opens,
			// even if the player can pay.
			if(GameConstants.Level_Reached < 10)
			{
				LevelNeededText.text = "Reach level 10 to unlock this car..";
				LevelNeededText.Commit();
				LevelDialog.SetActive(true);
			}
			else if(GameConstants.TotalCoins >= 15000 && GameConstants.TotalGems >= 30)
			{				
				UDAnalytics.LogEvent ("Successfuly purchased", new []{"Car", CurrentCar});
				Purchased.transform.localPosition = new Vector3(-0.15f, -0.46f, 3.26f);
				Purchased.SetActive(true);
				if (GameConstants.IsSoundEnabled) {
					Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchasecSound);
				}
				GameConstants.IsVan6Purchased = true;
				GameConstants.TotalCoins -= 15000;
				GameConstants.TotalGems -= 30;
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_6", true);

				HOTween.To(Purchased.gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3(-0.095f, -0.75f, 5.55f), false)
					.Ease (EaseType.EaseOutElastic));

				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				NoCoinsDialog.SetActive(true);
			}




		} else if (CurrentCar == "Car_7") {

			UDAnalytics.LogEvent ("Clicked to purchase", new []{"Car", CurrentCar});			
			
			if(GameConstants.TotalCoins >= 20000 && GameConstants.TotalGems >= 35)
			{				
				UDAnalytics.LogEvent ("Successfuly purchased", new []{"Car", CurrentCar});
				Purchased.transform.localPosition = new Vector3(-0.15f, -0.46f, 3.26f);
				Purchased.SetActive(true);
				if (GameConstants.IsSoundEnabled) {
					Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchasecSound);
				}
				GameConstants.IsVan7Purchased = true;
				GameConstants.TotalCoins -= 20000;
				GameConstants.TotalGems -= 35;
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_7", true);

				HOTween.To(Purchased.gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3(-0.095f, -0.75f, 5.55f), false)
					.Ease (EaseType.EaseOutElastic));

				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				NoCoinsDialog.SetActive(true);
			}



		} else if (CurrentCar == "Car_8") {

			UDAnalytics.LogEvent ("Clicked to purchase", new []{"Car", CurrentCar});			
			
			// Same gate at level 15. Level_Reached must be at least 15 before the price is even
			// looked at.
			if(GameConstants.Level_Reached < 15)
			{
				LevelNeededText.text = "Reach level 15 to unlock this car..";
				LevelNeededText.Commit();
				LevelDialog.SetActive(true);
			}
			else if(GameConstants.TotalCoins >= 30000 && GameConstants.TotalGems >= 40)
			{				
				UDAnalytics.LogEvent ("Successfuly purchased", new []{"Car", CurrentCar});
				Purchased.transform.localPosition = new Vector3(-0.15f, -0.46f, 3.26f);
				Purchased.SetActive(true);
				if (GameConstants.IsSoundEnabled) {
					Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchasecSound);
				}
				GameConstants.IsVan8Purchased = true;
				GameConstants.TotalCoins -= 30000;
				GameConstants.TotalGems -= 40;
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_8", true);

				HOTween.To(Purchased.gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3(-0.095f, -0.75f, 5.55f), false)
					.Ease (EaseType.EaseOutElastic));

				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				NoCoinsDialog.SetActive(true);
			}



		} else if (CurrentCar == "Car_9") {

			UDAnalytics.LogEvent ("Clicked to purchase", new []{"Car", CurrentCar});			
			
			if(GameConstants.TotalCoins >= 40000 && GameConstants.TotalGems >= 45)
			{				
				UDAnalytics.LogEvent ("Successfuly purchased", new []{"Car", CurrentCar});
				Purchased.transform.localPosition = new Vector3(-0.15f, -0.46f, 3.26f);
				Purchased.SetActive(true);
				if (GameConstants.IsSoundEnabled) {
					Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchasecSound);
				}
				GameConstants.IsVan9Purchased = true;
				GameConstants.TotalCoins -= 40000;
				GameConstants.TotalGems -= 45;
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_9", true);

				HOTween.To(Purchased.gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3(-0.095f, -0.75f, 5.55f), false)
					.Ease (EaseType.EaseOutElastic));

				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				NoCoinsDialog.SetActive(true);
			}



		} else if (CurrentCar == "Car_10") {

			UDAnalytics.LogEvent ("Clicked to purchase", new []{"Car", CurrentCar});			
			
			// Highest gate at level 20, which applies to the dearest car at 50000 coins and 50
			// gems.
			if(GameConstants.Level_Reached < 20)
			{
				LevelNeededText.text = "Reach level 20 to unlock this car..";
				LevelNeededText.Commit();
				LevelDialog.SetActive(true);
			}
			else if(GameConstants.TotalCoins >= 50000 && GameConstants.TotalGems >= 50)
			{				
				UDAnalytics.LogEvent ("Successfuly purchased", new []{"Car", CurrentCar});
				Purchased.transform.localPosition = new Vector3(-0.15f, -0.46f, 3.26f);
				Purchased.SetActive(true);
				if (GameConstants.IsSoundEnabled) {
					Camera.main.GetComponent<AudioSource>().PlayOneShot(PurchasecSound);
				}
				GameConstants.IsVan10Purchased = true;
				GameConstants.TotalCoins -= 50000;
				GameConstants.TotalGems -= 50;
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_CAR_10", true);

				HOTween.To(Purchased.gameObject.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3(-0.095f, -0.75f, 5.55f), false)
					.Ease (EaseType.EaseOutElastic));

				if(PlayButton.transform.position.x != 0.39f)
				{
					HOTween.To(PlayButton.transform, 0.2f, new TweenParms().Prop ("localPosition", new Vector3(0.390f, -0.75f, 5.5f), false)
					        .Ease(EaseType.EaseInOutCirc));
				}
			}
			else
			{
				NoCoinsDialog.SetActive(true);
			}

		}

		// Runs for every CurrentCar value, so the totals are redrawn even when nothing was bought.
		UpdateCoinsGems ();

	}

	/// <summary>
	/// Closes the level-gate dialog opened by PurchaseThisCar.
	/// </summary>
	void HideNoLevelDialog()
	{
		LevelDialog.SetActive (false);
	}

	/// <summary>
	/// Closes the not-enough-money dialog opened by PurchaseThisCar.
	/// </summary>
	void HideNoCoinsDialog()
	{
		NoCoinsDialog.SetActive (false);
	}
	
	/// <summary>
	/// Opens the store scene on its coins tab. The static flag is set before the load so the store
	/// can read it after the scene changes.
	/// </summary>
	void GetFreeCoins()
	{
		Store.ShowCoinsTab = true;
		Gesture.onSwipeE -= HandleonSwipeE;

		// The current scene name is logged as the source of the click.
		UDAnalytics.LogEvent ("Clicked Free Coins", new []{"Source", Application.loadedLevelName});

		Application.LoadLevel ("5. Store");
	}

	/// <summary>
	/// Same as GetFreeCoins, except that it selects the gems tab.
	/// </summary>
	void GetFreeGems()
	{
		Store.ShowGemsTab = true;
		Gesture.onSwipeE -= HandleonSwipeE;
		
		UDAnalytics.LogEvent ("Clicked Free Gems", new []{"Source", Application.loadedLevelName});

		Application.LoadLevel ("5. Store");
	}

	/// <summary>
	/// Turns the row by +32.73 degrees, the same direction as a swipe with positive x.
	/// </summary>
	void ClickedLeftArrow()
	{
		// Skipped while a turn is running, for the same reason as in HandleonSwipeE.
		if (!HOTween.IsTweening(Cars)) {			
			HOTween.To(Cars, 0.5f, new TweenParms().Prop ("rotation", new Vector3(0f, 32.73f, 0f), true)
					.Ease(EaseType.EaseInOutCirc));
		}
			
		// Unlike the swipe handler, the sound plays even when the turn was skipped.
		if (GameConstants.IsSoundEnabled) {
			Camera.main.GetComponent<AudioSource>().PlayOneShot(SwipeSound);
		}
	}

	/// <summary>
	/// Turns the row by -32.73 degrees. It uses the same tween guard and always plays the sound,
	/// like ClickedLeftArrow.
	/// </summary>
	void ClickedRightArrow()
	{
		if(!HOTween.IsTweening(Cars)) {
			HOTween.To(Cars, 0.5f, new TweenParms().Prop ("rotation", new Vector3(0f, -32.73f, 0f), true)
				.Ease(EaseType.EaseInOutCirc));
		}

		if (GameConstants.IsSoundEnabled) {
			Camera.main.GetComponent<AudioSource>().PlayOneShot(SwipeSound);
		}
	}

}
