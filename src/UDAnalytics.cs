/*
 * Sends events to Flurry and, for untimed events, to Analytics.gua as well; Init starts the Flurry
 * session.
 */
using UnityEngine;
using System.Collections.Generic;

public class UDAnalytics {
	private const string FLURRY_ID = "YOUR_FLURRY_API_KEY";

	public static void Init(){
		FlurryAndroid.onStartSession (FLURRY_ID, false, false);
	}

	public static void LogEvent(string evtName){
		FlurryAndroid.logEvent (evtName);
        Analytics.gua.sendEventHit("Game", "event", evtName, -1);
	}

	public static void LogEvent(string evtName, params string[] evtParams){
		FlurryAndroid.logEvent (evtName, DictionaryFromParams(evtParams));
        Analytics.gua.sendEventHit("Game", "event", evtName, -1);
	}

	public static void LogEventTimed(string evtName, params string[] evtParams){
		FlurryAndroid.logEvent (evtName, DictionaryFromParams(evtParams), true);
	}

	/// <summary>
	/// Pairs items as key then value, so ("To Level", "3") gives one entry. An odd last item is
	/// dropped, and a repeated key makes Dictionary.Add throw.
	/// </summary>
	private static Dictionary<string, string> DictionaryFromParams(string[] evtParams){
		int paramCount = evtParams.Length;
		Dictionary<string, string> dict = new Dictionary<string, string>();
		for (int i = 0; i < paramCount - 1; i += 2){
			dict.Add(evtParams[i], evtParams[i + 1]); 
		}

		return dict;
	}

	public static void SendScreenView(string screenName){
		// Names containing "win" or "lose" in any case, such as "4. WinScreen", are also logged as
		// events.
		bool isEventScreen = (screenName.ToLower().Contains("win") || screenName.ToLower().Contains("lose"));
		Analytics.gua.sendAppScreenHit(screenName);
		if (isEventScreen) LogEvent(screenName);
	}
}
