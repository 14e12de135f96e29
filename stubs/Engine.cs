// Stand-in for the Unity engine (UnityEngine): the frame loop that a host drives, and the
// engine services the scripts call (time, input, application, PlayerPrefs, logging, audio,
// camera, particles, device and web requests). Engine is the host's surface.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Object> destroyQueue = new List<Object> ();
		// What a stand-in answers on the next frame, never inside the call.
		internal static List<Action> later = new List<Action> ();
		internal static List<Action> resets = new List<Action> ();
		internal static bool loading;
		internal static double time;
		static double fixedTime;
		static string levelToLoad;

		public const float FrameTime = 0.02f;
		// Builds the named scene; set by the host.
		public static Action<string> SceneBuilder;
		// Plug-ins that update every frame, as a MonoBehaviour's Update would.
		public static event Action<float, float> Updated;
		public static List<string> Trace = new List<string> ();
		public static bool QuitRequested;

		public static void Log (string line) {
			Trace.Add (line);
			Console.WriteLine (line);
		}

		public static IEnumerable<GameObject> Objects { get { return objects; } }

		// Forgets every object, timer and subscription that a stand-in holds, for a fresh start.
		public static void Reset () {
			objects.Clear ();
			destroyQueue.Clear ();
			later.Clear ();
			Trace.Clear ();
			time = fixedTime = 0;
			levelToLoad = null;
			QuitRequested = false;
			Time.timeScale = 1;
			Input.touchCount = 0;
			Input.acceleration = Vector3.zero;
			Input.keyUp = KeyCode.None;
			foreach (Type t in typeof (Engine).Assembly.GetTypes ().Where (x => !x.ContainsGenericParameters))
				foreach (FieldInfo f in t.GetFields (BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
					if (typeof (Delegate).IsAssignableFrom (f.FieldType) && f.DeclaringType != typeof (Engine)) f.SetValue (null, null);
			foreach (Action a in resets) a ();
		}

		public static void LoadScene (string name) {
			foreach (GameObject go in objects.ToArray ())
				if (!go.transform.root.gameObject.keep) Remove (go);
			loading = true;
			Application.loadedLevelName = name;
			Log ("scene: " + name);
			SceneBuilder (name);
			loading = false;
			foreach (GameObject go in objects.ToArray ())
				foreach (Component c in go.components.ToArray ()) Awake (c);
		}

		// Takes an object out of the scene, to be used as a prefab by Instantiate.
		public static GameObject MakePrefab (GameObject go) {
			foreach (Component c in go.GetComponentsInChildren ()) {
				objects.Remove (c.gameObject);
				c.gameObject.inScene = false;
			}
			return go;
		}

		internal static void AddToScene (GameObject go) {
			objects.Add (go);
			go.inScene = true;
		}

		internal static void Awake (Component c) {
			if (loading || c.awoken || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null) b.Call ("Awake", null, false);
		}

		static void Remove (GameObject go) {
			foreach (Component c in go.GetComponentsInChildren ()) {
				objects.Remove (c.gameObject);
				c.gameObject.inScene = false;
				c.destroyed = c.gameObject.destroyed = true;
			}
			if (go.transform.parent != null) go.transform.parent = null;
		}

		static IEnumerable<MonoBehaviour> Behaviours (bool running) {
			foreach (GameObject go in objects.ToArray ())
				if (go.inScene && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray ()) {
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && !b.destroyed && b.enabled && (!running || b.started)) yield return b;
					}
		}

		// Runs one frame of FrameTime seconds: answers due from the services, Start, the fixed
		// steps with physics, Update and tweens, invokes, coroutines, then destroys and scene loads.
		public static void Frame () {
			Action[] due = later.ToArray ();
			later.Clear ();
			foreach (Action a in due) a ();
			foreach (MonoBehaviour b in Behaviours (false))
				if (!b.started) { b.started = true; b.Call ("Start", null, false); }
			// Each frame lasts exactly FrameTime times timeScale of game time, unlike Unity, where
			// deltaTime follows the real time between frames.
			float dt = FrameTime * Time.timeScale;
			Time.deltaTime = dt;
			time += dt;
			while (fixedTime + FrameTime <= time + 1e-6) {
				fixedTime += FrameTime;
				foreach (MonoBehaviour b in Behaviours (true)) b.Call ("FixedUpdate", null, false);
				Physics.Step (FrameTime);
			}
			foreach (MonoBehaviour b in Behaviours (true)) b.Call ("Update", null, false);
			if (Updated != null) Updated (dt, FrameTime);
			foreach (GameObject go in objects.ToArray ())
				foreach (Component c in go.components.ToArray ()) {
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.destroyed) continue;
					foreach (MonoBehaviour.Invocation i in b.invokes.ToArray ())
						if (i.time <= time + 1e-6 && b.invokes.Contains (i)) {
							if (i.repeat < 0) b.invokes.Remove (i); else i.time += i.repeat;
							b.Call (i.method, null, false);
						}
					foreach (Coroutine co in b.coroutines.ToArray ())
						if (!co.done && co.Ready ()) co.Step ();
					b.coroutines.RemoveAll (co => co.done);
				}
			foreach (Object o in destroyQueue.ToArray ()) {
				if (o is GameObject) Remove ((GameObject)o);
				else if (o is Component) { ((Component)o).gameObject.components.Remove ((Component)o); o.destroyed = true; }
			}
			destroyQueue.Clear ();
			Input.keyUp = KeyCode.None;
			if (levelToLoad != null) {
				string name = levelToLoad;
				levelToLoad = null;
				LoadScene (name);
			}
		}

		internal static void RequestLoad (string name) { levelToLoad = name; }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		public static int touchCount { get; set; }
		public static Vector3 acceleration { get; set; }
		// The key released in this frame.
		public static KeyCode keyUp;
		public static bool GetKeyUp (KeyCode key) { return keyUp == key; }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel (string name) { Engine.RequestLoad (name); }
		/// <summary>
		/// Only logs the URL; Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL (string url) { Engine.Log ("open URL: " + url); }
		public static void Quit () { PlayerPrefs.Save (); Engine.Log ("quit"); Engine.QuitRequested = true; }
	}

	public static class Debug {
		public static void Log (object message) { Engine.Log ("log: " + message); }
		public static void LogError (object message) { Engine.Log ("error: " + message); }
	}

	// Kept in a plain text file, one "key<TAB>i|s<TAB>value" a line, at the path that the
	// environment variable PLAYERPREFS_FILE gives (default: playerprefs.txt in the working folder).
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;

		static string Path { get { return System.Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

		static Dictionary<string, object> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, object> ();
					if (File.Exists (Path))
						foreach (string line in File.ReadAllLines (Path)) {
							string[] p = line.Split ('\t');
							if (p.Length == 3) prefs[p[0]] = p[1] == "i" ? (object)int.Parse (p[2]) : p[2];
						}
				}
				return prefs;
			}
		}

		public static int GetInt (string key) { object v; return Prefs.TryGetValue (key, out v) && v is int ? (int)v : 0; }
		public static void SetInt (string key, int value) { Prefs[key] = value; }
		public static string GetString (string key) { object v; return Prefs.TryGetValue (key, out v) && v is string ? (string)v : ""; }
		public static void SetString (string key, string value) { Prefs[key] = value; }
		public static void DeleteAll () { Prefs.Clear (); }
		public static void Save () {
			File.WriteAllLines (Path, Prefs.Select (p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
		}
	}

	public static class Screen {
		/// <summary>
		/// Setting this changes nothing here; in Unity it controls when the screen sleeps.
		/// </summary>
		public static int sleepTimeout;
	}

	public static class SystemInfo {
		public static string deviceName { get { return System.Environment.MachineName; } }
		public static string deviceUniqueIdentifier {
			// Hashed from the machine name, so two machines with one name share it; Unity reads an
			// identifier from the device.
			get { return Convert.ToHexString (System.Security.Cryptography.MD5.HashData (System.Text.Encoding.UTF8.GetBytes (deviceName))).ToLower (); }
		}
	}

	public static class Handheld {
		/// <summary>
		/// Only logs; Unity makes the device vibrate.
		/// </summary>
		public static void Vibrate () { Engine.Log ("vibrate"); }
	}

	public class AudioClip : Object {}
	public class Mesh : Object {}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class Camera : Behaviour {
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera c = go.GetComponent<Camera> ();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
	}

	public class AudioSource : Behaviour {
		public bool mute;
		public void Play () { if (!mute) Engine.Log (name + ": plays music"); }
		public void PlayOneShot (AudioClip sound) { if (!mute) Engine.Log (name + ": sound " + (sound != null ? sound.name : "")); }
	}

	public class ParticleSystem : Component {
		public Color startColor;
		public bool isStopped = true;
		public void Play () { Play (true); }
		/// <summary>
		/// withChildren is ignored, unlike Unity, which also plays child systems when it is true.
		/// </summary>
		public void Play (bool withChildren) { isStopped = false; }
		/// <summary>
		/// Does nothing here; Unity emits that many particles at once.
		/// </summary>
		public void Emit (int count) {}
	}

	public class WWWForm {
		internal Dictionary<string, string> fields = new Dictionary<string, string> ();
		public void AddField (string fieldName, string value) { fields[fieldName] = value; }
		public void AddField (string fieldName, int i) { fields[fieldName] = i.ToString (); }
	}

	// The form goes to the in-process stand-in server for the URL's host; there is no network.
	public class WWW {
		static Dictionary<string, Func<Dictionary<string, string>, string>> servers = new Dictionary<string, Func<Dictionary<string, string>, string>> {
			{ "leaderboard.example", LeaderboardServer.Handle }
		};
		public string text { get; private set; }
		public bool isDone { get; private set; }

		/// <summary>
		/// Nothing goes over a network: a local handler computes the reply on the next frame, and a
		/// host with no handler leaves text null, whereas Unity sends a real HTTP request.
		/// </summary>
		public WWW (string url, WWWForm form) {
			Func<Dictionary<string, string>, string> server;
			string host = new Uri (url).Host;
			Engine.later.Add (() => {
				if (servers.TryGetValue (host, out server)) text = server (form.fields);
				isDone = true;
			});
		}
	}
}
