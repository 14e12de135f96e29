// Stand-in for HOTween (Holoville.HOTween): tweens a named Vector3 property of a Transform or a
// 2D Toolkit sprite frame by frame. Rotations are given as Euler angles. Every ease is linear.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween {
	public enum EaseType { Linear, EaseInCirc, EaseInOutCirc, EaseOutElastic, EaseInBounce }
	public enum LoopType { Yoyo, Incremental }
	public enum UpdateType { Update, TimeScaleIndependentUpdate }

	public class TweenParms {
		internal string property;
		internal Vector3 value;
		internal bool relative, unscaled;
		internal int loops = 1;
		internal LoopType loopType;

		public TweenParms Prop (string propName, Vector3 endValue) { return Prop (propName, endValue, false); }
		/// <summary>
		/// Each call replaces the one before, so a tween moves a single property, whereas HOTween
		/// adds every property given.
		/// </summary>
		public TweenParms Prop (string propName, Vector3 endValue, bool isRelative) {
			property = propName;
			value = endValue;
			relative = isRelative;
			return this;
		}
		public TweenParms Ease (EaseType easeType) { return this; }
		public TweenParms Loops (int count, LoopType type) {
			loops = count;
			loopType = type;
			return this;
		}
		public TweenParms UpdateType (UpdateType type) {
			unscaled = type == Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate;
			return this;
		}
	}

	public static class HOTween {
		class Tween {
			public object target;
			public TweenParms parms;
			public Vector3 from, to;
			public float duration, elapsed;
			public int loopsDone;
		}

		static List<Tween> tweens = new List<Tween> ();

		static HOTween () {
			Engine.Updated += Update;
			Engine.resets.Add (() => tweens.Clear ());
		}

		/// <summary>
		/// Does nothing; updates come from Engine.Updated, with no HOTween object made in the scene
		/// as HOTween's own Init makes.
		/// </summary>
		public static void Init (bool permanentInstance, bool renameInstance, bool allowEditorUpdate) {}

		/// <summary>
		/// Returns nothing, unlike HOTween's To, which returns the tween it made.
		/// </summary>
		public static void To (object target, float duration, TweenParms parms) {
			Vector3 from = Get (target, parms.property);
			tweens.Add (new Tween { target = target, parms = parms, duration = duration, from = from, to = parms.relative ? from + parms.value : parms.value });
		}

		public static bool IsTweening (object target) { return tweens.Exists (t => t.target == target); }
		public static void Kill (object target) { tweens.RemoveAll (t => t.target == target); }

		// Tweens with ids are made in a scene's editor, and none is in this project.
		public static int Play (string id) { return 0; }
		public static int Rewind (string id) { return 0; }
		public static int Restart (string id) { return 0; }

		static void Update (float deltaTime, float unscaledDeltaTime) {
			foreach (Tween t in tweens.ToArray ()) {
				if (t.target is Object && ((Object)t.target).destroyed) { tweens.Remove (t); continue; }
				t.elapsed += t.parms.unscaled ? unscaledDeltaTime : deltaTime;
				float k = t.elapsed >= t.duration - 1e-5f ? 1 : t.elapsed / t.duration;
				Set (t.target, t.parms.property, t.from + (t.to - t.from) * k);
				if (k < 1) continue;
				t.loopsDone++;
				if (t.parms.loops >= 0 && t.loopsDone >= t.parms.loops) { tweens.Remove (t); continue; }
				t.elapsed -= t.duration;
				Vector3 step = t.to - t.from;
				if (t.parms.loopType == LoopType.Incremental) { t.from = t.to; t.to = t.to + step; }
				else if (t.parms.loopType == LoopType.Yoyo) { t.to = t.from; t.from = t.from + step; }
			}
		}

		static Vector3 Get (object target, string name) {
			object v = Member (target, name, null);
			return v is Quaternion ? ((Quaternion)v).eulerAngles : (Vector3)v;
		}

		static void Set (object target, string name, Vector3 value) {
			bool rotation = Member (target, name, null) is Quaternion;
			Member (target, name, rotation ? (object)Quaternion.Euler (value) : value);
		}

		// Reads the field or property, or writes it where a value is given.
		static object Member (object target, string name, object value) {
			PropertyInfo p = target.GetType ().GetProperty (name);
			FieldInfo f = target.GetType ().GetField (name);
			if (value != null) { if (p != null) p.SetValue (target, value); else f.SetValue (target, value); }
			return p != null ? p.GetValue (target) : f.GetValue (target);
		}
	}
}
