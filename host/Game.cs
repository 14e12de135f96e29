using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part for the scripts: loads scenes, runs frames at 50 a second of game time
/// and turns commands into input. The tests drive the game through the same calls.
/// </summary>
public static class Game {
	// Where a tap goes by default: the object with the scene's own script.
	public static GameObject ScriptObject;

	public static void Start (string scene = "1. Splash") {
		Engine.SceneBuilder = Scenes.Build;
		Engine.Reset ();
		Engine.LoadScene (scene);
	}

	public static void Wait (float seconds) {
		// Rounds to whole frames of Engine.FrameTime, with Math.Round going to the even number on
		// a tie: wait 1 gives 50 frames, and wait 0.01 gives 0.5, so 0 frames.
		int frames = (int)Math.Round (seconds / Engine.FrameTime);
		for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Frame ();
	}

	public static GameObject Find (string name) {
		GameObject found = null;
		// With several objects of one name, an active one beats an inactive one, and among active
		// ones the last in Engine.Objects wins; the first inactive match is kept only when none is
		// active.
		foreach (GameObject go in Engine.Objects)
			if (go.name == name && (found == null || go.activeInHierarchy)) found = go;
		return found;
	}

	public static void Tap (string message, string objectName = null, object arg = null) {
		GameObject target = objectName == null ? ScriptObject : Find (objectName);
		if (target == null) { Engine.Log ("no object named " + objectName); return; }
		if (arg == null) target.SendMessage (message); else target.SendMessage (message, arg);
	}

	public static void Tilt (float x) { Input.acceleration = new Vector3 (x, 0, 0); }

	public static void Hold (float seconds) {
		Input.touchCount = 1;
		Gesture.LongTap ();
		Wait (seconds);
		Input.touchCount = 0;
	}

	public static void Swipe (bool right) { Gesture.Swipe (new Vector2 (right ? 1 : -1, 0)); }

	public static void Back () {
		Input.keyUp = KeyCode.Escape;
		Engine.Frame ();
	}

	public static void Alert (string button) { EtceteraAndroid.Answer (button); }

	public static string Look () {
		StringBuilder screen = new StringBuilder ();
		foreach (GameObject go in Engine.Objects) {
			if (!go.activeInHierarchy) continue;
			tk2dTextMesh text = go.GetComponent<tk2dTextMesh> ();
			tk2dSprite sprite = go.GetComponent<tk2dSprite> ();
			screen.AppendLine ("  " + go.name + (text != null ? ": " + text.text : sprite != null && sprite.spriteName != null ? ": sprite " + sprite.spriteName : ""));
		}
		return screen.ToString ();
	}

	// One command a line, as the README lists them; false once the game should end.
	public static bool Run (string line) {
		string[] w = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		float number = 0;
		// The invariant culture reads 0.5 the same on every system; a missing or unparsable number
		// makes wait, tilt and hold do nothing.
		bool hasNumber = w.Length > 1 && float.TryParse (w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (w[0]) {
		case "wait": if (hasNumber) Wait (number); break;
		case "tilt": if (hasNumber) Tilt (number); break;
		case "hold": if (hasNumber) Hold (number); break;
		case "swipe": Swipe (w.Length > 1 && w[1] == "right"); break;
		case "back": Back (); break;
		case "alert": if (w.Length > 1) Alert (w[1]); break;
		case "look": Console.Write (Look ()); break;
		case "quit": return false;
		case "tap":
			if (w.Length < 2) break;
			int argument;
			// A fourth word becomes an int argument when it parses as one, else it is sent as a
			// string: tap Buy Store 3 sends Buy with the int 3.
			object arg = w.Length > 3 ? (int.TryParse (w[3], out argument) ? (object)argument : w[3]) : null;
			Tap (w[1], w.Length > 2 ? w[2] : null, arg);
			break;
		default: Console.WriteLine ("commands: wait S, tap MESSAGE [OBJECT] [ARG], tilt X, hold S, swipe left|right, back, alert BUTTON, look, quit"); break;
		}
		// A command can lead a script to call Application.Quit, which sets QuitRequested, so the
		// loop ends after that command.
		return !Engine.QuitRequested;
	}
}
