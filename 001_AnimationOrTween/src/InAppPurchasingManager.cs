/*
 * Tracks which configured Android products are owned and starts purchases through IABAndroid.
 * Awake fills m_dictPurchases from PlayerPrefs, one entry per ID in m_AndroidProductIDs, and turns
 * ads off if any is owned. Purchase shows a message and asks the store. The billing listener then
 * calls VerifyPurchase, which sets the flag and saves it. When m_PurchaseRequired is false, every
 * ownership query answers true.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class InAppPurchasingManager : MonoBehaviour {
	
	// Product indexes into m_ProductIDs and m_AndroidProductIDs.
	public static class ProductType
	{
		public const int pack_01 = 1;	// the keyboard pack
	}
	
	public string[] m_ProductIDs;
	public string[] m_AndroidProductIDs;
	
	public bool m_UseAmazonInAppPurchasing;
	public bool m_TestAndroidPurchasing;
	
	/// <summary>
	/// Index from the last Purchase call, read by TestPurchaseWait.
	/// </summary>
	private int m_iProductIndex = 0;
	
	private static InAppPurchasingManager _instance;
	private Dictionary<string, bool> m_dictPurchases = new Dictionary<string, bool>();
	public bool m_PurchaseRequired = true;
	private string m_strUserID = String.Empty;
	
	public static InAppPurchasingManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (InAppPurchasingManager)FindObjectOfType(typeof(InAppPurchasingManager));
            }
 
            return _instance;
        }
    }
	
	public void PurchaseIfNecessary (int productIndex){
		// Relies on ProductPurchased, so with m_PurchaseRequired off no purchase is started.
		if (!ProductPurchased(productIndex))
			Purchase(productIndex);
		else Debug.Log("Already purchased");
	}
		
	public void Purchase (int productIndex)
	{
		m_iProductIndex = productIndex;
		MessageManager.Instance.ShowMessage(MessageManager.Instance.PURCHASINGMESSAGE);
		
		string strPurchaseID = String.Empty;
		// In test mode this fixed ID is sent instead of the configured product ID; productIndex is
		// still recorded.
		if (m_TestAndroidPurchasing)
		{
			strPurchaseID = "android.test.purchased";
		} else
		{
			strPurchaseID = m_AndroidProductIDs[productIndex];
		}
		
		Debug.Log ("About to purchase " + strPurchaseID);
		IABAndroid.purchaseProduct(strPurchaseID);
	}
	
	public string UserID
	{
		get {return m_strUserID;}
		set {m_strUserID = value;}
	}
	
	/// <summary>
	/// Simulates a completed purchase after iSeconds, verifying the product from the last Purchase
	/// call and closing the message.
	/// </summary>
	public IEnumerator TestPurchaseWait(int iSeconds)
	{
		yield return new WaitForSeconds(iSeconds);	
		string strPurchaseID = m_AndroidProductIDs[m_iProductIndex];
		VerifyPurchase(strPurchaseID, "123456789");
		
		MessageManager.Instance.HideMessage();
	}
	
	public bool AnyProductPurchased ()
	{
		if (!m_PurchaseRequired)
		return true;
		
		foreach (KeyValuePair<String, bool> kvp in m_dictPurchases)
		{
			if (kvp.Value)
			{
				return true;
			}
		}
		
		return false;

	}
	
	public bool ProductPurchased (int productIndex)
	{
		if (!m_PurchaseRequired)
		return true;
		
		// An index outside m_AndroidProductIDs throws; an ID missing from the dictionary counts as
		// not bought.
		string productID = m_AndroidProductIDs[productIndex];
		if (m_dictPurchases.ContainsKey(productID))
		return m_dictPurchases[productID];
				
		return false;
	}
	
	public void VerifyPurchase(string strProductID, string strReceipt = "")
	{
		// Unknown IDs are ignored, so only products loaded in Awake can become owned, and the
		// receipt is not used. The saved value 1 is what Awake reads back as owned.
		if (m_dictPurchases.ContainsKey(strProductID))
		{
			m_dictPurchases[strProductID] = true;
			PlayerPrefs.SetInt(strProductID, 1);
		}
	}
	
	void Awake(){
		bool adsOff = false;
		// Missing PlayerPrefs keys read as 0, so a first run starts with nothing owned. A
		// duplicate ID in the array makes Add throw.
		for (int i = 0; i < m_AndroidProductIDs.GetLength(0); i++)
		{
			int iValue = PlayerPrefs.GetInt(m_AndroidProductIDs[i]);
			bool bValue = (iValue == 1);
			m_dictPurchases.Add(m_AndroidProductIDs[i], bValue);
			if (bValue)
			{
				adsOff = true;
			}
		}
		
		if (adsOff) AdManager.Instance.TurnOffAds();
		else AdManager.Instance.TurnOnAds();
	}
	
	public void ReceiptValidationSucceeded(string strProductID)
	{
		// Unlike VerifyPurchase, these write through the indexer, so an unknown ID is added, and
		// nothing is saved to PlayerPrefs.
		m_dictPurchases[strProductID] = true;
	}
	public void ReceiptValidationFailed(string strProductID)
	{
		m_dictPurchases[strProductID] = false;
	}
	
	
	void Start()
	{
		string base64EncodedPublicKey = "YOUR_BASE64_ENCODED_PUBLIC_KEY";
		IABAndroid.init(base64EncodedPublicKey);
    }
}
