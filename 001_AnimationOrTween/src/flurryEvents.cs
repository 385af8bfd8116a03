/*
 * Records touch events for buttons and logos through
 * SWavesUnity.Instance.RecordEventWithProperties. Every method reuses the one dictionary field: it
 * clears it, sets the single property "timed" to "YES", and sends it along with that method's own
 * event name. So the events differ only by name and all carry the same property. Start and Update
 * are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class flurryEvents : MonoBehaviour {
	
	
	
	//****FLURRY EVENTS****
	Dictionary<string,string> m_EventDict = new Dictionary<string,string>();
			
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	/// <summary>
	/// Clear runs first so that only the "timed" key is present when the dictionary is passed on.
	/// The same instance is handed over on every call.
	/// </summary>
	void RecordEventInfoButton() {
		
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		// The event name string is the only thing that tells this event apart from the others.
		SWavesUnity.Instance.RecordEventWithProperties("infoButtonTouched", m_EventDict);
	}
	
	void RecordEventFacebookButton() {
		
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("facebookButtonTouched", m_EventDict);
	}
	
	void RecordEventBabieseverywhereLogo() {
		
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("BabieseverywhereLogoTouched", m_EventDict);
	}

	/// <summary>
	/// The xsell methods repeat the same pattern. Each names its event "xsell", then the linked
	/// app, then "Touched".
	/// </summary>
	void xsellFranco() {

		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("xsellFrancoTouched", m_EventDict);
	}
	
	void xsellPeepo() {
		
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("xsellPeepoTouched", m_EventDict);
	}
	
	void xsellGrumpy() {
		
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("xsellGrumpyTouched", m_EventDict);
	}
	
	void xsellTerrance() {
		
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("xsellTerranceTouched", m_EventDict);
	}
	
	void xsellStan() {
		
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("xsellStanTouched", m_EventDict);
	}
	
	void xsellMaxwell() {
			
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("xsellMaxwellTouched", m_EventDict);
	}
	
	void xsellMaxine() {
		
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("xsellMaxineTouched", m_EventDict);
	}
	
	void xsellFloyd() {
		
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("xsellFloydTouched", m_EventDict);
	}
	
	/// <summary>
	/// Sends the same single property as every other event in this class.
	/// </summary>
	void xsellTBEfull() {
		
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
		SWavesUnity.Instance.RecordEventWithProperties("xsellTBEfullTouched", m_EventDict);
	}

}
