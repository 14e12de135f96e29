// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and
// MonoBehaviour with its messages, invokes and coroutines. The frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// No == or bool conversion is overloaded, so a destroyed object is not equal to null here,
	/// unlike Unity, where it compares as null.
	/// </summary>
	public class Object {
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static void Destroy (Object obj) { Engine.destroyQueue.Add (obj); }

		public static void DontDestroyOnLoad (Object obj) {
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			go.transform.root.gameObject.keep = true;
		}

		// Clones the object with its children and components, field values included, and places
		// the clone in the scene.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = Clone (source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map) {
				Component c = pair.Value as Component;
				if (c == null || c is Transform) continue;
				if (c is Behaviour) ((Behaviour)c).enabled = ((Behaviour)pair.Key).enabled;
				// Every instance field is copied, private and non-serialized ones too, whereas
				// Unity copies only serialized fields into a clone.
				for (Type t = c.GetType (); t != typeof (MonoBehaviour) && t != typeof (Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue (pair.Key);
						Object mapped;
						f.SetValue (c, v is Object && map.TryGetValue ((Object)v, out mapped) ? mapped : v);
					}
			}
			foreach (Object o in map.Values)
				if (o is GameObject) Engine.AddToScene ((GameObject)o);
			foreach (Object o in map.Values)
				if (o is Component) Engine.Awake ((Component)o);
			return original is GameObject ? (Object)copy : map[original];
		}

		static GameObject Clone (GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject (source.name, false);
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = copy.AddComponentOfType (c.GetType (), false);
			foreach (Transform child in source.transform.children.ToArray ())
				Clone (child.gameObject, copy.transform, map);
			return copy;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool keep, inScene;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; }
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject (string name) : this (name, true) {}
		internal GameObject (string name, bool addToScene) {
			this.name = name;
			activeSelf = true;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			if (addToScene) Engine.AddToScene (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			activeSelf = value;
			if (value && !Engine.loading)
				foreach (Component c in GetComponentsInChildren ()) Engine.Awake (c);
		}

		internal List<Component> GetComponentsInChildren () {
			List<Component> all = new List<Component> (components);
			foreach (Transform child in transform.children) all.AddRange (child.gameObject.GetComponentsInChildren ());
			return all;
		}

		public T GetComponent<T> () where T : Component {
			foreach (Component c in components) if (c is T) return (T)c;
			return null;
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponentOfType (typeof (T), true); }

		internal Component AddComponentOfType (Type type, bool awake) {
			Component c = (Component)Activator.CreateInstance (type);
			c.gameObject = this;
			components.Add (c);
			if (awake) Engine.Awake (c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }

		/// <summary>
		/// Matches the name exactly; Unity also reads a name holding '/' as a path through the
		/// hierarchy.
		/// </summary>
		public static GameObject Find (string name) {
			foreach (GameObject go in Engine.objects) if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null here, as no tag list exists, unlike Unity, which
		/// throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) {
			foreach (GameObject go in Engine.objects) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		// As Unity does: every MonoBehaviour of the object with a method of that name gets it,
		// private ones too, and a message nobody receives logs an error.
		public void SendMessage (string methodName) { Send (methodName, null, false, true); }
		public void SendMessage (string methodName, object value) { Send (methodName, value, true, true); }
		public void SendMessageUpwards (string methodName) { SendMessageUpwards (methodName, null); }
		public void SendMessageUpwards (string methodName, object value) {
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent)
				received |= t.gameObject.Send (methodName, value, value != null, false);
			if (!received) Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		internal bool Send (string methodName, object value, bool hasValue, bool mustReceive) {
			bool received = false;
			foreach (Component c in components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.Call (methodName, value, hasValue)) received = true;
			}
			if (!received && mustReceive) Debug.LogError ("SendMessage " + methodName + " has no receiver!");
			return received;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		internal bool awoken;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T> (); }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public void SendMessage (string methodName) { gameObject.SendMessage (methodName); }
		public void SendMessage (string methodName, object value) { gameObject.SendMessage (methodName, value); }
		public void SendMessageUpwards (string methodName, object value) { gameObject.SendMessageUpwards (methodName, value); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;
		/// <summary>
		/// Setting this only changes the flag; Unity also sends OnEnable or OnDisable to a
		/// MonoBehaviour.
		/// </summary>
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal List<Invocation> invokes = new List<Invocation> ();
		internal List<Coroutine> coroutines = new List<Coroutine> ();
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]> ();

		internal class Invocation { public string method; public double time; public float repeat; }

		internal static MethodInfo[] Methods (Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (!methods.TryGetValue (key, out found)) {
				List<MethodInfo> list = new List<MethodInfo> ();
				for (Type t = type; t != typeof (MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters ().Length <= 1) list.Add (m);
				methods[key] = found = list.ToArray ();
			}
			return found;
		}

		// Calls the method with the argument, or without it where it takes none; one that returns
		// IEnumerator runs as a coroutine.
		internal bool Call (string name, object value, bool hasValue) {
			MethodInfo[] found = Methods (GetType (), name);
			MethodInfo method = null;
			foreach (MethodInfo m in found) {
				ParameterInfo[] p = m.GetParameters ();
				if (p.Length == 1 && hasValue && (value == null || p[0].ParameterType.IsInstanceOfType (value))) method = m;
				else if (p.Length == 0 && method == null) method = m;
			}
			if (method == null) return false;
			object result = method.Invoke (this, method.GetParameters ().Length == 1 ? new object[] { value } : null);
			if (result is IEnumerator) StartCoroutine ((IEnumerator)result);
			return true;
		}

		public void Invoke (string methodName, float time) {
			invokes.Add (new Invocation { method = methodName, time = Engine.time + time, repeat = -1 });
		}
		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			invokes.Add (new Invocation { method = methodName, time = Engine.time + time, repeat = repeatRate });
		}
		public void CancelInvoke (string methodName) { invokes.RemoveAll (i => i.method == methodName); }

		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine c = new Coroutine { routine = routine };
			coroutines.Add (c);
			c.Step ();
			return c;
		}
		public Coroutine StartCoroutine (string methodName) { return StartRoutine (methodName, null, false); }
		public Coroutine StartCoroutine (string methodName, object value) { return StartRoutine (methodName, value, true); }
		Coroutine StartRoutine (string methodName, object value, bool hasValue) {
			int before = coroutines.Count;
			Call (methodName, value, hasValue);
			return coroutines.Count > before ? coroutines[before] : null;
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal bool done;
		object waiting;
		double until;

		/// <summary>
		/// Any other yielded value, a Coroutine included, is ready at once, whereas Unity waits
		/// until a yielded Coroutine has finished.
		/// </summary>
		internal bool Ready () {
			if (waiting is WaitForSeconds) return Engine.time >= until - 1e-6;
			if (waiting is WWW) return ((WWW)waiting).isDone;
			return true;
		}

		internal void Step () {
			if (!routine.MoveNext ()) { done = true; return; }
			waiting = routine.Current;
			if (waiting is WaitForSeconds) until = Engine.time + ((WaitForSeconds)waiting).seconds;
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null) value.children.Add (this);
				position = p;
				rotation = r;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : parentTransform.rotation.inverse * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : parentTransform.rotation.inverse * value; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }

		/// <summary>
		/// Searches direct children by exact name only; Unity's Transform.Find also follows a path
		/// of names split by '/'.
		/// </summary>
		public Transform Find (string name) {
			foreach (Transform child in children) if (child.name == name) return child;
			return null;
		}

		public void Translate (float x, float y, float z) { Translate (new Vector3 (x, y, z)); }
		public void Translate (Vector3 translation) { position = position + rotation * translation; }
		public void Rotate (float x, float y, float z) { localRotation = localRotation * Quaternion.Euler (x, y, z); }

		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}
