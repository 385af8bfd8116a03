/*
 * Bridges Android billing callbacks into the app. Handlers attach to IABAndroidManager's static
 * events in OnEnable and detach in OnDisable, so only an enabled instance receives them. A
 * successful purchase hides the progress message and passes the product and token to
 * InAppPurchasingManager.VerifyPurchase. Cancelled, failed, refunded or unconfirmed purchases only
 * log and hide that message, and the billing-support and restore callbacks only log.
 */
using UnityEngine;
using System.Collections;

public class IABTordarelAndroidEventListener : MonoBehaviour
{
	void OnEnable()
	{
		IABAndroidManager.billingSupportedEvent += billingSupportedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent += purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSucceededEvent += purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent += purchaseCancelledEvent;
		IABAndroidManager.confirmationFailedEvent += confirmationFailedEvent;
		IABAndroidManager.purchaseRefundedEvent += purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent += purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent += transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent += transactionRestoreFailedEvent;
	}


	/// <summary>
	/// Every subscription made in OnEnable is removed here; otherwise the static events would keep
	/// referencing this component after it is disabled or destroyed.
	/// </summary>
	void OnDisable()
	{
		IABAndroidManager.billingSupportedEvent -= billingSupportedEvent;
		IABAndroidManager.purchaseSignatureVerifiedEvent -= purchaseSignatureVerifiedEvent;
		IABAndroidManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		IABAndroidManager.purchaseCancelledEvent -= purchaseCancelledEvent;
		IABAndroidManager.confirmationFailedEvent -= confirmationFailedEvent;
		IABAndroidManager.purchaseRefundedEvent -= purchaseRefundedEvent;
		IABAndroidManager.purchaseFailedEvent -= purchaseFailedEvent;
		IABAndroidManager.transactionsRestoredEvent -= transactionsRestoredEvent;
		IABAndroidManager.transactionRestoreFailedEvent -= transactionRestoreFailedEvent;
	}
		
	void billingSupportedEvent( bool isSupported )
	{
		Debug.Log("billingSupportedEvent: " + isSupported);
	}
		
		
	void purchaseSignatureVerifiedEvent( Hashtable payload )
	{
		// helpful if the purchase + signature has to be verified offline
		string signedData = payload["signedData"].ToString();
		// Only the lengths are logged and nothing is stored; a payload missing either key makes
		// ToString throw.
		string signature = payload["signature"].ToString();
		
		Debug.Log("purchaseSignatureVerifiedEvent. signedData length: " + signedData.Length + ", signature length: " + signature.Length);
	}
		
		
	void purchaseSucceededEvent( string productId, string strSessionToken )
	{
		Debug.Log("purchaseSucceededEvent: " + productId);
		MessageManager.Instance.HideMessage();
		
		// VerifyPurchase marks a product bought only if productId is one of the configured Android
		// IDs.
		InAppPurchasingManager.Instance.VerifyPurchase(productId, strSessionToken);
	}
		
		
	void purchaseCancelledEvent( string productId, string developerPayload )
	{
		Debug.Log("purchaseCancelledEvent: " + productId + ", payload: " + developerPayload );
		
		MessageManager.Instance.HideMessage();
	}
		
	
	void confirmationFailedEvent( string productId, string developerPayload )
	{
		Debug.Log("confirmationFailedEvent: " + productId + ", payload: " + developerPayload );

		MessageManager.Instance.HideMessage();
	}
		
	
	void purchaseRefundedEvent( string productId, string developerPayload )
	{
		// A refund only closes the message; the stored purchase flag is not cleared.
		Debug.Log("purchaseRefundedEvent: " + productId + ", payload: " + developerPayload );

		MessageManager.Instance.HideMessage();
	}
		
		
	void purchaseFailedEvent( string productId, string developerPayload )
	{
		Debug.Log("purchaseFailedEvent: " + productId + ", payload: " + developerPayload );
		
		MessageManager.Instance.HideMessage();
	}
		
		
	void transactionsRestoredEvent()
	{
		// Restore results are only logged; nothing is marked as purchased from them.
		Debug.Log("transactionsRestoredEvent");
	}
		
		
	void transactionRestoreFailedEvent( string error )
	{
		Debug.Log("transactionRestoreFailedEvent: " + error );
	}
}
