// Stand-in for the Prime31 In-App Billing plug-in for Android (the events): the events the game
// listens to. The stand-in only ever raises the unpaid answers (billing supported, purchase
// failed, transactions restored with nothing in them); the others, success among them, have
// the plain public event surface and nothing here raises them.
using System;
using System.Collections;
using UnityEngine;

public class IABAndroidManager : MonoBehaviour
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string, string> purchaseFailedEvent;
	public static event Action transactionsRestoredEvent;

	// Never raised by the stand-in: nothing here is paid for, refunded, or fails to restore.
#pragma warning disable 0067
	public static event Action<Hashtable> purchaseSignatureVerifiedEvent;
	public static event Action<string, string> purchaseSucceededEvent;
	public static event Action<string, string> purchaseCancelledEvent;
	public static event Action<string, string> confirmationFailedEvent;
	public static event Action<string, string> purchaseRefundedEvent;
	public static event Action<string> transactionRestoreFailedEvent;
#pragma warning restore 0067

	internal static void AnswerBillingSupported(bool supported)
	{
		Action<bool> handlers = billingSupportedEvent;
		if (handlers != null) Guard(delegate { handlers(supported); });
	}

	internal static void AnswerPurchaseFailed(string productId, string developerPayload)
	{
		Action<string, string> handlers = purchaseFailedEvent;
		if (handlers != null) Guard(delegate { handlers(productId, developerPayload); });
	}

	internal static void AnswerTransactionsRestored()
	{
		Action handlers = transactionsRestoredEvent;
		if (handlers != null) Guard(handlers);
	}

	// A handler's exception is the game's, logged as the engine logs it.
	private static void Guard(Action call)
	{
		try
		{
			call();
		}
		catch (Exception e)
		{
			Debug.LogScriptException(e);
		}
	}
}
