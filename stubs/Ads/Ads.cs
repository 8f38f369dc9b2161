// Stand-in for the ads SDK (AdMob): no ad network here; it logs the ad shown, and a rewarded video is always watched to the end.
public static class Ads {
	public static void ShowInterstitial () { UnityEngine.Debug.Log ("ad: interstitial shown"); }

	public static void ShowRewardedVideo (System.Action onWatched) {
		UnityEngine.Debug.Log ("ad: rewarded video shown, watched to the end");
		onWatched ();
	}
}
