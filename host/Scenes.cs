/*
 * Builds the named scene's objects in code whenever Engine.LoadScene calls Build through
 * SceneBuilder. Helpers make named objects under a parent, add box colliders and add components
 * beside a Renderer. Fill gives each still-empty public field of a script a placeholder. Objects
 * that scripts spawn are built once and then taken out of the scene with Engine.MakePrefab, to be
 * copied by Instantiate. Each builder leaves Game.ScriptObject on the object that default taps go
 * to.
 */
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds each scene the scripts load by name, with the objects, names, tags, children and
/// colliders they look up. Public fields that the editor would fill get blank placeholders.
/// </summary>
public static class Scenes {

	/// <summary>
	/// An unknown name only logs an error, so the load leaves no new objects; the three game levels
	/// share one layout.
	/// </summary>
	public static void Build (string scene) {
		switch (scene) {
		case "1. Splash": Splash (); break;
		case "2. Intro": Intro (); break;
		case "6. Garage": Garage (); break;
		case "3. Game_1": case "3. Game_2": case "3. Game_3": GameScene (); break;
		case "4. WinScreen": WinScreen (); break;
		case "5. Store": Store (); break;
		default: Debug.LogError ("No scene named " + scene); break;
		}
	}

	/// <summary>
	/// Each scene built here starts with this camera, tagged so Camera.main finds it; it becomes
	/// the default tap target, which Garage then moves to its own object.
	/// </summary>
	static GameObject MainCamera () {
		GameObject cam = Make ("Main Camera", null, new Vector3 (0, 0, -10));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		cam.AddComponent<AudioSource> ();
		Game.ScriptObject = cam;
		return cam;
	}

	static GameObject Make (string name, Transform parent, Vector3 localPosition) {
		GameObject go = new GameObject (name);
		// The parent is set first so the position is taken relative to it; a null parent puts the
		// object at the root.
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	static BoxCollider Box (GameObject go, Vector3 size, bool trigger) {
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Makes an object at the parent's origin with a Renderer and a T, and returns the T.
	/// </summary>
	static T Shown<T> (string name, Transform parent) where T : Component {
		GameObject go = Make (name, parent, Vector3.zero);
		go.AddComponent<Renderer> ();
		return go.AddComponent<T> ();
	}

	// Every public field still empty gets a blank object of its type, named after the field:
	// panels and dialogs start hidden, labels and sprites shown.
	static T Fill<T> (T script) where T : Component {
		foreach (FieldInfo f in script.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			// Fields set before the call are kept, so builders assign fields that need particular
			// names or children before calling Fill.
			if (f.GetValue (script) != null) continue;
			Type t = f.FieldType;
			object value = null;
			// GameObject and Transform fields get an inactive child, so these placeholders begin
			// hidden until a script shows them.
			if (t == typeof (GameObject) || t == typeof (Transform)) {
				GameObject go = Make (f.Name, script.transform, Vector3.zero);
				go.SetActive (false);
				value = t == typeof (GameObject) ? (object)go : go.transform;
			} else if (typeof (Component).IsAssignableFrom (t)) {
				// Other component types are added through reflection because the generic
				// AddComponent needs its type at compile time; this object stays active.
				GameObject go = Make (f.Name, script.transform, Vector3.zero);
				go.AddComponent<Renderer> ();
				value = typeof (GameObject).GetMethod ("AddComponent").MakeGenericMethod (t).Invoke (go, null);
			} else if (t == typeof (AudioClip) || t == typeof (Mesh)) {
				// Asset types get a bare instance named after the field; fields of other reference
				// types, such as strings or arrays, stay null.
				value = Activator.CreateInstance (t);
				((UnityEngine.Object)value).name = f.Name;
			}
			if (value != null) f.SetValue (script, value);
		}
		return script;
	}

	static void Splash () {
		MainCamera ().AddComponent<Splash> ();
		Fill (new GameObject ("GPlusManager").AddComponent<GPlusManager> ());
		new GameObject ("FBManager").AddComponent<FBManager> ();
		LeaderboardManager board = new GameObject ("LeaderboardManager").AddComponent<LeaderboardManager> ();
		// The leaderboard is built by hand: ten hidden ScoreItem children, ScorePanel1 to
		// ScorePanel10, under a hidden panel, stored by index in scorePanels.
		board.lb = Make ("LeaderboardPanel", board.transform, Vector3.zero).transform;
		board.lb.gameObject.SetActive (false);
		board.scorePanels = new Transform[10];
		for (int i = 0; i < 10; i++) {
			ScoreItem item = Fill (Make ("ScorePanel" + (i + 1), board.lb, Vector3.zero).AddComponent<ScoreItem> ());
			item.gameObject.SetActive (false);
			board.scorePanels[i] = item.transform;
		}
	}

	static void Intro () {
		GameObject cam = MainCamera ();
		Intro intro = cam.AddComponent<Intro> ();
		cam.AddComponent<BackbuttonManager> ();
		// The rewards screen and its five hidden ticks are made before Fill so they keep these
		// names; the screen itself is hidden after its ticks.
		intro.rewardsScreen = Make ("RewardsScreen", cam.transform, Vector3.zero).transform;
		intro.ticks = new Transform[5];
		for (int i = 0; i < 5; i++) {
			intro.ticks[i] = Make ("Tick" + (i + 1), intro.rewardsScreen, Vector3.zero).transform;
			intro.ticks[i].gameObject.SetActive (false);
		}
		intro.rewardsScreen.gameObject.SetActive (false);
		intro.PE3DButton = Make ("PE3DButton", cam.transform, Vector3.zero);
		intro.PE3DButton.AddComponent<tk2dButton> ().messageName = "OpenPE3D";
		Fill (intro);
		// Fill leaves tk2dCam inactive like every GameObject field it makes, so it is switched
		// back on here.
		intro.tk2dCam.SetActive (true);
		Make ("Logo", null, new Vector3 (0, 2, 0)).AddComponent<LogoRotate> ();
	}

	// The carousel: car N stands at the front, in the Garage's trigger, when Cars turns to
	// 360 - 32.73 x (N - 1) degrees.
	static void Garage () {
		MainCamera ();
		Transform cars = Make ("Cars", null, Vector3.zero).transform;
		for (int n = 1; n <= 11; n++) {
			// Car n sits on a circle of radius 10, turned 32.73 degrees per step: car 1 is at (0,
			// 0, -10), where the Garage trigger stands, and eleven steps make about 360 degrees.
			Vector3 front = Quaternion.Euler (0, 32.73f * (n - 1), 0) * new Vector3 (0, 0, -10);
			Box (Make ("Car_" + n, cars, front), new Vector3 (2, 2, 2), false);
		}
		GameObject garage = Make ("Garage", null, new Vector3 (0, 0, -10));
		// The trigger has a car's box size at the front position; neighbouring cars stand about
		// 5.6 units away, so it overlaps only the front car.
		Box (garage, new Vector3 (2, 2, 2), true);
		Garage script = garage.AddComponent<Garage> ();
		script.Cars = cars;
		Fill (script);
		// PlayButton is filled hidden, so it is shown here.
		script.PlayButton.SetActive (true);
		// Default taps go to the Garage object rather than the camera.
		Game.ScriptObject = garage;
	}

	static void GameScene () {
		Gameplay gameplay = MainCamera ().AddComponent<Gameplay> ();
		gameplay.Cars = new GameObject[] { Traffic ("Car"), Traffic ("Bus"), Traffic ("CarRacer") };
		// Each traffic prefab gets AICar; DestroyThisObject is added disabled, and the frame loop
		// skips disabled behaviours until one is enabled.
		foreach (GameObject car in gameplay.Cars) {
			car.AddComponent<AICar> ();
			car.AddComponent<DestroyThisObject> ().enabled = false;
		}
		gameplay.CopCar = Traffic ("CopCar");
		gameplay.CopCar.AddComponent<CopCar> ();
		// The Light child is made before MakePrefab, so it leaves the scene with the cop car and
		// comes along in every copy.
		Make ("Light", gameplay.CopCar.transform, new Vector3 (0, 1.6f, 0)).AddComponent<Renderer> ().gameObject.AddComponent<LightBlink> ();
		Engine.MakePrefab (gameplay.CopCar);

		GameObject barricade = Make ("Barricade", null, Vector3.zero);
		barricade.tag = "Barricade";
		barricade.AddComponent<Barricades> ();
		Box (barricade, new Vector3 (4, 8, 1), false);
		GameObject rubble = Make ("Rubble", barricade.transform, Vector3.zero);
		// Three rubble pieces one unit apart, at x -1, 0 and 1, fall under gravity; the rubble
		// starts hidden under the solid 4 by 8 barricade.
		for (int i = -1; i <= 1; i++) Make ("Piece", rubble.transform, new Vector3 (i, 1, 0)).AddComponent<Rigidbody> ().useGravity = true;
		rubble.SetActive (false);
		gameplay.Barricade = Engine.MakePrefab (barricade);

		GameObject wave = Make ("CoinWave", null, Vector3.zero);
		wave.AddComponent<CoinWave> ();
		for (int i = 0; i < 5; i++) {
			GameObject coin = Make ("Coin", wave.transform, new Vector3 (0, 0, 6 * i));
			coin.tag = "Coin";
			coin.AddComponent<Coin> ();
			Box (coin, new Vector3 (1.5f, 2, 1.5f), true);
		}
		gameplay.CoinWave = Engine.MakePrefab (wave);
		// Pickup returns the inner item, so the script goes on the item, and the spawn prefab is
		// its rotating parent.
		gameplay.MagnetPickup = Pickup ("MagnetPickup").AddComponent<Magnet> ().transform.parent.gameObject;
		gameplay.ShieldPickup = Pickup ("ShieldPickup").AddComponent<Shield> ().transform.parent.gameObject;
		Fill (gameplay);

		Environment[] road = new Environment[4];
		// Four road pieces 100 units apart along z, from 0 to 300; each holds all four in Env1 to
		// Env4 in the same order.
		for (int i = 0; i < 4; i++) road[i] = Make ("Env" + (i + 1), null, new Vector3 (0, -1.5f, 100 * i)).AddComponent<Environment> ();
		foreach (Environment env in road) {
			env.Env1 = road[0].gameObject;
			env.Env2 = road[1].gameObject;
			env.Env3 = road[2].gameObject;
			env.Env4 = road[3].gameObject;
			Fill (env);
		}
		Van ();
	}

	// A traffic prefab: a solid body the van crashes into, and above it a sensor trigger that
	// touches the car ahead or a barricade.
	static GameObject Traffic (string name) {
		GameObject car = Make (name, null, Vector3.zero);
		car.tag = "AICar";
		// The body is 2.5 wide, 3 high and 5 long, and its Rigidbody is frozen on every axis so
		// physics never moves it.
		Box (car, new Vector3 (2.5f, 3, 5), false);
		car.AddComponent<Rigidbody> ().constraints = RigidbodyConstraints.FreezeAll;
		Make ("Shadow", car.transform, new Vector3 (0, -1.4f, 0));
		GameObject sensor = Make ("Sensor", car.transform, new Vector3 (0, 3, 0));
		sensor.tag = "AICar";
		// The sensor sits 3 units up, 1 wide and 7 long, tagged AICar like the body.
		Box (sensor, new Vector3 (1, 1, 7), true);
		return Engine.MakePrefab (car);
	}

	static GameObject Pickup (string name) {
		GameObject pickup = Make (name, null, Vector3.zero);
		pickup.AddComponent<MagnetRotate> ();
		// The item is named without Pickup: MagnetPickup holds Magnet and ShieldPickup holds
		// Shield.
		GameObject item = Make (name.Replace ("Pickup", ""), pickup.transform, Vector3.zero);
		Box (item, new Vector3 (2, 2, 2), true);
		// MakePrefab takes the parent and the item out of the scene together.
		Engine.MakePrefab (pickup);
		return item;
	}

	// The van at z 0: near-miss triggers ahead and behind reach the next lanes, the side triggers
	// cover the lanes to its left and right, and the shield blasts what it touches.
	static void Van () {
		GameObject van = Make ("Player", null, Vector3.zero);
		van.tag = "Player";
		van.AddComponent<MeshFilter> ();
		Box (van, new Vector3 (2.5f, 3, 6.5f), false);
		Player player = van.AddComponent<Player> ();
		// Each near-miss box is 10 wide, reaching x -5 to 5 around the van and so into the lanes
		// at -4 and 4, at 3.5 ahead or behind.
		player.NMFront = Make ("NMFront", van.transform, new Vector3 (0, -0.2f, 3.5f));
		player.NMBack = Make ("NMBack", van.transform, new Vector3 (0, -0.2f, -3.5f));
		foreach (GameObject nm in new[] { player.NMFront, player.NMBack }) {
			nm.AddComponent<CheckNearMiss> ();
			Box (nm, new Vector3 (10, 1, 1), true);
		}
		// The side checks are centred 4 units left and right, each 3 wide and 8 long.
		Box (Make ("LeftSideCheck", van.transform, new Vector3 (-4, 0, 0)), new Vector3 (3, 2, 8), true).gameObject.AddComponent<LeftSideCarCheck> ();
		Box (Make ("RightSideCheck", van.transform, new Vector3 (4, 0, 0)), new Vector3 (3, 2, 8), true).gameObject.AddComponent<RightSideCarCheck> ();
		player.Shield = Make ("Shield", van.transform, Vector3.zero);
		// The shield trigger is 12 wide and 14 long against the van's 2.5 by 6.5, and starts
		// inactive.
		Box (player.Shield, new Vector3 (12, 3, 14), true);
		ShieldBlast blast = player.Shield.AddComponent<ShieldBlast> ();
		GameObject effect = Make ("Blast", null, Vector3.zero);
		effect.AddComponent<DestroyMe> ();
		// The blast effect and the coins given for a blast are prefabs kept out of the scene.
		blast.prefabBzz = Engine.MakePrefab (effect).transform;
		blast.CoinsForBlast = Engine.MakePrefab (Make ("CoinsForBlast", null, Vector3.zero));
		Fill (blast);
		player.Shield.SetActive (false);
		player.N2OBar = Make ("N2OBar", van.transform, Vector3.zero);
		player.N2OBar.AddComponent<tk2dSlicedSprite> ();
		player.CollisionAnim = Make ("CollisionAnim", null, Vector3.zero);
		player.CollisionAnim.AddComponent<ShakeGameobject> ();
		player.CollisionAnim.SetActive (false);
		Fill (player);
	}

	static void WinScreen () {
		WinScreen win = MainCamera ().AddComponent<WinScreen> ();
		// Both labels sit under named parents and are set before Fill, which then leaves them
		// alone.
		win.lblUpgradeCount = Shown<tk2dTextMesh> ("lblUpgradeCount", Make ("UpgradeBadge", null, Vector3.zero).transform);
		win.MissionNameText = Shown<tk2dTextMesh> ("MissionNameText", Make ("MissionPanel", null, Vector3.zero).transform);
		Fill (win);
		// A tk2dButton is added to whatever object Fill made for CollectButton.
		win.CollectButton.gameObject.AddComponent<tk2dButton> ();
	}

	static void Store () {
		Store store = MainCamera ().AddComponent<Store> ();
		store.upgradeTut = Make ("UpgradeTutorial", null, Vector3.zero).transform;
		// Fifteen slot sprites, M_Slot_1 to S_Slot_5, at the scene root, plus five tutorial copies
		// of the M slots under the tutorial panel.
		foreach (string slot in new[] { "M", "B", "S" })
			for (int i = 1; i <= 5; i++) Shown<tk2dSprite> (slot + "_Slot_" + i, null);
		for (int i = 1; i <= 5; i++) Shown<tk2dSprite> ("M_Slot_" + i + "_Tut", store.upgradeTut);
		store.upgradeTut.gameObject.SetActive (false);
		// The buy objects are empty, with a name only.
		foreach (string buy in new[] { "Buy_Magnet", "Buy_BulletTime", "Buy_Shield" }) Make (buy, null, Vector3.zero);
		Fill (store);
		// PowerupTab is filled hidden, so it is shown here.
		store.PowerupTab.SetActive (true);
	}
}
