// Stand-in for the app store's billing (in-app purchases): no store here, so every purchase answers unpaid and nothing is owned; only a test's own call to SetPaid makes a product paid.
using System.Collections.Generic;

public static class Billing {
	static readonly HashSet<string> paid = new HashSet<string> ();

	public static void SetPaid (string productId, bool isPaid) {
		if (isPaid) paid.Add (productId); else paid.Remove (productId);
	}

	public static bool Purchase (string productId) {
		UnityEngine.Debug.Log ("billing: " + productId + (paid.Contains (productId) ? " paid" : " refused, unpaid"));
		return paid.Contains (productId);
	}

	public static bool Owns (string productId) { return paid.Contains (productId); }
}
