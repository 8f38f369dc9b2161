// The host's part, as Unity plays it on the phone: builds the scenes MainMenu and MultiMap1 as the Unity scenes hold them, runs the frames and takes typed commands.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using com.niobiumstudios.dailyrewards;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public static class Program {
	/// <summary>
	/// The template's name, its key in PhotonNetwork.prefabs, RoomConnectControl.carPrefabName and
	/// the join command all use this, so they must stay equal.
	/// </summary>
	public const string CarPrefab = "PlayerCar";
	/// <summary>
	/// False only when the arguments include --keys; MultiMap1 copies it into the car's isMobile.
	/// </summary>
	public static bool mobile = true;

	public static void Main (string[] args) {
		mobile = !args.Contains ("--keys");
		Open ();
		string line;
		// Reads until input ends or Run returns false, which only quit does.
		while ((line = Console.ReadLine ()) != null && Run (line)) { }
	}

	public static void Open () {
		Engine.Register ("MainMenu", 0, MainMenu);
		Engine.Register ("MultiMap1", 1, MultiMap1);
		SceneManager.LoadScene ("MainMenu");
		Engine.Frame ();
		Engine.Frame ();
	}

	// one command a line; each is followed by a frame
	public static bool Run (string line) {
		// Command, one word and the rest: "type lblName hello world" gives a[2] = "hello world",
		// while "show Main Camera" would give a[1] = "Main".
		var a = line.Trim ().Split (' ', 3, StringSplitOptions.RemoveEmptyEntries);
		// the commands that take only a name take the rest of the line, as in "show Main Camera"
		var n = line.Split (' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
		try {
			switch (a.Length == 0 ? "" : a [0]) {
			case "": break;
			case "click": Obj (n [1]).SendMessage ("OnClick"); break;
			case "press": Obj (n [1]).SendMessage ("OnPress", true); break;
			case "release": Obj (n [1]).SendMessage ("OnPress", false); break;
			case "type": Obj (a [1]).GetComponent<UIInput> ().value = a.Length > 2 ? a [2] : ""; break;
			case "choose":
				var list = Obj (a [1]).GetComponent<UIPopupList> ();
				// Items are compared without trailing U+0003 marks, so a padded item is chosen by
				// its bare text, while value keeps the marks.
				list.value = list.items.FirstOrDefault (i => i.TrimEnd ('\u0003') == a [2]) ?? throw new Exception ("no choice " + a [2]);
				break;
			case "key":
				// The key is held for the one frame run here, and the frame after the switch runs
				// without it, so a key command costs two frames.
				Input.keys.Add (a [1]);
				Input.keysDown.Add (a [1]);
				Engine.Frame ();
				Input.keys.Clear ();
				Input.keysDown.Clear ();
				break;
			case "axis": Input.axes [a [1]] = float.Parse (a [2]); break;
			case "tilt": Input.acceleration = new Vector3 (float.Parse (a [1]), 0, 0); break;
			case "wait": Engine.Wait (float.Parse (a [1])); break;
			case "show": Show (Obj (n [1])); break;
			case "prefs": foreach (var p in PlayerPrefs.all) Console.WriteLine (p.Key + " = " + p.Value); break;
			// Returns before the frame below, so nothing runs after OnApplicationQuit and Main
			// stops reading.
			case "quit": Engine.Broadcast ("OnApplicationQuit"); return false;
			case "join":
				var car = PhotonNetwork.Join (n [1], CarPrefab);
				// Join gives null without an open room, and the command then only advances a
				// frame.
				if (!car) break;
				// The count includes the new car, so the number of active MultiPlayer objects
				// chooses its spawn point and goes with its name in the buffered SetName.
				int number = GameObject.FindGameObjectsWithTag ("MultiPlayer").Length;
				car.transform.position = GameObject.Find ("spawn" + number).transform.position;
				PhotonNetwork.Receive (n [1], "SetName", true, n [1], number);
				break;
			case "leave": PhotonNetwork.Leave (n [1]); break;
			case "rpc":
				// a[1] names both the object whose transform supplies the arguments and the remote
				// player whose car receives the RPC.
				var his = Obj (a [1]).transform;
				var rpc = typeof (MultiStartControl).GetMethod (a [2], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public) ?? throw new Exception ("no RPC " + a [2]);
				// PhotonMessageInfo parameters are left out because PhotonView.Run appends one;
				// each Vector3 gets the position and any other type gets the rotation, so
				// (Vector3, Quaternion, PhotonMessageInfo) yields [position, rotation].
				var args = rpc.GetParameters ().Where (p => p.ParameterType != typeof (PhotonMessageInfo)).Select (p => p.ParameterType == typeof (Vector3) ? (object)his.position : his.rotation);
				PhotonNetwork.Receive (a [1], a [2], false, args.ToArray ());
				break;
			case "enter": MyCar ().SendMessage ("OnTriggerEnter", Obj (n [1]).GetComponent<Collider> ()); break;
			case "exit": MyCar ().SendMessage ("OnTriggerExit", Obj (n [1]).GetComponent<Collider> ()); break;
			case "send":
				// "send Panel Refresh 3" sends Refresh with 3; without the number the message goes
				// with null.
				var m = a [2].Split (' ');
				Obj (a [1]).SendMessage (m [0], m.Length > 1 ? int.Parse (m [1]) : null);
				break;
			default: throw new Exception ("unknown command " + a [0]);
			}
			// Skipped when the command throws, so a failed command leaves the game on the same
			// frame.
			Engine.Frame ();
		} catch (Exception e) {
			// An index past the parts, as in a bare "click", is reported as a missing argument.
			Console.WriteLine ("error: " + (e is IndexOutOfRangeException ? "missing argument" : e.Message));
		}
		return true;
	}

	/// <summary>
	/// Active objects are searched first; the fallback scans Engine.objects without the active
	/// check, so inactive ones can be named too.
	/// </summary>
	public static GameObject Obj (string name) {
		return GameObject.Find (name) ?? Engine.objects.FirstOrDefault (g => g.name == name) ?? throw new Exception ("no object named " + name);
	}

	/// <summary>
	/// Owned by the local player; objects without a PhotonView have no owner and are passed over.
	/// </summary>
	public static GameObject MyCar () {
		return Engine.objects.FirstOrDefault (g => g.GetComponent<PhotonView> ()?.owner == PhotonNetwork.player) ?? throw new Exception ("no car of mine");
	}

	static void Show (GameObject g) {
		Console.WriteLine (g.name + (g.activeInHierarchy ? " (active)" : " (inactive)") + " tag " + g.tag);
		foreach (var c in g.GetComponents<Component> ())
			Console.WriteLine ("  " + c.GetType ().Name + ": " + string.Join (", ", c.GetType ().GetFields ().Where (f => !f.IsStatic && f.Name != "gameObject").Select (f => f.Name + " = " + Text (f.GetValue (c)))));
	}

	/// <summary>
	/// Components print as their object's name, other engine objects as their own and destroyed
	/// ones as null; strings skip the list branch, and coinPrices prints as [0, 25000, 60000].
	/// </summary>
	static string Text (object v) {
		if (v is Component c) return c ? c.gameObject.name : "null";
		if (v is UnityEngine.Object o) return o ? o.name : "null";
		if (v is IEnumerable e && !(v is string)) return "[" + string.Join (", ", e.Cast<object> ().Select (Text)) + "]";
		return v == null ? "null" : v.ToString ();
	}

	static GameObject Make (string name, params Type[] components) {
		var g = new GameObject (name);
		foreach (var t in components) g.AddComponent (t);
		return g;
	}

	static GameObject Make (Transform parent, string name, params Type[] components) {
		var g = Make (name, components);
		g.transform.SetParent (parent);
		return g;
	}

	// a tween from "from" to "to", standing at factor (0 at from, 1 at to)
	static void Tween (GameObject g, float from, float to, float factor, float duration = 1f) {
		var t = g.AddComponent<TweenAlpha> ();
		t.from = from;
		t.to = to;
		t.factor = factor;
		// Set here because the tween applies itself only while playing: from 1 to 0 at factor 1
		// gives 0 at once, and at factor 0 it gives 1.
		t.value = from + (to - from) * factor;
		t.duration = duration;
	}

	// the public fields left empty get their own objects, named after the field, under the parent; Unity's strings are never null
	static void Wire (Component c, Transform parent = null) {
		// Only null fields are filled, so anything assigned earlier, such as menu.cam, is kept,
		// and value types and prebuilt lists are untouched.
		foreach (var f in c.GetType ().GetFields ().Where (f => !f.IsStatic && f.GetValue (c) == null)) {
			if (f.FieldType == typeof (string)) f.SetValue (c, "");
			else if (f.FieldType == typeof (AudioClip)) f.SetValue (c, new AudioClip { name = f.Name });
			else if (f.FieldType == typeof (GameObject)) f.SetValue (c, Make (parent, f.Name));
			else if (f.FieldType.IsSubclassOf (typeof (Component))) f.SetValue (c, Make (parent, f.Name, f.FieldType).GetComponents<Component> ().Last ());
		}
	}

	static void MainMenu () {
		// SingletonControl is added after the AudioSource and its volume, since its Awake looks
		// the AudioSource up.
		var singleton = Make ("SingletonObject", typeof (AudioSource));
		singleton.GetComponent<AudioSource> ().volume = 0.35f;
		singleton.AddComponent<SingletonControl> ();
		var cam = Make ("Main Camera", typeof (Camera), typeof (AudioSource));
		cam.tag = "MainCamera";
		Make ("trFlag");
		Make ("DailyRewards", typeof (TimedRewards));
		var garage = Make ("GarageControl", typeof (GarageControl)).GetComponent<GarageControl> ();
		// Indexed by selectedCar: car 0 is free, and car 1, selected here, costs 25000 coins or 40
		// gems.
		garage.coinPrices = new [] { 0, 25000, 60000 };
		garage.gemPrices = new [] { 0, 40, 90 };
		garage.selectedCar = 1;
		Make ("StoreControl", typeof (StoreControl));

		var menu = Make ("MenuControl", typeof (MenuControl)).GetComponent<MenuControl> ();
		menu.cam = cam;
		menu.audioObject = singleton;
		Wire (menu);
		// At factor 0 nameSection stands at alpha 1 and shows first; every other section sits at
		// factor 1, which is alpha 0.
		foreach (var section in new [] { menu.nameSection, menu.mainMenuSection, menu.garageSection, menu.settingsSection, menu.storeSection, menu.startSection })
			Tween (section, 1f, 0f, section == menu.nameSection ? 0f : 1f);
		var bar = menu.topBar.AddComponent<TweenPosition> ();
		bar.from = menu.topBar.transform.position = new Vector3 (0, 700, 0);
		bar.to = new Vector3 (0, 560, 0);
		menu.loadingBG.SetActive (false);
		menu.camPos1.transform.position = new Vector3 (0, 2, -8);
		menu.camPos2.transform.position = new Vector3 (10, 2, -6);
		menu.camPos3.transform.position = new Vector3 (-10, 2, -6);
		menu.camPos4.transform.position = new Vector3 (0, 6, -12);
		menu.languageList.items.AddRange (new [] { "ENGLISH", "TURKCE", "FRANCAIS", "العربية\u0003\u0003", "ESPAÑOL", "РУССКИЙ", "中文", "DEUTSCHE", "日本語" });

		Wire (Make ("MainMenuLanguageControl", typeof (MainMenuLanguageControl)).GetComponent<MainMenuLanguageControl> ());
		Make ("MainMenuControl", typeof (MainMenuControl));

		var moneySound = new AudioClip { name = "moneySound" };
		foreach (var name in "btnEnterName btnGarage btnQuickPlayy btnStartGame btnMenuFromGarage btnStoreFromGarage btnBackFromStore btnStore btnBackFromSettings btnSettings btnStart btnBackFromStart btnMultiplayer btnBuyCoin btnBuyGem btnGraphic btnSound btnControl btnFacebook btnTwitter btnCity btnHill btnDaily btnWatchAd btnRestore btnStoreAd btnStore25 btnStore55 btnStore90 btnStore200 btnStore750".Split (' ')) {
			var button = Make (name, typeof (MainMenuButtonControl)).GetComponent<MainMenuButtonControl> ();
			button.inputName = menu.inputName;
			button.mainMenu = menu.mainMenuSection;
			button.lblFB = menu.lblFace;
			button.lblTWT = menu.lblTwit;
			button.moneySound = moneySound;
		}
	}

	static void MultiMap1 () {
		// controllerType is Mobile even with --keys; only isMobile below follows that flag.
		RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
		var cam = Make ("Main Camera", typeof (Camera), typeof (AudioSource), typeof (MotionBlur));
		cam.tag = "MainCamera";
		cam.GetComponent<MotionBlur> ().enabled = false;
		Make ("RCC_Car Camera", typeof (RCC_Camera));
		for (int i = 1; i <= 4; i++) {
			Make ("spawn" + i).transform.position = new Vector3 (3 * (i - 1), 0, 0);
			// Factor 1 gives alpha 0, so the name and power-up labels start hidden, and their
			// tweens last 3 seconds.
			Tween (Make ("lblUsedName" + i, typeof (UILabel)), 1f, 0f, 1f, 3f);
			Tween (Make ("powerupIcon" + i, typeof (UISprite)), 1f, 0f, 1f, 3f);
			Make ("lblName" + i, typeof (UILabel));
			Make ("map" + i, typeof (UISprite)).GetComponent<UISprite> ().enabled = false;
			foreach (var label in new [] { "lblPlace", "lblEarnedCoin", "lblEarnedGem", "lblCoinStatic", "lblGemStatic" })
				Make (label + i, typeof (UILabel));
		}
		Make ("bonusIcon", typeof (UISprite)).GetComponent<UISprite> ().enabled = false;
		var userControl = Make ("UserControl");
		// UserControl starts at alpha 0 and its tween runs to 1; its buttons are made as its
		// children.
		Tween (userControl, 0f, 1f, 0f);
		foreach (var name in new [] { "btnBonus", "btnLeft", "btnRight", "btnThrottle", "btnBrake", "btnHandBrake" })
			Make (userControl.transform, name, typeof (ButtonPress));
		Make ("WaitinMenu");
		Make ("lblWaiting", typeof (UILabel));
		Make ("WALL");
		Make ("Panel");
		var endMenuButtons = Make ("EndMenuButtons");
		Make (endMenuButtons.transform, "btnMainMenuInGame", typeof (MainMenuButtonControl));
		Make (endMenuButtons.transform, "btnReconnect", typeof (MainMenuButtonControl));
		foreach (var name in new [] { "EndGameBG", "GameOver", "GameOverIcon", "EndMenuMenu" })
			Make (name, typeof (UISprite));
		Make ("PositionText", typeof (UILabel));
		Make ("LoadingBG");
		Tween (Make ("SkillBlind"), 1f, 0f, 1f, 3f);
		Make ("FINISHLINE");
		// three bonus boxes along the track
		foreach (var name in new [] { "Bonus", "Bonus", "Bonus", "FiNISHTRIGGER", "STARTTRIGGER", "GAMEOVERTRIGGER", "WrongCheck" }) {
			var trigger = Make (name, typeof (BoxCollider));
			trigger.GetComponent<BoxCollider> ().isTrigger = true;
			// Only Bonus and WrongCheck keep their names as tags; the three Bonus objects share
			// one name, so a lookup by name finds the first.
			trigger.tag = name == "Bonus" || name == "WrongCheck" ? name : "Untagged";
		}
		var meshes = Make ("MeshOptimizeControl", typeof (MeshOptimizeControl)).GetComponent<MeshOptimizeControl> ();
		Wire (meshes);
		foreach (var group in new [] { meshes.meshGroud1, meshes.meshGroud2, meshes.meshGroud3, meshes.meshGroud4, meshes.meshGroud5 })
			group.SetActive (false);

		// Each spawned car is a copy of what is registered under CarPrefab below, so the setup
		// made before that line reaches every car.
		var car = Make (CarPrefab, typeof (PhotonView), typeof (Rigidbody), typeof (RCC_CarControllerV3), typeof (KeyInputControllerPhoton), typeof (MultiStartControl));
		car.tag = "MultiPlayer";
		var keys = car.GetComponent<KeyInputControllerPhoton> ();
		keys.enabled = false;
		keys.isMobile = mobile;
		keys.carControllers = new [] { car.GetComponent<RCC_CarControllerV3> () };
		var race = car.GetComponent<MultiStartControl> ();
		race.fireBall = Engine.Prefab (Make ("FireBall"));
		race.bigExp = Engine.Prefab (Make ("BigExplosion"));
		race.bullet = Engine.Prefab (Make ("Bullet", typeof (BoxCollider)));
		race.bullet.tag = "Bullet";
		race.sidewinder = Engine.Prefab (Make ("Sidewinder", typeof (BoxCollider)));
		race.sidewinder.tag = "Sidewinder";
		// The car's transform is passed so that turret, rearCam and the other parts made here sit
		// under the car; each copy then gets its own parts, with its fields pointed at them.
		Wire (race, car.transform);
		race.turret.transform.position = new Vector3 (0, 1, 1);
		foreach (var part in new [] { race.turret, race.rearCam, race.speedEffect, race.magnetEffect })
			part.SetActive (false);
		PhotonNetwork.prefabs [CarPrefab] = Engine.Prefab (car);

		// carPrefabName tells OnJoinedRoom which registered prefab to spawn for this player.
		Make ("RoomConnectControl", typeof (RoomConnectControl)).GetComponent<RoomConnectControl> ().carPrefabName = CarPrefab;
	}
}
