/*
 * Keeps one object across scene loads: a later copy destroys itself in Awake, while the first
 * fills an empty assetString with English, disables its AudioSource when sound is 1 and notes an
 * iPad. Setting showAdmobAd or watchRewarded shows that ad on the next Update.
 */
using UnityEngine;

public class SingletonControl : MonoBehaviour {
	public static SingletonControl instance;
	public static bool showAdmobAd = false;
	public static bool watchRewarded = false;
	public static int rewardedAmount = 0;
	public static bool isIpad = false;

	void Awake () {
		if (instance) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);

		if (PlayerPrefs.GetString ("assetString") == "") {
			PlayerPrefs.SetString ("assetString", "English");
		}

		if (PlayerPrefs.GetInt ("sound") == 1) {
			GetComponent<AudioSource> ().enabled = false;
		}

		isIpad = SystemInfo.deviceModel.Contains ("iPad");
	}

	void Update () {
		if (showAdmobAd) {
			Ads.ShowInterstitial ();
			showAdmobAd = false;
		}

		if (watchRewarded) {
			Ads.ShowRewardedVideo (Rewarded);
			watchRewarded = false;
		}
	}

	void Rewarded () {
		int coin = PlayerPrefs.GetInt ("totalCoin");
		PlayerPrefs.SetInt ("totalCoin", coin + rewardedAmount);
	}
}
