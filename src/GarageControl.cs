/*
 * Sells the car at selectedCar: setting buyCoin or buyGem makes the next Update take its price
 * from totalCoin or totalGem and mark it owned, only when it is unowned and affordable; the flag
 * clears either way.
 */
using UnityEngine;

public class GarageControl : MonoBehaviour {
	public static bool buyCoin = false;
	public static bool buyGem = false;

	public int[] coinPrices;
	public int[] gemPrices;
	public int selectedCar;

	void Update () {
		if (buyCoin) {
			Buy ("totalCoin", coinPrices [selectedCar]);
			buyCoin = false;
		}

		if (buyGem) {
			Buy ("totalGem", gemPrices [selectedCar]);
			buyGem = false;
		}
	}

	// the car on show, once, when the price can be paid
	void Buy (string currency, int price) {
		int total = PlayerPrefs.GetInt (currency);
		if (PlayerPrefs.GetInt ("car" + selectedCar) == 0 && total >= price) {
			PlayerPrefs.SetInt (currency, total - price);
			PlayerPrefs.SetInt ("car" + selectedCar, 1);
		}
	}
}
