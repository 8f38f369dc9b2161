using System.Linq;
using com.niobiumstudios.dailyrewards;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MainMenuTests : Game {
	[Fact]
	public void FirstStartIsEnglish_LaterStartsShowWhatWasSaved () {
		Assert.Equal ("English", PlayerPrefs.GetString ("assetString"));
		Assert.Equal ("Enter your name", Text ("lblEnterName"));
		Assert.Equal ("ultra", Menu.lblGraphic.text);
		Assert.Equal (1f, Alpha ("nameSection"));

		PlayerPrefs.SetString ("assetString", "German");
		PlayerPrefs.SetString ("playerName", "Ann");
		PlayerPrefs.SetInt ("graphic", 1);
		PlayerPrefs.SetInt ("sound", 1);
		PlayerPrefs.SetInt ("useAccelerometer", 1);
		PlayerPrefs.SetInt ("playerLevel", 7);
		Restart ();
		Assert.Equal ("Spielen", Text ("lblPlay"));
		Assert.Equal ("Ann", Menu.inputName.value);
		Assert.Equal (("mid", "Off", "Accelerometer", "7"), (Menu.lblGraphic.text, Menu.lblSound.text, Menu.lblControl.text, Menu.lblLevel.text));
		Assert.False (Get<AudioSource> ("SingletonObject").enabled);
	}

	[Fact]
	public void EnterName_SavedAndShown_EmptyBecomesNoName () {
		Play ("type inputName Ann", "click btnEnterName", "wait 1");
		Assert.Equal ("Ann", PlayerPrefs.GetString ("playerName"));
		Assert.Equal ("Ann", Menu.lblBarName.text);
		Assert.Equal ("Ann", Menu.inputNameSettings.value);
		Assert.Equal ((0f, 1f), (Alpha ("nameSection"), Alpha ("mainMenuSection")));

		Play ("type inputName", "click btnEnterName");
		Assert.Matches ("^NoName[0-9]+$", PlayerPrefs.GetString ("playerName"));
		Assert.Equal (PlayerPrefs.GetString ("playerName"), Menu.lblBarName.text);
	}

	[Fact]
	public void Sections_CameraMoves_MusicQuieterInGarage_SettingsSaveName () {
		Play ("click btnEnterName", "wait 1", "click btnGarage", "wait 2");
		Assert.Equal ((1f, 0f), (Alpha ("garageSection"), Alpha ("mainMenuSection")));
		Assert.True ((Menu.cam.transform.position - Menu.camPos2.transform.position).magnitude < 1f);
		Assert.True (Get<AudioSource> ("SingletonObject").volume < 0.35f);

		Play ("click btnStoreFromGarage", "wait 1");
		Assert.Equal ((1f, 0f), (Alpha ("storeSection"), Alpha ("garageSection")));
		Play ("click btnBackFromStore", "click btnSettings", "wait 1", "type inputNameSettings Zed", "click btnBackFromSettings", "wait 1");
		Assert.Equal ("Zed", PlayerPrefs.GetString ("playerName"));
		Assert.Equal ("Zed", Menu.lblBarName.text);
		Assert.Equal ((0f, 1f), (Alpha ("settingsSection"), Alpha ("mainMenuSection")));

		Play ("click btnGarage", "click btnStart", "wait 1");
		Assert.Equal ((1f, 0f), (Alpha ("startSection"), Alpha ("garageSection")));
		Assert.Equal (3, MenuControl.menuMode);
	}

	[Fact]
	public void Settings_GraphicCycles_SoundAndControlToggle () {
		var seen = Enumerable.Range (0, 4).Select (i => { Play ("click btnGraphic"); return Menu.lblGraphic.text + Pref ("graphic") + QualitySettings.GetQualityLevel (); });
		Assert.Equal (new [] { "low00", "mid11", "high22", "ultra33" }, seen);

		Play ("click btnSound");
		Assert.Equal (("Off", 1, false), (Menu.lblSound.text, Pref ("sound"), Get<AudioSource> ("SingletonObject").enabled));
		Play ("click btnSound");
		Assert.Equal (("On", 0, true), (Menu.lblSound.text, Pref ("sound"), Get<AudioSource> ("SingletonObject").enabled));

		Play ("click btnControl");
		Assert.Equal (("Accelerometer", 1), (Menu.lblControl.text, Pref ("useAccelerometer")));
		Play ("click btnControl");
		Assert.Equal (("Buttons", 0), (Menu.lblControl.text, Pref ("useAccelerometer")));
	}

	[Fact]
	public void Language_SavedAndEveryLabelWrittenAgain () {
		Play ("choose languageList TURKCE");
		Assert.Equal ("Turkish", PlayerPrefs.GetString ("assetString"));
		Assert.Equal (("Garaj", "TURKCE"), (Text ("lblGarage"), Menu.lblLanguageSelected.text));
		Assert.True (Obj ("trFlag").activeSelf);

		// every language of the popup has a file with every key that the labels read
		var texts = UnityEngine.Object.FindObjectOfType<MainMenuLanguageControl> ();
		var labels = typeof (MainMenuLanguageControl).GetFields ().Where (f => f.FieldType == typeof (UILabel) && f.Name != "lblEnterName" && f.Name != "lblHill" && f.Name != "lblCity" && f.Name != "lblControlButton");
		foreach (var language in Menu.languageList.items) {
			foreach (var f in labels) ((UILabel)f.GetValue (texts)).text = "";
			Play ("choose languageList " + language.TrimEnd ('\u0003'));
			Assert.DoesNotContain (labels, f => ((UILabel)f.GetValue (texts)).text == "");
		}
		Assert.Equal ("Japanese", PlayerPrefs.GetString ("assetString"));
		Assert.Equal ("ガレージ", Text ("lblGarage"));
	}

	[Fact]
	public void Social_PaysOnce_LabelsTurn () {
		Play ("click btnFacebook", "click btnFacebook", "click btnTwitter", "click btnTwitter");
		Assert.Equal (8500, Pref ("totalCoin"));
		Assert.Equal (("Like", "Share"), (Menu.lblFace.text, Menu.lblTwit.text));
		Assert.Contains ("open URL: https://www.facebook.com/sampledevpage/", Log);
		Assert.Contains ("open URL: twitter://user?user_id=1000000001", Log);
	}

	[Fact]
	public void DailyReward () {
		Play ("click btnDaily");
		Assert.Equal (3250, Pref ("totalCoin"));
		Assert.Contains ("sound: moneySound", Log);
		Assert.Contains ("analytics: MainMenu_DailyRewardPressed", Log);
		Assert.True ((System.DateTime.Now - TimedRewards.instance.timerStart).TotalMinutes < 1);
	}

	[Fact]
	public void RewardedAdPays1500 () {
		Play ("click btnWatchAd");
		Assert.Contains ("ad: rewarded video shown", Log);
		Assert.Equal (1500, Pref ("totalCoin"));
	}

	[Fact]
	public void Store_UnpaidGrantsNothing_PaidGrants_RestoreGivesRemoveAdsBack () {
		Play ("click btnStore25", "click btnStoreAd", "click btnRestore");
		Assert.Contains ("billing: 25gem refused, unpaid", Log);
		Assert.Equal ((0, 0), (Pref ("totalGem"), Pref ("noAds")));
		try {
			Billing.SetPaid ("750gem", true);
			Billing.SetPaid ("removeads", true);
			Play ("click btnStore750", "click btnStoreAd");
			Assert.Equal ((750, 1), (Pref ("totalGem"), Pref ("noAds")));
			PlayerPrefs.SetInt ("noAds", 0);
			Play ("click btnRestore");
			Assert.Equal (1, Pref ("noAds"));
		} finally {
			Billing.SetPaid ("750gem", false);
			Billing.SetPaid ("removeads", false);
		}
	}

	[Fact]
	public void Garage_BuysTheCarOnShowOnce_WhenAffordable () {
		PlayerPrefs.SetInt ("totalCoin", 30000);
		PlayerPrefs.SetInt ("totalGem", 39);
		Play ("click btnBuyGem");
		Assert.Equal ((39, 0), (Pref ("totalGem"), Pref ("car1")));
		Play ("click btnBuyCoin");
		Assert.Equal ((5000, 1), (Pref ("totalCoin"), Pref ("car1")));
		PlayerPrefs.SetInt ("totalGem", 100);
		Play ("click btnBuyGem", "click btnBuyCoin");
		Assert.Equal ((5000, 100), (Pref ("totalCoin"), Pref ("totalGem")));
	}

	[Fact]
	public void Play_LoadingScreen_AdEveryOtherLoad_ThenTheLevel () {
		Play ("click btnQuickPlayy");
		Assert.True (Menu.loadingBG.activeSelf);
		Play ("wait 4.1");
		Assert.Equal ("DayTime", SceneManager.GetActiveScene ().name);
		Assert.Equal (1, Log.Split ("ad: interstitial").Length - 1);

		Restart ();
		Play ("click btnHill", "wait 4.1");
		Assert.Equal ("HillClimb", SceneManager.GetActiveScene ().name);
		Assert.Equal (1, Log.Split ("ad: interstitial").Length - 1);

		PlayerPrefs.SetInt ("noAds", 1);
		Restart ();
		Play ("click btnStartGame", "wait 0.1");
		Assert.Equal ("MultiMap1", SceneManager.GetActiveScene ().name);
		Assert.Contains ("analytics: MainMenu_StartPressed", Log);
		Restart ();
		Play ("click btnCity", "wait 4.1");
		Assert.Equal (1, Log.Split ("ad: interstitial").Length - 1);
	}

	[Fact]
	public void BackFromRace_PenaltyAdGarage_ReconnectReloads () {
		Race ();
		PlayerPrefs.SetInt ("totalCoin", 3000);
		Play ("click btnReconnect", "wait 0.1");
		Assert.Equal (2, Log.Split ("scene loaded: MultiMap1").Length - 1);
		Assert.Equal (new Vector3 (0, 0, 0), Car.transform.position);

		Play ("click btnMainMenuInGame", "wait 1.1");
		Assert.Equal ("MainMenu", SceneManager.GetActiveScene ().name);
		Assert.Equal (500, Pref ("totalCoin"));
		Assert.Equal (2, Log.Split ("ad: interstitial").Length - 1);
		Assert.Equal ((1f, 0f), (Alpha ("garageSection"), Alpha ("nameSection")));
	}
}
