/*
 * Handles a click on one of many menu and store buttons, picking the action by the name of the
 * GameObject that carries the script. Most buttons only raise a static flag or set a purchase id
 * on MenuControl, GarageControl, StoreControl or SingletonControl. A few buttons change the saved
 * coin total in PlayerPrefs, open a link or load a scene directly. The name checks are independent
 * ifs, so one click runs every block whose name matches.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;

public class MainMenuButtonControl : MonoBehaviour {
	public UIInput inputName;
	public GameObject mainMenu;
	/// <summary>
	/// Labels whose text changes once the Facebook or Twitter bonus has been granted.
	/// </summary>
	public UILabel lblFB;
	public UILabel lblTWT;
	/// <summary>
	/// Played through the AudioSource on the main camera when the daily reward is taken.
	/// </summary>
	public AudioClip moneySound;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		// Names are compared exactly, case included, so a button with any other name does nothing.
		if (gameObject.name == "btnEnterName") {
			MenuControl.nameGoPressed = true;
		}

		if (gameObject.name == "btnGarage") {
			MenuControl.garagePressed = true;
		}

		if (gameObject.name == "btnQuickPlayy") {
			MenuControl.quickPlayPressed = true;
		}

		if (gameObject.name == "btnStartGame") {
			Analytics.CustomEvent ("MainMenu_StartPressed");
			// Loads the scene at build index 1 directly instead of raising a flag.
			SceneManager.LoadScene (1);
		}

		if (gameObject.name == "btnMenuFromGarage") {
			MenuControl.menuFromGaragePressed = true;
		}

		if (gameObject.name == "btnStoreFromGarage") {
			MenuControl.storeFromGarage = true;
		}

		if (gameObject.name == "btnBackFromStore") {
			MenuControl.backFromStorePressed = true;
		}

		if (gameObject.name == "btnStore") {
			MenuControl.storePressed = true;
		}

		if (gameObject.name == "btnBackFromSettings") {
			MenuControl.backFromSettingsPressed = true;
		}

		if (gameObject.name == "btnSettings") {
			MenuControl.settingsPressed = true;
		}

		if (gameObject.name == "btnStart") {
			MenuControl.startPressed = true;
		}

		if (gameObject.name == "btnBackFromStart") {
			MenuControl.backFromStart = true;
		}

		if (gameObject.name == "btnMultiplayer") {
			MenuControl.multiplayerPressed = true;
		}

		if (gameObject.name == "btnReconnect") {
			PhotonNetwork.Disconnect ();
			SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);
		}

		if (gameObject.name == "btnMainMenuInGame") {
			// GetInt returns 0 for a missing key, so the ad flag is also raised when noAds was
			// never saved.
			if (PlayerPrefs.GetInt ("noAds") == 0) {
				SingletonControl.showAdmobAd = true;
			}

			int coin = PlayerPrefs.GetInt ("totalCoin");
			// The coin total drops by 2500 but not below zero: 3000 becomes 500, and 1000 becomes
			// 0.
			int penaltyCoin = 2500;
			if (coin >= penaltyCoin) {
				PlayerPrefs.SetInt ("totalCoin", coin - penaltyCoin);
			} else {
				PlayerPrefs.SetInt ("totalCoin", 0);
			}

			PlayerPrefs.SetInt ("SkipToGarage",1);
			PhotonNetwork.Disconnect ();
			SceneManager.LoadScene ("MainMenu");
		}

		if (gameObject.name == "btnBuyCoin") {
			GarageControl.buyCoin = true;
		}

		if (gameObject.name == "btnBuyGem") {
			GarageControl.buyGem = true;
		}

		if (gameObject.name == "btnGraphic") {
			MenuControl.graphicPressed = true;
		}

		if (gameObject.name == "btnSound") {
			MenuControl.soundPressed = true;
		}

		if (gameObject.name == "btnControl") {
			MenuControl.controlPressed = true;
		}

		if (gameObject.name == "btnFacebook") {
			Application.OpenURL("https://www.facebook.com/sampledevpage/");
			// The link opens on every click, but the 5000 coins are added only while fb is still
			// 0, and setting it to 1 makes the bonus one-time.
			if (PlayerPrefs.GetInt ("fb") == 0) {
				int coin = PlayerPrefs.GetInt ("totalCoin");
				PlayerPrefs.SetInt ("totalCoin", coin + 5000);
				PlayerPrefs.SetInt ("fb", 1);
				lblFB.text = "Like";
			}
		}

		if (gameObject.name == "btnTwitter") {
			Application.OpenURL("twitter://user?user_id=1000000001");
			// Same one-time pattern as Facebook, with 3500 coins and the twit key.
			if (PlayerPrefs.GetInt ("twit") == 0) {
				int coin = PlayerPrefs.GetInt ("totalCoin");
				PlayerPrefs.SetInt ("totalCoin", coin + 3500);
				PlayerPrefs.SetInt ("twit", 1);
				lblTWT.text = "Share";
			}
		}

		if (gameObject.name == "btnCity") {
			MenuControl.freeRidePressed = true;
		}

		if (gameObject.name == "btnHill") {
			MenuControl.hillClimbPressed = true;
		}

		if (gameObject.name == "btnDaily") {
			Analytics.CustomEvent ("MainMenu_DailyRewardPressed");
			Camera.main.GetComponent<AudioSource>().PlayOneShot(moneySound);
			// Adds 3250 coins on every click with no check in this method, then calls Reset on the
			// timed reward instance.
			int coin = PlayerPrefs.GetInt ("totalCoin");
			PlayerPrefs.SetInt ("totalCoin", coin + 3250);
			com.niobiumstudios.dailyrewards.TimedRewards.instance.Reset ();
		}

		if (gameObject.name == "btnWatchAd") {
			Analytics.CustomEvent ("MainMenu_RewardButtonPressed");
			// Only records the amount and raises the flag; no coins change here.
			SingletonControl.rewardedAmount = 1500;
			SingletonControl.watchRewarded = true;
		}

		if (gameObject.name == "btnRestore") {
			StoreControl.restoreNow = true;
		}

		if (gameObject.name == "btnStoreAd") {
			// The id is assigned before purchaseNow is raised, so the two agree whenever the flag
			// is seen.
			StoreControl.purchaseId = "removeads";
			StoreControl.purchaseNow = true;
		}

		if (gameObject.name == "btnStore25") {
			StoreControl.purchaseId = "25gem";
			StoreControl.purchaseNow = true;
		}

		if (gameObject.name == "btnStore55") {
			StoreControl.purchaseId = "55gem";
			StoreControl.purchaseNow = true;
		}

		if (gameObject.name == "btnStore90") {
			StoreControl.purchaseId = "90gem";
			StoreControl.purchaseNow = true;
		}

		if (gameObject.name == "btnStore200") {
			StoreControl.purchaseId = "200gem";
			StoreControl.purchaseNow = true;
		}

		if (gameObject.name == "btnStore750") {
			StoreControl.purchaseId = "750gem";
			StoreControl.purchaseNow = true;
		}
	}
}
