// Stand-in for the game's web leaderboard server at https://leaderboard.example/, reached through
// the engine's WWW. op=set keeps each name's best score (the device id where no name is sent);
// op=get answers the entries best first as name#score joined by '|'.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class LeaderboardServer {
	static Dictionary<string, Dictionary<string, int>> boards = new Dictionary<string, Dictionary<string, int>> ();

	static LeaderboardServer () {
		Engine.resets.Add (() => boards.Clear ());
	}

	internal static string Handle (Dictionary<string, string> form) {
		string lb = form.ContainsKey ("lb") ? form["lb"] : "";
		if (!boards.ContainsKey (lb)) boards[lb] = new Dictionary<string, int> ();
		Dictionary<string, int> board = boards[lb];
		if (form["op"] == "set") {
			string name = form.ContainsKey ("name") ? form["name"] : form["did"];
			int score = int.Parse (form["score"]);
			if (!board.ContainsKey (name) || board[name] < score) board[name] = score;
			return "ok";
		}
		return string.Join ("|", board.OrderByDescending (p => p.Value).Select (p => p.Key + "#" + p.Value));
	}
}
