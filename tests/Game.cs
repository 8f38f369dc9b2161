using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// each test starts the game afresh at its main menu, as the example does, and plays it by typed commands
public abstract class Game {
	protected readonly StringWriter log = new StringWriter ();

	protected Game () {
		Console.SetOut (log);
		PlayerPrefs.DeleteAll ();
		Input.acceleration = Vector3.zero;
		Program.mobile = true;
		RCC_Settings.Instance = new RCC_Settings ();
		Restart ();
	}

	protected static void Restart () {
		PhotonNetwork.Disconnect ();
		Engine.Reset ();
		Program.Open ();
	}

	protected static void Play (params string[] lines) {
		foreach (var line in lines) Program.Run (line);
	}

	// into the race as Ann, with the other players joining
	protected static void Race (params string[] others) {
		Play ("type inputName Ann", "click btnEnterName", "click btnMultiplayer", "wait 5");
		foreach (var name in others) Play ("join " + name);
	}

	protected static GameObject Obj (string name) { return Program.Obj (name); }
	protected static T Get<T> (string name) { return Obj (name).GetComponent<T> (); }
	protected static string Text (string name) { return Get<UILabel> (name).text; }
	protected static float Alpha (string name) { return Get<TweenAlpha> (name).value; }
	protected static int Pref (string key) { return PlayerPrefs.GetInt (key); }
	protected static MenuControl Menu { get { return UnityEngine.Object.FindObjectOfType<MenuControl> (); } }
	protected static GameObject Car { get { return Program.MyCar (); } }
	protected static T Mine<T> () { return Car.GetComponent<T> (); }
	protected string Log { get { return log.ToString (); } }
}
