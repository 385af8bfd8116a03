/*
 * Shows one status message at a time on a shared panel, in one of three ways: until HideMessage is
 * called, for a set number of frames, or with a button that runs a caller's handler.
 * m_bShowingMessage records whether the panel is up, which lets a timed message wait until the
 * current one is hidden. A timed message's coroutine hides the panel only if the label still shows
 * that message's text, so a newer message stays in place. Start hides the panel, so it begins
 * closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MessageManager : MonoBehaviour {

	#region SINGLETON PATTERN
	/// <summary>
	/// Filled by a scene search on first access; if no MessageManager exists it stays null and the
	/// search repeats on the next access.
	/// </summary>
	private static MessageManager m_instance;
	public static MessageManager Instance {
		get {
			if (m_instance == null) {
				m_instance = FindObjectOfType(typeof(MessageManager)) as MessageManager;
			}
			return m_instance;
		}
	}
	#endregion
	#region Editor Properties
	public GameObject messageObject;
	public GameObject buttonObject;
	
	public UILabel messageLabel;
	public UILabel buttonLabel;
	
	public string TAKE_PHOTO_MESSAGE = "Taking Picture...";
	public string SAVING_PHOTO_MESSAGE = "Saving Picture...";
	public string EMPTY_INVENTORY_MESSAGE = "It's time to gear up!";
	public string EMPTY_INVENTORY_BUTTON = "OK";
	public string PURCHASINGMESSAGE = "Purchasing..";
	public string FACEBOOKPOSTMESSAGE = "Posting Image..";
	public string CAMERAINITIALIZINGMESSAGE = "Camera Initializing..";
	#endregion
	
	private int m_frameCount;
	private bool m_bShowingMessage = false;

	#region PUBLIC MANAGER INTERFACE
	public void ShowMessage(string strMessage) {
		NGUITools.SetActive(messageObject, true);
	
		// A plain message turns off clicks on the button by disabling its collider; the button
		// object itself is left as it is.
		buttonObject.collider.enabled = false;
		
		if(messageLabel != null) {
			messageLabel.text = strMessage;
		}
		m_bShowingMessage = true;
	}
	
	public void HideMessage() {
		NGUITools.SetActive(messageObject, false);
		m_bShowingMessage = false;
	}
	
	public void ShowMessage(string strMessage, int iFrameDuration, bool waitForCurrent = false) {
		StartCoroutine(ShowForNFrames(strMessage, iFrameDuration, waitForCurrent));
	}
	
	public void ShowMessageWithButton(string strMessage, string strButton, UIEventListener.VoidDelegate callback) {
		NGUITools.SetActive(messageObject, true);
		
		buttonObject.collider.enabled = true;
		
		messageLabel.text = strMessage;
		if(buttonLabel != null) {
			buttonLabel.text = strButton;
		}
		// The button calls back only the latest caller; an earlier message's handler is replaced.
		UIEventListener.Get(buttonObject).onClick = callback;
		m_bShowingMessage = true;
	}
	#endregion
	
	
	#region INTERNAL IMPLEMENTATION
	IEnumerator ShowForNFrames(string strMessage, int n, bool waitForCurrent) {
		// Polls once per frame, so if nothing ever hides the current message this coroutine never
		// shows its own.
		if (waitForCurrent) {
			while (m_bShowingMessage) {
				yield return null;
			}
		}
		
		ShowMessage(strMessage);
		// Each coroutine counts its own frames, and hides only its own message, not a later one.
		for (int iFrame = 0; iFrame < n; iFrame++) {
			yield return null;
		}
		// With no label there is no text to compare, so the panel is hidden without the check.
		if (messageLabel == null || messageLabel.text == strMessage)
			HideMessage();
	}
	#endregion
	
    #region Unity callbacks
    void Start() {   
        HideMessage();
    }
    #endregion
}
