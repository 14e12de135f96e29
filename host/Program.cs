using System;
using UnityEngine;

// The start: plays the game from "1. Splash", one command a line from standard input.
public static class Program {
	public static void Main () {
		Game.Start ();
		string line;
		while ((line = Console.ReadLine ()) != null && Game.Run (line)) {}
		// Quitting saves PlayerPrefs, as the engine does when the app exits normally.
		PlayerPrefs.Save ();
	}
}
