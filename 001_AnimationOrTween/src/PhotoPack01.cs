/*
 * Shows one of eight frame objects at a time: each method turns its own frame on and the other
 * seven off. Frames 01 to 04 switch at once. Frames 05 to 08 switch only when
 * InAppPurchasingManager reports product 2 as purchased; otherwise the method starts that purchase
 * and records a prompt event through SWavesUnity, leaving the current frame shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhotoPack01 : MonoBehaviour {
	
	/// <summary>
	/// Every frame field must be assigned, since each method touches all eight with no null check.
	/// </summary>
	public GameObject photoPack01Frame01Target;
	public GameObject photoPack01Frame02Target;
	public GameObject photoPack01Frame03Target;
	public GameObject photoPack01Frame04Target;
	public GameObject photoPack01Frame05Target;
	public GameObject photoPack01Frame06Target;
	public GameObject photoPack01Frame07Target;
	public GameObject photoPack01Frame08Target;

	/// <summary>
	/// One dictionary is reused for every prompt event and cleared first, so each event carries
	/// only the timed entry.
	/// </summary>
	private Dictionary<string, string> m_EventDict = new Dictionary<string, string>();

	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Free frame: the chosen frame goes on first and the others off, so one frame stays active.
	/// </summary>
	void photoPack01Frame01() {
		
		photoPack01Frame01Target.SetActiveRecursively(true);
		photoPack01Frame02Target.SetActiveRecursively(false);
		photoPack01Frame03Target.SetActiveRecursively(false);
		photoPack01Frame04Target.SetActiveRecursively(false);
		photoPack01Frame05Target.SetActiveRecursively(false);
		photoPack01Frame06Target.SetActiveRecursively(false);
		photoPack01Frame07Target.SetActiveRecursively(false);
		photoPack01Frame08Target.SetActiveRecursively(false);
		
	}
	
	void photoPack01Frame02() {
		
		photoPack01Frame02Target.SetActiveRecursively(true);
		photoPack01Frame01Target.SetActiveRecursively(false);
		photoPack01Frame03Target.SetActiveRecursively(false);
		photoPack01Frame04Target.SetActiveRecursively(false);
		photoPack01Frame05Target.SetActiveRecursively(false);
		photoPack01Frame06Target.SetActiveRecursively(false);
		photoPack01Frame07Target.SetActiveRecursively(false);
		photoPack01Frame08Target.SetActiveRecursively(false);
		
	}
	
	void photoPack01Frame03() {
		
		photoPack01Frame03Target.SetActiveRecursively(true);
		photoPack01Frame01Target.SetActiveRecursively(false);
		photoPack01Frame02Target.SetActiveRecursively(false);
		photoPack01Frame04Target.SetActiveRecursively(false);
		photoPack01Frame05Target.SetActiveRecursively(false);
		photoPack01Frame06Target.SetActiveRecursively(false);
		photoPack01Frame07Target.SetActiveRecursively(false);
		photoPack01Frame08Target.SetActiveRecursively(false);
		
	}
	
	void photoPack01Frame04() {
		
		photoPack01Frame04Target.SetActiveRecursively(true);
		photoPack01Frame01Target.SetActiveRecursively(false);
		photoPack01Frame02Target.SetActiveRecursively(false);
		photoPack01Frame03Target.SetActiveRecursively(false);
		photoPack01Frame05Target.SetActiveRecursively(false);
		photoPack01Frame06Target.SetActiveRecursively(false);
		photoPack01Frame07Target.SetActiveRecursively(false);
		photoPack01Frame08Target.SetActiveRecursively(false);
		
	}
	
	void photoPack01Frame05() {
		
		// One product, 2, unlocks frames 05 to 08 together; when it is owned, the switch works as
		// it does for the free frames.
		if(InAppPurchasingManager.Instance.ProductPurchased(2))
		{
			photoPack01Frame05Target.SetActiveRecursively(true);
			photoPack01Frame01Target.SetActiveRecursively(false);
			photoPack01Frame02Target.SetActiveRecursively(false);
			photoPack01Frame03Target.SetActiveRecursively(false);
			photoPack01Frame04Target.SetActiveRecursively(false);
			photoPack01Frame06Target.SetActiveRecursively(false);
			photoPack01Frame07Target.SetActiveRecursively(false);
			photoPack01Frame08Target.SetActiveRecursively(false);
		} else {
            
			// Not owned: the purchase request is made first and the prompt is logged after it,
			// under an event name ending in the frame number, so prompts from each locked frame
			// are counted apart.
			InAppPurchasingManager.Instance.PurchaseIfNecessary(2);
            m_EventDict.Clear();
            m_EventDict["timed"] = "YES";
            SWavesUnity.Instance.RecordEventWithProperties("photoPack01ModePurchasePromptFrame05", m_EventDict );
        }
	}
	
	void photoPack01Frame06() {
		
		if(InAppPurchasingManager.Instance.ProductPurchased(2))
		{
			photoPack01Frame06Target.SetActiveRecursively(true);
			photoPack01Frame01Target.SetActiveRecursively(false);
			photoPack01Frame02Target.SetActiveRecursively(false);
			photoPack01Frame03Target.SetActiveRecursively(false);
			photoPack01Frame04Target.SetActiveRecursively(false);
			photoPack01Frame05Target.SetActiveRecursively(false);
			photoPack01Frame07Target.SetActiveRecursively(false);
			photoPack01Frame08Target.SetActiveRecursively(false);
		} else {

            // Same steps as frame 05 in the reverse order: the event is recorded before the
            // purchase call. Frame 08 follows this order, and frame 07 follows frame 05's.
            m_EventDict.Clear();
            m_EventDict["timed"] = "YES";
            SWavesUnity.Instance.RecordEventWithProperties("photoPack01ModePurchasePromptFrame06", m_EventDict );

			InAppPurchasingManager.Instance.PurchaseIfNecessary(2);
		}
	}
	
	void photoPack01Frame07() {
		
		if(InAppPurchasingManager.Instance.ProductPurchased(2))
		{
			photoPack01Frame07Target.SetActiveRecursively(true);
			photoPack01Frame01Target.SetActiveRecursively(false);
			photoPack01Frame02Target.SetActiveRecursively(false);
			photoPack01Frame03Target.SetActiveRecursively(false);
			photoPack01Frame04Target.SetActiveRecursively(false);
			photoPack01Frame05Target.SetActiveRecursively(false);
			photoPack01Frame06Target.SetActiveRecursively(false);
			photoPack01Frame08Target.SetActiveRecursively(false);
		} else {
            
			// Purchase first, then the event, as for frame 05.
			InAppPurchasingManager.Instance.PurchaseIfNecessary(2);
            m_EventDict.Clear();
            m_EventDict["timed"] = "YES";
            SWavesUnity.Instance.RecordEventWithProperties("photoPack01ModePurchasePromptFrame07", m_EventDict );
        }
	}
	
	void photoPack01Frame08() {
		
		if(InAppPurchasingManager.Instance.ProductPurchased(2))
		{
			photoPack01Frame08Target.SetActiveRecursively(true);
			photoPack01Frame01Target.SetActiveRecursively(false);
			photoPack01Frame02Target.SetActiveRecursively(false);
			photoPack01Frame03Target.SetActiveRecursively(false);
			photoPack01Frame04Target.SetActiveRecursively(false);
			photoPack01Frame05Target.SetActiveRecursively(false);
			photoPack01Frame06Target.SetActiveRecursively(false);
			photoPack01Frame07Target.SetActiveRecursively(false);
		} else {
            // Event first, then the purchase, as for frame 06.
            m_EventDict.Clear();
            m_EventDict["timed"] = "YES";
            SWavesUnity.Instance.RecordEventWithProperties("photoPack01ModePurchasePromptFrame08", m_EventDict );

			InAppPurchasingManager.Instance.PurchaseIfNecessary(2);
		}
	}
}
