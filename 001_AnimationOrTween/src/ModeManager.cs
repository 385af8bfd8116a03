/*
 * Switches one character scene between display modes (store, info, custom, keyboard, action,
 * dance, playback, toss, photo) by activating and deactivating GameObject groups set in the
 * Inspector, and tracks which mode is on in private bool flags. Most On methods hide the default
 * interactive layer through interactionOff, and most Off methods restore it through interactionOn,
 * which also brings back the ad banner and starts a random idle clip. Toss and photo modes clear
 * followCamBool, and later mode switches check that flag and call resetTossMode to re-enable
 * SmoothFollow and move the character back to the origin. Banner ads depend on in-app purchases,
 * and a static Instance found on first use lets other scripts reach this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;  // for Dictionaries and Lists
using System;
public class ModeManager : MonoBehaviour {
	
    private const string MIC_TAG = null;
    // Character targets
	public GameObject characterTarget;
    public GameObject characterPropTarget;
    public GameObject characterTossPropTarget;
    /// <summary>
    /// Idle clips for the normal interactive state. playNewRandomIdleNow picks one at random, so
    /// the array must hold at least one clip.
    /// </summary>
    public AnimationClip[] m_animClipIdle;
    /// <summary>
    /// Idle clips used while toss mode is on, picked the same way by playNewRandomTossIdleNow. This
    /// array also needs at least one entry.
    /// </summary>
    public AnimationClip[] m_animTossClipIdle;
    /// <summary>
    /// Scale that resetTossMode writes back to the character and its prop. It defaults to unit
    /// scale.
    /// </summary>
    public Vector3 resetScale = Vector3.one;

    // Enviroment Targets
    public GameObject infoModeTarget;
    public GameObject infoModeTargetUI;
    public GameObject xsellModeTargetUI;
    public GameObject storeModeTargetUI;
    public GameObject storeProductA_UI;
    public GameObject storeProductB_UI;
    public GameObject storeProductC_UI;
    public GameObject keyboardModeTarget;
    public GameObject keyboardModeActivePack01Target;
    public GameObject keyboardModeTargetUI;
    public GameObject actionModeTarget;
    public GameObject actionModeTargetUI;
    public GameObject customModeTarget;
    public GameObject customModeTargetUI;
    public GameObject tossModeTarget;
    public GameObject tossModeCharacterPropTarget;
    public GameObject tossModeTargetUI;
    public GameObject tossGameModeTargetUI;
	public GameObject playbackModeTarget;
    public GameObject playbackModeTargetUI;
    public GameObject playbackActiveModeTargetUI;
    public GameObject photoModeTarget;
    public GameObject photoModeTargetUI;
    public GameObject photoModeARTarget;
    public GameObject photoModePhotoTarget;
    public GameObject interactiveModeTarget;
    public GameObject interactiveModeLightsTarget;
    public GameObject interactiveModeTargetUI;
    public GameObject interactiveModeEnvTarget;

    /// <summary>
    /// True while SmoothFollow is expected to drive the camera. tossModeOn and the photo loader
    /// clear it, and resetTossMode sets it back. Most On methods test it first so the character is
    /// restored before the switch.
    /// </summary>
    bool followCamBool = true;
    int index;

    /// <summary>
    /// Per-mode on flags. The keyboard, action, dance, playback and toss On methods clear each
    /// other's flags, while store, info and custom only guard their own flag.
    /// </summary>
    bool customModeOnBool = false;
    bool keyboardModeOnBool = false;
    bool actionModeOnBool = false;
    bool danceModeOnBool = false;
    bool tossModeOnBool = false;
    bool photoModeOnBool = false;
    bool storeModeOnBool = false;
    bool infoModeOnBool = false;
    bool xsellModeOnBool = false;
	bool playbackModeOnBool = false;
    public GameObject interactiveBodyModeTarget;
    public GameObject interactiveHeadModeTarget;
    /// <summary>
    /// Activated by the store, info, keyboard, action, dance and playback On methods. No method in
    /// this class deactivates it.
    /// </summary>
    public GameObject sidePanelBlockerTarget;
	
    /// <summary>
    /// Opens the store overlay. If the camera was detached, resetTossMode runs first while
    /// tossModeOnBool may still be true, so the toss game UI is turned off. The second call, made
    /// after the flag is cleared, only restores the camera and transforms. Repeat calls while the
    /// store is open do nothing.
    /// </summary>
    void storeModeOn()
    {
        if (!followCamBool)
        {
            resetTossMode();
        }
        if (!storeModeOnBool)
        {
            tossModeOnBool = false;
            tossModeTarget.SetActiveRecursively(false);
            tossModeTargetUI.SetActiveRecursively(false);
            resetTossMode();
            sidePanelBlockerTarget.SetActiveRecursively(true);
            interactionOff();
            storeModeOnBool = true;
            storeModeTargetUI.SetActiveRecursively(true);
            // Product indices 0, 1 and 2 map to the A, B and C entries. A product that is already
            // bought has its UI destroyed, so later visits no longer show it.
            if (InAppPurchasingManager.Instance.ProductPurchased(0)) { Destroy(storeProductA_UI); }
            if (InAppPurchasingManager.Instance.ProductPurchased(1)) { Destroy(storeProductB_UI); }
            if (InAppPurchasingManager.Instance.ProductPurchased(2)) { Destroy(storeProductC_UI); }
        }
    }

    /// <summary>
    /// Closing the store hands back to interactionOn, which also brings back the ad banner unless a
    /// purchase has been made.
    /// </summary>
    void storeModeOff()
    {
        if (storeModeOnBool)
        {
            storeModeTargetUI.SetActiveRecursively(false);
            interactionOn();
            storeModeOnBool = false;
        }
    }

	/// <summary>
	/// Custom mode does not touch toss state or the camera. It only swaps the interactive layer for
	/// the custom objects, and a second call while it is on is ignored.
	/// </summary>
	void customModeOn ()
	{
		if (customModeOnBool == false) {

			interactionOff ();
			customModeOnBool = true;
			customModeTarget.SetActiveRecursively(true);
            customModeTargetUI.SetActiveRecursively(true);
		}
	}
	
	void customModeOff ()
	{
		if (customModeOnBool == true) {
			interactionOn ();
			customModeOnBool = false;
            customModeTarget.SetActiveRecursively(false);
            customModeTargetUI.SetActiveRecursively(false);
		}
	}



    /// <summary>
    /// Unlike the other On methods, this one destroys the banner before the flag check, so the
    /// banner is removed even when info mode is already open.
    /// </summary>
    void infoModeOn()
    {
        if (!followCamBool)
        {
            resetTossMode();
        }
        AdMobBinding.destroyBanner();
        if (!infoModeOnBool)
        {
            tossModeOnBool = false;
            tossModeTarget.SetActiveRecursively(false);
            tossModeTargetUI.SetActiveRecursively(false);
            resetTossMode();
            sidePanelBlockerTarget.SetActiveRecursively(true);
            interactionOff();
            infoModeOnBool = true;
            infoModeTarget.SetActiveRecursively(true);
            infoModeTargetUI.SetActiveRecursively(true);
        }
    }

    /// <summary>
    /// admobAdsOn runs even when info mode was not on, so calling this always re-evaluates the
    /// banner. When info mode was on, interactionOn has already done that once.
    /// </summary>
    void infoModeOff()
    {
        if (infoModeOnBool)
        {
            interactionOn();
            infoModeOnBool = false;
            infoModeTarget.SetActiveRecursively(false);
            infoModeTargetUI.SetActiveRecursively(false);
        }
        admobAdsOn();
    }

    /// <summary>
    /// The cross-sell UI is toggled without any flag or interaction change, so it can overlay
    /// whatever mode is current.
    /// </summary>
    void xsellModeOn()
    {
        xsellModeTargetUI.SetActiveRecursively(true);
    }
    void xsellModeOff()
    {
        xsellModeTargetUI.SetActiveRecursively(false);
    }





    /// <summary>
    /// Calling this while keyboard mode is on turns it off instead, so one button can toggle it.
    /// Turning it on hides the action, toss, playback and photo objects and clears their flags, but
    /// leaves store, info and custom state as they are.
    /// </summary>
    void keyboardModeOn ()
	{
        if (!followCamBool)
        {
            resetTossMode();
        }
        if (keyboardModeOnBool == false) {
            
            tossModeOnBool = false;
            tossModeTarget.SetActiveRecursively(false);
            tossModeTargetUI.SetActiveRecursively(false);
            resetTossMode();
            sidePanelBlockerTarget.SetActiveRecursively(true);

            keyboardModeTarget.SetActiveRecursively(true);
            keyboardModeTargetUI.SetActiveRecursively(true);
            actionModeTarget.SetActiveRecursively(false);
            actionModeTargetUI.SetActiveRecursively(false);
            tossModeTarget.SetActiveRecursively(false);
            // The toss prop is optional in the Inspector, so every use of it is null-checked.
            if (tossModeCharacterPropTarget != null)
            {
                tossModeCharacterPropTarget.SetActiveRecursively(false);
            }
            tossModeTargetUI.SetActiveRecursively(false);
			playbackModeTarget.SetActiveRecursively(false);
            playbackModeTargetUI.SetActiveRecursively(false);
            playbackActiveModeTargetUI.SetActiveRecursively(false);	
            photoModeTarget.SetActiveRecursively(false);
            photoModeTargetUI.SetActiveRecursively(false);

            interactiveModeEnvTarget.SetActiveRecursively(true);
            // Fog is turned back on here because photo mode turns it off.
            RenderSettings.fog = true;
            interactionOff();
			

            keyboardModeOnBool = true;
            actionModeOnBool = false;
            danceModeOnBool = false;
			tossModeOnBool = false;
			playbackModeOnBool = false;
            photoModeOnBool = false;
        }
        else
        {
            keyboardModeOff();
        }
    }
	
	/// <summary>
	/// Also hides the active pack object, which keyboardModeOn never shows itself, so whatever
	/// enabled it is reset on exit.
	/// </summary>
	void keyboardModeOff ()
	{
		if (keyboardModeOnBool == true) {

			keyboardModeOnBool = false;
			keyboardModeTarget.SetActiveRecursively(false);
            keyboardModeActivePack01Target.SetActiveRecursively(false);
            keyboardModeTargetUI.SetActiveRecursively(false);
			interactionOn();
		}
	}

/// <summary>
/// Same toggle pattern as keyboardModeOn: a second call turns action mode off. The action objects
/// are shown only after all the other mode objects are hidden.
/// </summary>
void actionModeOn ()
	{
        if (!followCamBool)
        {
            resetTossMode();
        }
        if (actionModeOnBool == false) {
            
            tossModeOnBool = false;
            tossModeTarget.SetActiveRecursively(false);
            tossModeTargetUI.SetActiveRecursively(false);
            resetTossMode();
            sidePanelBlockerTarget.SetActiveRecursively(true);


            keyboardModeTarget.SetActiveRecursively(false);
            keyboardModeActivePack01Target.SetActiveRecursively(false);
            keyboardModeTargetUI.SetActiveRecursively(false);
            tossModeTarget.SetActiveRecursively(false);
            if (tossModeCharacterPropTarget != null)
            {
                tossModeCharacterPropTarget.SetActiveRecursively(false);
            }
            tossModeTargetUI.SetActiveRecursively(false);
			playbackModeTarget.SetActiveRecursively(false);
            playbackModeTargetUI.SetActiveRecursively(false);
            playbackActiveModeTargetUI.SetActiveRecursively(false);	






            photoModeTarget.SetActiveRecursively(false);
            photoModeTargetUI.SetActiveRecursively(false);
            RenderSettings.fog = true;
            keyboardModeOnBool = false;
            actionModeOnBool = true;
            danceModeOnBool = false;
			tossModeOnBool = false;
			playbackModeOnBool = false;
            photoModeOnBool = false;
            actionModeTarget.SetActiveRecursively(true);
            actionModeTargetUI.SetActiveRecursively(true);
            interactiveModeEnvTarget.SetActiveRecursively(true);

            interactionOff();
        }
        else
        {
            actionModeOff();
        }
    }
	
	void actionModeOff ()
	{
		if (actionModeOnBool == true) {

            actionModeTarget.SetActiveRecursively(false);
            actionModeTargetUI.SetActiveRecursively(false);
			interactionOn();
			actionModeOnBool = false;
		}
	}
	
	/// <summary>
	/// Dance mode toggles like keyboard and action mode, but it also hides the environment and the
	/// lights. danceModeOff restores both before bringing back interaction.
	/// </summary>
	void danceModeOn ()
	{
        if (!followCamBool)
        {
            resetTossMode();
        }
        if (danceModeOnBool == false) {
            
            tossModeOnBool = false;
            tossModeTarget.SetActiveRecursively(false);
            tossModeTargetUI.SetActiveRecursively(false);
            resetTossMode();
            sidePanelBlockerTarget.SetActiveRecursively(true);



            keyboardModeTarget.SetActiveRecursively(false);
            keyboardModeActivePack01Target.SetActiveRecursively(false);
            keyboardModeTargetUI.SetActiveRecursively(false);
            tossModeTarget.SetActiveRecursively(false);
            if (tossModeCharacterPropTarget != null)
            {
                tossModeCharacterPropTarget.SetActiveRecursively(false);
            }
            tossModeTargetUI.SetActiveRecursively(false);
			playbackModeTarget.SetActiveRecursively(false);
            playbackModeTargetUI.SetActiveRecursively(false);
            playbackActiveModeTargetUI.SetActiveRecursively(false);
            photoModeTarget.SetActiveRecursively(false);
            photoModeTargetUI.SetActiveRecursively(false);
            actionModeTarget.SetActiveRecursively(false);
            actionModeTargetUI.SetActiveRecursively(false);
            RenderSettings.fog = true;

            keyboardModeOnBool = false;
            actionModeOnBool = false;
            danceModeOnBool = true;
			tossModeOnBool = false;
			playbackModeOnBool = false;
            photoModeOnBool = false;
            interactiveModeEnvTarget.SetActiveRecursively(false);
            interactiveModeLightsTarget.SetActiveRecursively(false);


            interactionOff();

        }
        else
        {
            danceModeOff();
        }
    }
	
	void danceModeOff ()
	{
		if (danceModeOnBool == true) {

            interactiveModeEnvTarget.SetActiveRecursively(true);
            interactiveModeLightsTarget.SetActiveRecursively(true);
			interactionOn();
			danceModeOnBool = false;
		}
	}
	 
	/// <summary>
	/// Toggles playback mode. It shows the playback target and UI but does not itself show
	/// playbackActiveModeTargetUI, while playbackModeOff hides all three.
	/// </summary>
	void playbackModeOn ()
	{
		if (!followCamBool)
        {
            resetTossMode();
        }
        if (playbackModeOnBool == false) {
            tossModeOnBool = false;
            tossModeTarget.SetActiveRecursively(false);
            tossModeTargetUI.SetActiveRecursively(false);
            resetTossMode();
            sidePanelBlockerTarget.SetActiveRecursively(true);



            keyboardModeTarget.SetActiveRecursively(false);
            keyboardModeActivePack01Target.SetActiveRecursively(false);
            keyboardModeTargetUI.SetActiveRecursively(false);
            tossModeTarget.SetActiveRecursively(false);
			tossModeTargetUI.SetActiveRecursively(false);
            if (tossModeCharacterPropTarget != null)
            {
                tossModeCharacterPropTarget.SetActiveRecursively(false);
            }
            actionModeTarget.SetActiveRecursively(false);
            actionModeTargetUI.SetActiveRecursively(false);
            photoModeTarget.SetActiveRecursively(false);
            photoModeTargetUI.SetActiveRecursively(false);
            RenderSettings.fog = true;
            keyboardModeOnBool = false;
            actionModeOnBool = false;
            danceModeOnBool = false;
			tossModeOnBool = false;
			playbackModeOnBool = true;
            photoModeOnBool = false;
            playbackModeTarget.SetActiveRecursively(true);
            playbackModeTargetUI.SetActiveRecursively(true);
			interactiveModeEnvTarget.SetActiveRecursively(true);
            
            interactionOff();
        }
        else
        {
            playbackModeOff();
        }
    }
	
	void playbackModeOff ()
	{
		if (playbackModeOnBool == true) {
            playbackModeTarget.SetActiveRecursively(false);
            playbackModeTargetUI.SetActiveRecursively(false);
            playbackActiveModeTargetUI.SetActiveRecursively(false);
            interactionOn();
			playbackModeOnBool = false;
		}
	}

    /// <summary>
    /// Toss mode toggles like the others but does not go through interactionOff. It stops the
    /// microphone and hides the interactive objects directly. It then disables SmoothFollow and
    /// clears followCamBool before starting the TossHitCSharp game, with TurnOnGameUI called before
    /// startGame.
    /// </summary>
    void tossModeOn()
    {
        if (tossModeOnBool == false)
        {
            // MIC_TAG is null, which stops recording on the default microphone device before the
            // mini-game starts.
            Microphone.End(MIC_TAG);
            Debug.Log("TossModeON");
            keyboardModeTarget.SetActiveRecursively(false);
            keyboardModeTargetUI.SetActiveRecursively(false);
            keyboardModeActivePack01Target.SetActiveRecursively(false);
            actionModeTarget.SetActiveRecursively(false);
            actionModeTargetUI.SetActiveRecursively(false);
            photoModeTarget.SetActiveRecursively(false);
            photoModeTargetUI.SetActiveRecursively(false);
            playbackModeTarget.SetActiveRecursively(false);
            playbackModeTargetUI.SetActiveRecursively(false);
            playbackActiveModeTargetUI.SetActiveRecursively(false);
            RenderSettings.fog = true;
            keyboardModeOnBool = false;
            actionModeOnBool = false;
            danceModeOnBool = false;
            tossModeOnBool = true;
            playbackModeOnBool = false;
            photoModeOnBool = false;
            tossModeTarget.SetActiveRecursively(true);
            tossModeTargetUI.SetActiveRecursively(true);
            if (tossModeCharacterPropTarget != null)
            {
                tossModeCharacterPropTarget.SetActiveRecursively(true);
            }
            // Starts a toss idle clip only after the character prop and toss prop have been
            // activated above.
            playNewRandomTossIdleNow();
            interactiveModeTarget.SetActiveRecursively(false);
            interactiveModeTargetUI.SetActiveRecursively(false);
            interactiveModeEnvTarget.SetActiveRecursively(true);
            interactiveHeadModeTarget.SetActiveRecursively(false);
            interactiveBodyModeTarget.SetActiveRecursively(false);
            // Camera tracking stays off until resetTossMode re-enables this component.
            Camera.main.GetComponent<SmoothFollow>().enabled = false;
            followCamBool = false;
            TossHitCSharp.Instance.TurnOnGameUI();
            TossHitCSharp.Instance.startGame();

        }
        else
        {
            tossModeOff();
        }
    }

    /// <summary>
    /// Closes the game UI and retry screen and ends the game before the flag is cleared.
    /// resetTossMode runs last, and because tossModeOnBool is already false it does not call
    /// TurnOffGameUI a second time.
    /// </summary>
    void tossModeOff()
    {
        if (tossModeOnBool == true)
        {
            Debug.Log("TOSS MODE OFF");
            TossHitCSharp.Instance.TurnOffGameUI();
            TossHitCSharp.Instance.TurnOffRetryScreen();
            TossHitCSharp.Instance.endGame();

            tossModeOnBool = false;
            tossModeTarget.SetActiveRecursively(false);
            tossModeTargetUI.SetActiveRecursively(false);
            if (tossModeCharacterPropTarget != null)
            {
                tossModeCharacterPropTarget.SetActiveRecursively(false);
            }
            interactionOn();

            resetTossMode();
        }
    }
	
	/// <summary>
	/// The loader coroutine does its work one frame later, so fog is turned off now and again
	/// inside the coroutine.
	/// </summary>
	void photoModeOn ()
	{
        StartCoroutine(PhotoModeLoader());
        RenderSettings.fog = false;
	}
    /// <summary>
    /// yield return null defers the setup to the next frame. Ads are removed and the interactive
    /// layer hidden, then the photo targets and UI are shown and PhotoUI is activated.
    /// followCamBool is cleared without disabling SmoothFollow, so the next mode switch runs
    /// resetTossMode.
    /// </summary>
    IEnumerator PhotoModeLoader()
    {
        Debug.Log("PHOTO MODE");
        yield return null;
        admobAdsOff();
        interactionOff();
        RenderSettings.fog = false;
        photoModeTarget.SetActiveRecursively(true);
        photoModeARTarget.SetActiveRecursively(true);
        photoModePhotoTarget.SetActiveRecursively(true);
        photoModeTargetUI.SetActiveRecursively(true);
        interactiveModeEnvTarget.SetActiveRecursively(false);
        followCamBool = false;
        interactiveBodyModeTarget.SetActiveRecursively(false);
        interactiveHeadModeTarget.SetActiveRecursively(false);
        PhotoUI.Instance.Activate();
    }
    /// <summary>
    /// Has no on-flag guard, so it always runs the full teardown. It clears the stored screen grab
    /// through UploadManager and ends with interactionOn and then admobAdsOn, which both evaluate
    /// the banner.
    /// </summary>
    void photoModeOff()
    {
        PhotoUI.Instance.Deactivate();
        interactiveBodyModeTarget.SetActiveRecursively(true);
        interactiveHeadModeTarget.SetActiveRecursively(true);
        photoModeTarget.SetActiveRecursively(false);
        photoModeARTarget.SetActiveRecursively(false);
        photoModePhotoTarget.SetActiveRecursively(false);
        photoModeTargetUI.SetActiveRecursively(false);
        UploadManager.Instance.ClearScreenGrab();
        interactiveModeEnvTarget.SetActiveRecursively(true);
        if (characterPropTarget != null)
        {
            characterPropTarget.SetActiveRecursively(true);
        }
        RenderSettings.fog = true;
        interactionOn();
        admobAdsOn();
    }
	/// <summary>
	/// Restores the default camera and transforms after toss or photo mode. SmoothFollow is
	/// re-enabled, and the toss game UI is closed only if toss mode is still flagged on. The
	/// character, its prop and the toss prop are moved to the world origin, but only the character
	/// and its prop get resetScale; the toss prop keeps its scale.
	/// </summary>
	void resetTossMode()
	{
        Camera.main.GetComponent<SmoothFollow>().enabled = true;

        if (tossModeOnBool)
        {
            TossHitCSharp.Instance.TurnOffGameUI();
        }
		followCamBool = true;	
		characterTarget.transform.position = Vector3.zero;
        characterTarget.transform.localScale = resetScale;
        if (characterPropTarget != null)
        {
            characterPropTarget.transform.position = Vector3.zero;
            characterPropTarget.transform.localScale = resetScale;
        }
		if (characterTossPropTarget != null)
        {
            characterTossPropTarget.transform.position = Vector3.zero;
        }
		
	}
    /// <summary>
    /// Shared exit path for most modes. It shows the banner (subject to purchases), reactivates the
    /// interactive objects and the optional prop, and starts a new random idle clip.
    /// </summary>
    void interactionOn()
    {
        admobAdsOn();
        interactiveModeTarget.SetActiveRecursively(true);
        playNewRandomIdleNow();

        if (characterPropTarget != null)
        {
            characterPropTarget.SetActiveRecursively(true);
        }

        interactiveModeTargetUI.SetActiveRecursively(true);
        interactiveHeadModeTarget.SetActiveRecursively(true);
        interactiveBodyModeTarget.SetActiveRecursively(true);
    }
    /// <summary>
    /// Ends any recording before the interactive objects are hidden, so every mode that calls this
    /// method stops the microphone.
    /// </summary>
    void interactionOff()
    {
        Microphone.End(MIC_TAG);
        interactiveModeTarget.SetActiveRecursively(false);
        interactiveModeTargetUI.SetActiveRecursively(false);
        interactiveHeadModeTarget.SetActiveRecursively(false);
        interactiveBodyModeTarget.SetActiveRecursively(false);
    }

    float idleTimer;
    int idleAnimToPlay;
    float m_idleLength = 1.5f;
    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so with three clips the index is
    /// 0, 1 or 2. The same clip name is played on the prop and the character with QueueMode.PlayNow
    /// so both start together.
    /// </summary>
    void playNewRandomIdleNow()
    {
        idleAnimToPlay = UnityEngine.Random.Range(0, m_animClipIdle.Length);
        if (characterPropTarget != null)
        {
            characterPropTarget.animation.PlayQueued(m_animClipIdle[idleAnimToPlay].name, QueueMode.PlayNow);
        }
        characterTarget.animation.PlayQueued(m_animClipIdle[idleAnimToPlay].name, QueueMode.PlayNow);
        Debug.Log("Playing Idle NOW");
    }

    /// <summary>
    /// Like playNewRandomIdleNow, but it draws from the toss clip set and also drives the toss
    /// prop. Each target needs a clip with that name in its Animation component.
    /// </summary>
    void playNewRandomTossIdleNow()
    {
        idleAnimToPlay = UnityEngine.Random.Range(0, m_animTossClipIdle.Length);
        if (characterPropTarget != null)
        {
            characterPropTarget.animation.PlayQueued(m_animTossClipIdle[idleAnimToPlay].name, QueueMode.PlayNow);
        }
        if (tossModeCharacterPropTarget != null)
        {
            tossModeCharacterPropTarget.animation.PlayQueued(m_animTossClipIdle[idleAnimToPlay].name, QueueMode.PlayNow);
        }
        characterTarget.animation.PlayQueued(m_animTossClipIdle[idleAnimToPlay].name, QueueMode.PlayNow);
        Debug.Log("Playing Idle NOW");
    }

    /// <summary>
    /// Single gate for banner ads: any completed purchase turns this call into a removal, otherwise
    /// a smart banner is created at the top center. It is called from interactionOn, infoModeOff
    /// and photoModeOff.
    /// </summary>
    public void admobAdsOn()
    {
        if (InAppPurchasingManager.Instance.AnyProductPurchased())
        {
            admobAdsOff();
        }
        else
        {
            AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.TopCenter);
        }
    }
    /// <summary>
    /// Removes the banner through the Android binding. It is also the purchased branch of
    /// admobAdsOn.
    /// </summary>
    public void admobAdsOff()
    {
        AdMobAndroid.destroyBanner();
    }



    public string charName;
    bool bProductPurchased;
    string reviewString;
    int i;
    /// <summary>
    /// Opens facebookLinkURL in an in-app web view through EtceteraAndroid.
    /// </summary>
    public void facebookLink()
    {
        var labels = new string[] { "Review App on iTunes", "Like " + charName + " on Facebook", "Like LorviBex on Facebook", "Cancel" };

        reviewString = "Please Like " + charName + " on Facebook, and review the App on iTunes.";
        EtceteraAndroid.showWebView(facebookLinkURL);
    }

    public string facebookLinkURL;
    /// <summary>
    /// Each link method opens its own URL field, set in the Inspector, in a web view.
    /// </summary>
    public void youtubeLink()
    {
        EtceteraAndroid.showWebView(youtubeLinkURL);
    }

    public string lorvibexLinkURL;
    public void lorvibexLink()
    {
        EtceteraAndroid.showWebView(lorvibexLinkURL);
    }
    public string youtubeLinkURL;
    public string tordarelLinkURL;
    public void tordarelLink()
    {
        EtceteraAndroid.showWebView(tordarelLinkURL);
    }

    /// <summary>
    /// Hands the cross-sell screen to the SWavesUnity singleton.
    /// </summary>
    void SW_XSELL()
    {
        SWavesUnity.Instance.ShowCrossSellView();
    }






    private static ModeManager _instance;

    /// <summary>
    /// Lazy singleton: the first access searches the scene with FindObjectOfType and caches the
    /// result. It returns null if no ModeManager exists. Because Unity's overloaded == treats a
    /// destroyed instance as null, a destroyed instance is looked up again.
    /// </summary>
    public static ModeManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (ModeManager)FindObjectOfType(typeof(ModeManager));
            }
            return _instance;
        }
    }
}
