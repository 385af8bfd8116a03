/*
 * Starts purchases of products 0, 1 and 2, each only if it is not already bought, and records a
 * SWavesUnity event with a timed property for each prompt; restorePurchases asks IABAndroid to
 * restore earlier transactions.
 */
using UnityEngine;
using System.Collections.Generic;

public class StorePurchase : MonoBehaviour {
	
	/// <summary>
	/// One dictionary serves every event and is cleared before each fill, so it holds only the
	/// latest event's properties.
	/// </summary>
	Dictionary<string, string> m_EventDict = new Dictionary<string, string>();
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void buyActionPack01() {
		if(!InAppPurchasingManager.Instance.ProductPurchased(0)) {
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			InAppPurchasingManager.Instance.PurchaseIfNecessary(0);
			SWavesUnity.Instance.RecordEventWithProperties("actionPack01StorePurchasePrompt", m_EventDict);
		}
	}
	void buyKeyboardPack01() {
		if(!InAppPurchasingManager.Instance.ProductPurchased(1)) {
			InAppPurchasingManager.Instance.PurchaseIfNecessary(1);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("keyboardPack01StorePurchasePrompt", m_EventDict);
		}
	}
	void buyPhotoPack01() {
		if(!InAppPurchasingManager.Instance.ProductPurchased(2)) {
			InAppPurchasingManager.Instance.PurchaseIfNecessary(2);
			m_EventDict.Clear();
			m_EventDict["timed"] = "YES";
			SWavesUnity.Instance.RecordEventWithProperties("photoPack01StorePurchasePrompt", m_EventDict);
		}
	}
	
	void restorePurchases() {
		IABAndroid.restoreTransactions();
	}
}
