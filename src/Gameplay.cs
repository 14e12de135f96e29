using UnityEngine;
using System.Collections;

/// <summary>
/// Controls a run from the game scene's main camera: it resets the run's counts, picks the
/// mission, measures the distance and level, spawns traffic and pickups, and answers the messages
/// the van, coins and pickups send.
/// </summary>
public class Gameplay : MonoBehaviour {

	public static int WhichLevelLoaded;
	public static int AtTutPhase;
	public static int CurrentLevel;
	public static float LevelDistanceTravelled;
	public static int CurrentPlayCount;
	public static int LevelCoinsCollected;
	public static int NearMissCount;
	public static int MagnetCollected;
	public static int ShieldCollected;
	public static int CurrentBlastedCars;
	public static bool IsGamePaused;

	public GameObject[] Cars;
	public GameObject CopCar, Barricade, CoinWave, MagnetPickup, ShieldPickup;
	public GameObject BoostTutorial, MagnetTutorial, ShieldTutorial;
	public tk2dTextMesh MissionText, CoinsText, DistanceText;

	// Lanes are 4 units apart; pickups and traffic appear this far ahead of the van.
	int[] Lanes = {-8, -4, 0, 4, 8};
	float SpawnDistance = 150f;

	void Start () {
		LevelCoinsCollected = 0;
		NearMissCount = 0;
		MagnetCollected = 0;
		ShieldCollected = 0;
		CurrentBlastedCars = 0;
		LevelDistanceTravelled = 0;
		CurrentLevel = 0;
		IsGamePaused = false;
		CurrentPlayCount++;

		// Missions come in order: the next one after those already met.
		MissionSelect.CallMission (GameConstants.MissionsCompleted + 1);
		MissionText.text = MissionSelect.MissionName;
		MissionText.Commit ();

		// Until the tutorial is done, the boost hint shows; Player's long tap ends it.
		if (!GameConstants.IsTutorialDone) {
			AtTutPhase = 3;
			BoostTutorial.SetActive (true);
		} else {
			AtTutPhase = -1;
		}

		InvokeRepeating ("Spawn", 1f, 0.8f);
		InvokeRepeating ("UpdateLabels", 0f, 1f);
	}

	void FixedUpdate () {
		// The road scrolls 1 unit a physics step times the boost, and a unit is a metre.
		LevelDistanceTravelled += 1f * Player.BoostMultiplier;
		// A level every 100 m, up to 50.
		CurrentLevel = Mathf.Min ((int)(LevelDistanceTravelled / 100f), 50);
	}

	void UpdateLabels () {
		CoinsText.text = LevelCoinsCollected.ToString ();
		CoinsText.Commit ();
		DistanceText.text = Mathf.FloorToInt (LevelDistanceTravelled) + " m";
		DistanceText.Commit ();
	}

	/// <summary>
	/// Mostly traffic, now and then a coin wave, a barricade or a cop car, rarely a magnet or a
	/// shield, in a random lane.
	/// </summary>
	void Spawn () {
		int roll = Random.Range (0, 20);
		GameObject prefab;
		if (roll == 0) {
			prefab = MagnetPickup;
		} else if (roll == 1) {
			prefab = ShieldPickup;
		} else if (roll < 5) {
			prefab = CoinWave;
		} else if (roll == 5) {
			prefab = Barricade;
		} else if (roll == 6) {
			prefab = CopCar;
		} else {
			prefab = Cars[Random.Range (0, Cars.Length)];
		}
		GameObject spawned = Instantiate (prefab, new Vector3 (Lanes[Random.Range (0, Lanes.Length)], 0, SpawnDistance), Quaternion.identity) as GameObject;
		// Keeps the prefab's name, which the near-miss and shield checks read.
		spawned.name = prefab.name;
		if (prefab == CopCar)
			StartCoroutine (TurnTowardVan (spawned));
	}

	// A second after it appears, a cop car heads for the van's side, unless the van is in its lane.
	IEnumerator TurnTowardVan (GameObject cop) {
		yield return new WaitForSeconds (1f);
		float side = GameObject.FindGameObjectWithTag ("Player").transform.position.x - cop.transform.position.x;
		if (side < -2)
			cop.SendMessage ("SwitchLane", "TurnLeft");
		else if (side > 2)
			cop.SendMessage ("SwitchLane", "TurnRight");
	}

	void CoinCollected () {
		LevelCoinsCollected++;
	}

	void GameOver () {
		Application.LoadLevel ("4. WinScreen");
	}

	void FirstMagnetCollected () {
		GameConstants.ISMagnetTutorialOver = true;
		StartCoroutine (ShowTutorial (MagnetTutorial));
	}

	void FirstShieldCollected () {
		GameConstants.ISShieldTutorialOver = true;
		StartCoroutine (ShowTutorial (ShieldTutorial));
	}

	// Shows a pickup's hint for 3 seconds of game time.
	IEnumerator ShowTutorial (GameObject tutorial) {
		tutorial.SetActive (true);
		yield return new WaitForSeconds (3f);
		tutorial.SetActive (false);
	}

	void HideBoost () {
		BoostTutorial.SetActive (false);
		GameConstants.IsTutorialDone = true;
	}
}
