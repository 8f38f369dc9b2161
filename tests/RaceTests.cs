using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class RaceTests : Game {
	static MultiStartControl Me { get { return Mine<MultiStartControl> (); } }

	[Fact]
	public void Join_MyCarAtSpawnWithMyName_RoomClosesAtFour () {
		Race ();
		Assert.Equal ("Ann", Car.name);
		Assert.Equal (Obj ("spawn1").transform.position, Car.transform.position);
		Assert.Equal ("Ann", Text ("lblName1"));
		Assert.True (Get<UISprite> ("map1").enabled);
		Assert.False (Obj ("LoadingBG").activeSelf);
		Assert.True (Mine<KeyInputControllerPhoton> ().enabled);
		Assert.Contains ("RPC SetName sent to AllBuffered", Log);

		Play ("join Bob", "join Cid", "join Dan", "join Eve");
		Assert.False (PhotonNetwork.room.open);
		Assert.Equal (4, PhotonNetwork.room.playerCount);
		Assert.Contains ("Eve can't join, the room is closed", Log);
		Assert.Equal (new [] { "Ann", "Bob", "Cid", "Dan" }, Enumerable.Range (1, 4).Select (i => Text ("lblName" + i)));
		Assert.All (Enumerable.Range (1, 4), i => Assert.True (Get<UISprite> ("map" + i).enabled));
	}

	[Fact]
	public void OneWhoLeaves_HisRPCsRemoved_HisCarTakenOverByAI () {
		Race ("Bob");
		Assert.Equal ("Bob", Text ("lblName2"));
		Play ("leave Bob", "wait 0.1");
		Assert.Contains ("buffered RPCs of Bob removed: 1", Log);
		var bob = Obj ("Bob");
		Assert.True (bob.GetComponent<BotControl> ());
		Assert.True (bob.GetComponent<RCC_CarControllerV3> ().AIController);
		Assert.False (bob.GetComponent<MultiStartControl> ().enabled);
		Assert.True (Me.enabled);
	}

	[Fact]
	public void Countdown_HeldAtSpawnLastFiveSeconds_ThenControlsOpen () {
		Race ("Bob", "Cid", "Dan");
		Play ("wait 5");
		Assert.Equal ("game is starting in 10", Text ("lblWaiting"));
		Car.transform.position = new Vector3 (50, 0, 0);
		Play ("wait 6");
		Assert.False (Mine<RCC_CarControllerV3> ().canControl);
		Assert.True (Mine<Rigidbody> ().isKinematic);
		Assert.Equal (Obj ("spawn1").transform.position, Car.transform.position);
		Assert.True (Obj ("WALL").activeSelf);

		Play ("wait 4.5");
		Assert.True (Mine<RCC_CarControllerV3> ().canControl);
		Assert.False (Mine<Rigidbody> ().isKinematic);
		Assert.False (Obj ("WaitinMenu").activeSelf || Obj ("WALL").activeSelf);
		Assert.True (Obj ("Panel").activeSelf);
		Assert.True (Alpha ("UserControl") > 0.5f);
	}

	[Fact]
	public void Buttons_ReachTheCar_ReversedWhileReverseControlIsOn () {
		Race ("Bob");
		var car = Mine<RCC_CarControllerV3> ();
		Play ("press btnThrottle", "press btnLeft");
		Assert.Equal ((1f, 0f, -1f), (car.gasInput, car.brakeInput, car.steerInput));
		Play ("rpc Bob ReverseControl", "wait 0.1");
		Assert.Equal (1f, car.steerInput);
		Play ("wait 3");
		Assert.Equal (-1f, car.steerInput);
		Play ("release btnThrottle", "press btnBrake", "press btnHandBrake");
		Assert.Equal ((0f, 1f, 1f), (car.gasInput, car.brakeInput, car.handbrakeInput));

		Play ("send Ann ChangeCamera");
		Assert.Equal (1, Get<RCC_Camera> ("RCC_Car Camera").cameraMode);
		Assert.Equal (Car.transform, Get<RCC_Camera> ("RCC_Car Camera").playerCar);
	}

	[Fact]
	public void TiltAndKeys_ReachTheCar_TiltReversedWhileReverseControlIsOn () {
		PlayerPrefs.SetInt ("useAccelerometer", 1);
		Race ("Bob");
		Assert.False (Obj ("btnLeft").activeSelf);
		Play ("tilt 0.2");
		Assert.Equal (0.5f, Mine<RCC_CarControllerV3> ().steerInput, 3);
		Play ("rpc Bob ReverseControl", "wait 0.1");
		Assert.Equal (-0.5f, Mine<RCC_CarControllerV3> ().steerInput, 3);
		Play ("send Ann ChangeController 1");
		Assert.Equal (-1f, Mine<RCC_CarControllerV3> ().steerInput, 3);
		Play ("wait 3");
		Assert.Equal (1f, Mine<RCC_CarControllerV3> ().steerInput, 3);

		Program.mobile = false;
		RCC_Settings.Instance.useAccelerometerForSteering = false;
		Restart ();
		Race ();
		Play ("axis Vertical 1", "axis Horizontal 1");
		Assert.Equal ((1f, 1f), (Mine<RCC_CarControllerV3> ().gasInput, Mine<RCC_CarControllerV3> ().steerInput));
		Input.axes.Clear ();
	}

	[Fact]
	public void BonusPickup_OneOfSevenWithItsIcon_TurretForShootfire () {
		var icons = new System.Collections.Generic.Dictionary<string, string> {
			{ "blind", "Blind Ico" }, { "engineFail", "Magnet Ico" }, { "speed", "Speed Ico" }, { "icemine", "Mine Ico" },
			{ "shootfire", "Shoot Ico" }, { "reversecontrol", "Reverse Ico" }, { "sidewinder", "Rocket Ico" } };
		Race ();
		var seen = new System.Collections.Generic.HashSet<string> ();
		for (int i = 0; i < 100 && seen.Count < 7; i++) {
			Play ("enter Bonus");
			seen.Add (Me.bonus);
			Assert.Equal (icons [Me.bonus], Get<UISprite> ("bonusIcon").spriteName);
			Assert.True (Get<UISprite> ("bonusIcon").enabled);
			Assert.Equal (Me.bonus == "shootfire", Me.turret.activeSelf);
		}
		Assert.Equal (7, seen.Count);
		Assert.True (Obj ("Bonus").activeSelf);
	}

	[Fact]
	public void BonusUse_SentToTheOthers_ShownInTheFeed () {
		Race ();
		var uses = new [] {
			("blind", "SkillBlind sent to Others", "Use Blind Ico"), ("engineFail", "SkillEngineFail sent to Others", "Use Magnet Ico"),
			("speed", "SpeedUp sent to All", "Use Speed Ico"), ("icemine", "SkillIce sent to All", "Use Mine Ico"),
			("reversecontrol", "ReverseControl sent to Others", "Use Reverse Ico"), ("sidewinder", "SideWinder sent to All", "Use Rocket Ico") };
		foreach (var (bonus, rpc, icon) in uses) {
			Me.bonus = bonus;
			Play (bonus == "sidewinder" ? "click btnBonus" : "key e");
			Assert.Contains ("RPC " + rpc, Log);
			Assert.Equal (("", icon, "Ann"), (Me.bonus, Get<UISprite> ("powerupIcon1").spriteName, Text ("lblUsedName1")));
			Assert.False (Get<UISprite> ("bonusIcon").enabled);
		}
		Assert.False (Get<ButtonPress> ("btnBonus").didPress);
		Assert.True (Engine.objects.Exists (g => g.name == "Sidewinder(Clone)"));
		Assert.Contains (Mine<Rigidbody> ().forces, f => f.z > 0);

		Me.bonus = "shootfire";
		Play ("key e", "key e", "key e");
		Assert.Equal (3, Log.Split ("RPC SkillShootFire sent to All").Length - 1);
		Assert.Equal (3, Engine.objects.Count (g => g.name == "Bullet(Clone)"));
	}

	[Fact]
	public void SpeedBlur_EndsAfterItsTime () {
		Race ();
		Me.bonus = "speed";
		Play ("key e");
		Assert.True (Get<MotionBlur> ("Main Camera").enabled);
		Play ("wait 2.6");
		Assert.False (Get<MotionBlur> ("Main Camera").enabled);
	}

	[Fact]
	public void BeingHit_TheOthersSkillsArrive_HitsPushTheCar () {
		Race ("Bob");
		var forces = Mine<Rigidbody> ().forces;
		Play ("rpc Bob SkillBlind");
		Assert.Equal (("Bob", "Use Blind Ico"), (Text ("lblUsedName2"), Get<UISprite> ("powerupIcon2").spriteName));
		Assert.True (Alpha ("SkillBlind") > 0.9f);

		Play ("rpc Bob SkillEngineFail", "wait 0.2");
		Assert.Contains (new Vector3 (0, 0, -700000), forces);

		Play ("rpc Bob ReverseControl");
		Assert.True (Mine<KeyInputControllerPhoton> ().reverseNow);

		Play ("rpc Bob SkillIce");
		Assert.Equal (Obj ("Bob").transform.position + new Vector3 (0, 5, 0), Obj ("FireBall(Clone)").transform.position);

		int before = forces.Count;
		Play ("rpc Bob SkillShootFire", "enter Bullet(Clone)");
		Assert.Equal (before + 1, forces.Count);
		Assert.DoesNotContain (Engine.objects, g => g.name == "Bullet(Clone)");

		Play ("rpc Bob SideWinder", "enter Sidewinder(Clone)");
		Assert.Equal (before + 2, forces.Count);
		Assert.True (Engine.objects.Exists (g => g.name == "BigExplosion(Clone)"));
	}

	[Fact]
	public void Finish_Winner_PaidAndLevelsUp () {
		PlayerPrefs.SetInt ("playerLevel", 2);
		Race ("Bob", "Cid", "Dan");
		Play ("wait 16", "enter FiNISHTRIGGER");
		Assert.Equal (("Ann", "1 position"), (Text ("lblPlace1"), Text ("PositionText")));
		Assert.InRange (Pref ("totalCoin"), 7000, 9998);
		Assert.Equal (Pref ("totalCoin").ToString (), Text ("lblEarnedCoin1"));
		Assert.Equal (3, Pref ("playerLevel"));
		Assert.True (Obj ("EndMenuButtons").activeSelf && Get<UISprite> ("EndGameBG").enabled);
		Assert.False (Obj ("UserControl").activeSelf || Obj ("Panel").activeSelf || Obj ("lblEarnedCoin2").activeSelf);
	}

	[Fact]
	public void Finish_PlacesInOrder_SecondPaidLess () {
		PlayerPrefs.SetInt ("playerLevel", 2);
		Race ("Bob", "Cid", "Dan");
		Play ("wait 16", "rpc Cid Finished", "enter FiNISHTRIGGER");
		Assert.Equal (("Cid", "Ann", "2 position"), (Text ("lblPlace1"), Text ("lblPlace2"), Text ("PositionText")));
		Assert.InRange (Pref ("totalCoin"), 3500, 5999);
		Assert.Equal (2, Pref ("playerLevel"));
	}

	[Fact]
	public void GameOver_BackToTheMainMenuAfterTwoSeconds () {
		Race ();
		Play ("enter GAMEOVERTRIGGER");
		Assert.True (Get<UISprite> ("GameOver").enabled && Get<UISprite> ("GameOverIcon").enabled);
		Play ("wait 1.5");
		Assert.Equal ("MultiMap1", SceneManager.GetActiveScene ().name);
		Play ("wait 0.6");
		Assert.Equal ("MainMenu", SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void LeavingAWrongWayCheckMakesItSolid () {
		Race ();
		Play ("exit WrongCheck", "exit STARTTRIGGER");
		Assert.False (Get<BoxCollider> ("WrongCheck").isTrigger);
		Assert.True (Get<BoxCollider> ("STARTTRIGGER").isTrigger);
	}

	[Fact]
	public void QuittingCosts2500Coins_Once () {
		Race ("Bob", "Cid", "Dan");
		PlayerPrefs.SetInt ("totalCoin", 6000);
		Play ("quit");
		Assert.Equal (3500, Pref ("totalCoin"));
		PlayerPrefs.SetInt ("totalCoin", 1000);
		Play ("quit");
		Assert.Equal (0, Pref ("totalCoin"));
	}

	[Fact]
	public void MapPiecesAppearInStages () {
		Race ();
		var meshes = UnityEngine.Object.FindObjectOfType<MeshOptimizeControl> ();
		var groups = new [] { meshes.meshGroud1, meshes.meshGroud2, meshes.meshGroud3, meshes.meshGroud4, meshes.meshGroud5 };
		Assert.False (groups [0].activeSelf);
		Play ("wait 2.3");
		for (int i = 0; i < 5; i++) {
			Assert.Equal (Enumerable.Range (0, 5).Select (n => n <= i), groups.Select (g => g.activeSelf));
			Play ("wait 5");
		}
	}
}
