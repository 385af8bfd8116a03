// Stand-in for the Prime31 In-App Billing plug-in for Android (the calls): nothing is ever paid
// for here. Each request is logged and answered on the next frame through IABAndroidManager's
// events: init reports billing as supported, a purchase ends in purchaseFailedEvent, and a
// restore completes having restored nothing.
using UnityEngine;

public class IABAndroid
{
	public static void init(string publicKey)
	{
		Debug.Log("[IABAndroid] init (public key of " + (publicKey == null ? 0 : publicKey.Length) + " characters)");
		Engine.OnNextFrame(delegate { IABAndroidManager.AnswerBillingSupported(true); });
	}

	public static void purchaseProduct(string productId)
	{
		Debug.Log("[IABAndroid] purchase of \"" + productId + "\" requested");
		Engine.OnNextFrame(delegate
		{
			Debug.Log("[IABAndroid] no payment was made for \"" + productId + "\": the purchase failed");
			IABAndroidManager.AnswerPurchaseFailed(productId, "");
		});
	}

	public static void restoreTransactions()
	{
		Debug.Log("[IABAndroid] restoring transactions");
		Engine.OnNextFrame(delegate
		{
			Debug.Log("[IABAndroid] nothing was ever bought, so nothing was restored");
			IABAndroidManager.AnswerTransactionsRestored();
		});
	}
}
