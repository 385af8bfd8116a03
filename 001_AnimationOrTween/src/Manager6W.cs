/*
 * On Start, initializes SWavesUnity with AppKey and Secret and registers ModeManager's admobAdsOff
 * and admobAdsOn as its XSell view presented and dismissed callbacks.
 */
using UnityEngine;

public class Manager6W : MonoBehaviour {
	
	public string AppKey = string.Empty;
	public string Secret = string.Empty;
		
	// Use this for initialization
	void Start () {
		SWavesUnity.Instance.Initialize(AppKey, Secret);
		SWavesUnity.Instance.SetXSellViewPresentedCallback(ModeManager.Instance.admobAdsOff);
		SWavesUnity.Instance.SetXSellViewDismissedCallback(ModeManager.Instance.admobAdsOn);
	}
}
