/*
 * Controls the share panel and related UI. Each reference used by the show and hide methods is
 * null-checked, so those may be left unassigned. Opening the image share panel shows the Twitter
 * button, hides the YouTube button and hides PhotoUI's captions; closing it through the exit
 * button wired in Start shows the captions again. HideAll turns off the texture, share, comment
 * and link UIs along with the captions.
 */
using UnityEngine;

public class SharingUI : MonoBehaviour {
	
	private static SharingUI m_instance;
	public static SharingUI Instance {
		get {
			if (m_instance == null)
				m_instance = (SharingUI)FindObjectOfType(typeof(SharingUI));
			return m_instance;
		}
	}
	
	public GameObject ShareMediaUI;
	public GameObject ShareMediaExitButton;
	
	public GameObject FacebookCommentUI;
	public GameObject YouTubeCommentUI;
	
	public UploadProgressBar progressBar;
	
	public GameObject ShareLinkUI;
	
	public UITexture m_UITex;
	public UITexture MessageTex;
	
	 /*YOUTUBE CODE*/
    public GameObject YoutubeButton;
    public GameObject TwitterButton;
    /*YOUTUBE CODE*/
	
    private UIPinchScale m_floatingMessageScaler;
	private UIFingerDrag m_fingerDrag;
	
	
	public void HideAll() {
		if(m_UITex != null) {
			m_UITex.enabled = false;
		}
		if(ShareMediaUI != null) {
			NGUITools.SetActive(ShareMediaUI, false);
		}
		if(FacebookCommentUI != null) {
			NGUITools.SetActive(FacebookCommentUI, false);
		}
		if(YouTubeCommentUI != null) {
			NGUITools.SetActive(YouTubeCommentUI, false);
		}
		if(ShareLinkUI != null) {
			NGUITools.SetActive(ShareLinkUI, false);
		}
		
		if(PhotoUI.Instance != null) {
			PhotoUI.Instance.HideFloatingMessage();
		}
	}
	
	public void ShowShareImageUI() {
		if(ShareMediaUI != null) {
			NGUITools.SetActive(ShareMediaUI, true);
		}
		
        if (YoutubeButton != null)
        {
            NGUITools.SetActive(YoutubeButton, false);
        }    
         if (TwitterButton != null)
        {
            NGUITools.SetActive(TwitterButton, true);
        }    
		
		if(PhotoUI.Instance != null) {
			PhotoUI.Instance.HideFloatingMessage();
		}
	}
	
	public void HideShareImageUI(GameObject go) {
		if(ShareMediaUI != null) {
			NGUITools.SetActive(ShareMediaUI, false);
		}
		if(PhotoUI.Instance != null) {
			PhotoUI.Instance.ShowFloatingMessage();
		}
	}
	
	#region NGUI Callbacks
	
	void Start() {
		// Uses += so other click handlers on the exit button are kept; HideShareImageUI receives
		// the clicked object but does not use it.
		UIEventListener.Get(ShareMediaExitButton).onClick += HideShareImageUI;
	}
	#endregion
}
