/*
 * Setting purchaseNow or restoreNow makes the next Update buy purchaseId or check for removeads,
 * grant what succeeded and clear the flag either way; Grant sets noAds for removeads and adds 25
 * to totalGem for "25gem".
 */
using UnityEngine;

public class StoreControl : MonoBehaviour {
	public static bool purchaseNow = false;
	public static string purchaseId = "";
	public static bool restoreNow = false;

	void Update () {
		if (purchaseNow) {
			if (Billing.Purchase (purchaseId)) {
				Grant (purchaseId);
			}
			purchaseNow = false;
		}

		if (restoreNow) {
			if (Billing.Owns ("removeads")) {
				Grant ("removeads");
			}
			restoreNow = false;
		}
	}

	// "removeads" or "<N>gem"
	void Grant (string id) {
		if (id == "removeads") {
			PlayerPrefs.SetInt ("noAds", 1);
		} else if (id.EndsWith ("gem")) {
			int gem = PlayerPrefs.GetInt ("totalGem");
			PlayerPrefs.SetInt ("totalGem", gem + int.Parse (id.Replace ("gem", "")));
		}
	}
}
