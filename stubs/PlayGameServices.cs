// Stand-in for the Play Games Services plug-in (PlayGameServices, GPGManager): sign-in,
// achievements, leaderboard scores kept in memory, and the share dialog. Answers come on a
// later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum GPGToastPlacement { GravityBottom }
public enum GPGLeaderboardTimeScope { AllTime }

public class GPGScore {
	public int rank;
	public long value;
	public string displayName;
	public string formattedScore;
}

public static class GPGManager {
	public static Action<string> authenticationSucceededEvent;
	public static Action<List<GPGScore>> loadScoresSucceededEvent;
	public static Action<string> finishedSharingEvent;
}

public static class PlayGameServices {
	static bool signedIn;
	static HashSet<string> achievements = new HashSet<string> ();
	static Dictionary<string, List<long>> scores = new Dictionary<string, List<long>> ();

	static PlayGameServices () {
		Engine.resets.Add (() => { signedIn = false; achievements.Clear (); scores.Clear (); });
	}

	public static void init (string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews) {
		Engine.Log ("Play Games: started");
	}

	public static void setAchievementToastSettings (GPGToastPlacement placement, int offset) {}

	public static void authenticate () {
		Engine.Log ("Play Games: sign-in asked");
		Engine.later.Add (() => {
			signedIn = true;
			Engine.Log ("Play Games: signed in");
			if (GPGManager.authenticationSucceededEvent != null) GPGManager.authenticationSucceededEvent (SystemInfo.deviceName);
		});
	}

	public static bool isSignedIn () { return signedIn; }
	public static void showLeaderboards () { Engine.Log ("Play Games: leaderboards shown"); }
	public static void showAchievements () { Engine.Log ("Play Games: achievements shown"); }

	public static void unlockAchievement (string achievementId, bool showsCompletionNotification) {
		if (achievements.Add (achievementId)) Engine.Log ("Play Games: achievement " + achievementId);
	}

	public static void submitScore (string leaderboardId, long score) {
		if (!scores.ContainsKey (leaderboardId)) scores[leaderboardId] = new List<long> ();
		scores[leaderboardId].Add (score);
		Engine.Log ("Play Games: score " + score + " to " + leaderboardId);
	}

	public static void loadScoresForLeaderboard (string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalCenteredOnly) {
		List<long> kept = scores.ContainsKey (leaderboardId) ? scores[leaderboardId] : new List<long> ();
		// Every submitted score keeps its own row here, ranked by value and shown under the device
		// name with " m" appended, where the real service keeps one best score per player; the
		// time scope, social and player-centred arguments are ignored.
		List<GPGScore> list = kept.OrderByDescending (s => s).Select ((s, i) => new GPGScore {
			rank = i + 1, value = s, displayName = SystemInfo.deviceName, formattedScore = s + " m"
		}).ToList ();
		Engine.later.Add (() => { if (GPGManager.loadScoresSucceededEvent != null) GPGManager.loadScoresSucceededEvent (list); });
	}

	public static void showShareDialog (string prefillText, string urlToShare) {
		Engine.Log ("Play Games: share " + prefillText + " " + urlToShare);
		Engine.later.Add (() => { if (GPGManager.finishedSharingEvent != null) GPGManager.finishedSharingEvent (null); });
	}
}
