using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

static class Setup {
	// The tests keep their PlayerPrefs apart from the user's saved file.
	[ModuleInitializer]
	internal static void KeepPrefsApart () {
		string file = Path.Combine (Path.GetTempPath (), "game-tests-" + System.Environment.ProcessId + ".txt");
		System.Environment.SetEnvironmentVariable ("PLAYERPREFS_FILE", file);
		AppDomain.CurrentDomain.ProcessExit += (sender, e) => File.Delete (file);
	}
}

/// <summary>
/// Each test starts the program afresh, as a new process would, with no saved progress: the first
/// launch's Splash, its services and the objects it keeps.
/// </summary>
public abstract class GameTest {
	protected GameTest () {
		PlayerPrefs.DeleteAll ();
		MissionSelect.MissionID = 0;
		Gameplay.LevelDistanceTravelled = 0;
		Gameplay.LevelCoinsCollected = Gameplay.NearMissCount = Gameplay.CurrentBlastedCars = Gameplay.CurrentPlayCount = 0;
		Game.Start ();
		Game.Wait (0.1f);
	}

	protected static void Open (string scene) {
		Engine.LoadScene (scene);
		Game.Wait (0.1f);
	}

	protected static bool Traced (string line) { return Engine.Trace.Contains (line); }
	protected static int Count (string line) { return Engine.Trace.Count (l => l == line); }
	protected static GameObject Find (string name) { return Game.Find (name); }
	protected static T Script<T> () where T : Component { return Game.ScriptObject.GetComponent<T> (); }
	protected static string Text (string name) { return Find (name).GetComponent<tk2dTextMesh> ().text; }
	protected static bool Shown (string name) { return Find (name).activeInHierarchy; }
}

public abstract class RunTest : GameTest {
	// A run with no random traffic: the test places what it needs.
	protected static Gameplay Run () {
		Open ("3. Game_1");
		Gameplay gameplay = Script<Gameplay> ();
		gameplay.CancelInvoke ("Spawn");
		return gameplay;
	}

	protected static GameObject Spawn (GameObject prefab, float x, float z) {
		GameObject go = (GameObject)UnityEngine.Object.Instantiate (prefab, new Vector3 (x, 0, z), Quaternion.identity);
		go.name = prefab.name;
		return go;
	}

	protected static Player Van () { return Find ("Player").GetComponent<Player> (); }

	// A run with every tutorial over and a pickup in the van's lane, z ahead.
	protected static Gameplay RunWithPickup (Func<Gameplay, GameObject> pickup, float z) {
		GameConstants.IsTutorialDone = GameConstants.ISMagnetTutorialOver = GameConstants.ISShieldTutorialOver = true;
		Gameplay gameplay = Run ();
		Spawn (pickup (gameplay), 0, z);
		return gameplay;
	}
}
