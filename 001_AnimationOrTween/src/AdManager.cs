/*
 * Tracks whether an ad banner is showing and turns it on and off through the AdMobAndroid plugin.
 * TurnOnAds activates AdObject, creates a smart banner at the top centre and sets the flag.
 * TurnOffAds destroys the banner, deactivates AdObject and clears the flag. AdShifter polls
 * ShowingAds each frame to move its object.
 */
using UnityEngine;

public class AdManager : MonoBehaviour {
    //==========================================================================
    // MEMBER VARIABLES
    //==========================================================================

    private static AdManager m_instance = null;

    public GameObject AdObject;

    private bool m_showingAds = false;

    //==========================================================================
    // PROPERTIES
    //==========================================================================

    public static AdManager Instance {
        get {
            // The scene is searched on first access and the result is cached; if no AdManager
            // exists, this stays null and every access searches again.
            if (m_instance == null)
                m_instance = (AdManager)FindObjectOfType(typeof(AdManager));

            return m_instance;
        }
    }

    public bool ShowingAds {
        get { return m_showingAds; }
    }

    //==========================================================================
    // MEMBER METHODS
    //==========================================================================

    public void HideAds (bool bHide) {
        // While the flag is false, nothing reaches the plugin, so calls before TurnOnAds or after
        // TurnOffAds have no effect.
        if(ShowingAds)
            AdMobAndroid.hideBanner(bHide);
    }

    //--------------------------------------------------------------------------
    // TurnOffAds
    //--------------------------------------------------------------------------
    public void TurnOffAds () {
        AdMobAndroid.destroyBanner();   
        AdObject.SetActive(false);

        m_showingAds = false;
    }

    //--------------------------------------------------------------------------
    // TurnOnAds
    //--------------------------------------------------------------------------
    public void TurnOnAds () {
        AdObject.SetActive(true);
        AdMobAndroid.createBanner(AdMobAndroidAd.SmartBanner, AdMobAdPlacement.TopCenter);

        m_showingAds = true;
    }

    //--------------------------------------------------------------------------
    // DidReceiveAdEvent
    //--------------------------------------------------------------------------
    void DidReceiveAdEvent () {
        // This sets the flag only; it neither creates a banner nor activates AdObject.
        m_showingAds = true;
    }
}
