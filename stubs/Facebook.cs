// Stand-in for the Facebook SDK (namespace Facebook: FB, FBResult): sign-in and the feed dialog,
// answered on a later frame.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook {
	public delegate void InitDelegate ();
	public delegate void HideUnityDelegate (bool isGameShown);
	public delegate void FacebookDelegate (FBResult result);

	public class FBResult {
		public string Error { get; private set; }
		public string Text { get; private set; }
		public FBResult (string text, string error) { Text = text; Error = error; }
	}

	public static class FB {
		public static bool IsLoggedIn { get; private set; }

		static FB () {
			Engine.resets.Add (() => IsLoggedIn = false);
		}

		public static void Init (InitDelegate onInitComplete, HideUnityDelegate onHideUnity) {
			Engine.later.Add (() => onInitComplete ());
		}

		/// <summary>
		/// Always succeeds with no dialog; the real SDK asks the user, who may cancel.
		/// </summary>
		public static void Login (string scope, FacebookDelegate callback) {
			Engine.Log ("Facebook: sign-in asked for " + scope);
			Engine.later.Add (() => {
				IsLoggedIn = true;
				callback (new FBResult ("{\"granted\":\"" + scope + "\"}", null));
			});
		}

		/// <summary>
		/// Likewise posts with no dialog and always succeeds.
		/// </summary>
		public static void Feed (string toId, string link, string linkName, string linkCaption, string linkDescription,
			string picture, string mediaSource, string actionName, string actionLink, string reference,
			Dictionary<string, string[]> properties, FacebookDelegate callback) {
			string post = linkName + " - " + linkCaption + " - " + link;
			Engine.Log ("Facebook: posted " + post);
			Engine.later.Add (() => callback (new FBResult (post, null)));
		}
	}
}
