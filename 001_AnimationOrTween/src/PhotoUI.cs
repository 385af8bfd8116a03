/*
 * Runs a photo mode around a PhotoInteraction. Activate saves the character's world position,
 * scale, rotation and parent, puts it under the placement object, and detaches and disables the
 * main camera's SmoothFollow; Deactivate restores all of these. Activate must run before
 * Deactivate, which uses the transform and camera that Activate stores. Captions are spawned from
 * a prefab, tracked in m_captions, shown, hidden, selected one at a time, and destroyed by Reset.
 * The background switches between the live camera and an image loaded from a reported file path,
 * and falls back to the camera if loading fails.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhotoUI : MonoBehaviour {
	
	private static PhotoUI m_instance;
	public static PhotoUI Instance {
		get {
			if (m_instance == null)
				m_instance = (PhotoUI)FindObjectOfType(typeof(PhotoUI));
			return m_instance;
		}
	}
	
	public GameObject TopBar;
	public GameObject BottomBar;
	public PhotoInteraction m_photoInteraction;
	public GameObject ImageChooser;
	public GameObject FloatingMessagePrefab;
	public GameObject FloatingMessageRoot;

	private SmoothFollow m_gameFollowCam;
	private Transform m_characterTransform;
	private Transform m_characterStartParent;
	private Transform m_cameraTarget;
	private Vector3 m_characterStartPos;
	private Vector3 m_characterStartScale;
	private Quaternion m_characterStartRot;
	/// <summary>
	/// Set by OnEnable and cleared in the next Update, which hides the image chooser once per
	/// enable.
	/// </summary>
	private bool m_bDoOnEnable;
	private bool m_bPhotoMode;
	private Texture2D m_photoTex;
	private List<GameObject> m_captions = new List<GameObject>();
	
	public void Activate() {
		ShowImagePlane();
		m_photoInteraction.Pose();
		ShowFloatingMessage();
		
		// Cached from the first Activate; later calls reuse it even if characterTarget changes.
		if (m_characterTransform == null) {
			m_characterTransform = m_photoInteraction.characterTarget.transform;
		}
		m_characterStartPos = m_characterTransform.position;
		m_characterStartScale = m_characterTransform.localScale;
		m_characterStartRot = m_characterTransform.rotation;
		m_characterStartParent = m_characterTransform.parent;

		//wipe out the scale and rotation of the actual character to make sure it's matching the target
		m_characterTransform.parent = m_photoInteraction.CharacterPlacement.transform;
		m_characterTransform.localScale = m_characterStartScale;
		m_characterTransform.localRotation = Quaternion.identity;
		
				
		m_gameFollowCam = Camera.main.GetComponent<SmoothFollow>();
		// The old follow target is saved so Deactivate can hand it back, and the component is
		// disabled so its updates stop while photo mode is on.
		m_cameraTarget = m_gameFollowCam.target;
		m_gameFollowCam.target = null;
		m_gameFollowCam.enabled = false;
		
		NGUITools.SetActive(ImageChooser, false);
	}
	
	public void Deactivate() {
		HideFloatingMessage();		
		m_characterTransform.parent = m_characterStartParent;
		// The start position was saved in world space and is restored in world space.
		m_characterTransform.position = m_characterStartPos;
		m_characterTransform.localScale = m_characterStartScale;
		m_characterTransform.rotation = m_characterStartRot;
		
		m_gameFollowCam.enabled = true;
		m_gameFollowCam.target = m_cameraTarget;

		m_photoInteraction.Freeze(false);
		HideImagePlane();	
	}
	
	/// <summary>
	/// Resets the placement's drag state and destroys every caption; clearing the list keeps later
	/// show, hide and select loops off destroyed objects.
	/// </summary>
	public void Reset() {
		m_photoInteraction.CharacterPlacement.GetComponent<DraggableObject>().Reset();
		foreach (GameObject go in m_captions) {
			Destroy(go);
		}
		m_captions.Clear();
	}
	
	public void HideUI() {
		NGUITools.SetActive(TopBar, false);
		NGUITools.SetActive(BottomBar, false);
	}
	
	public void ShowUI() {
		NGUITools.SetActive(TopBar, true);
		NGUITools.SetActive(BottomBar, true);
	}
	
	public void SetInteractionScript(PhotoInteraction interactionScript) {
		m_photoInteraction = interactionScript;
	}
	
	public void AddCaption() {
		GameObject go = NGUITools.AddChild(FloatingMessageRoot, FloatingMessagePrefab);
		m_captions.Add(go);
	}
	
	/// <summary>
	/// Removing before destroying keeps m_captions free of destroyed entries.
	/// </summary>
	public void RemoveCaption(GameObject go) {
		m_captions.Remove(go);
		Destroy(go);
	}
	
	/// <summary>
	/// A null argument deselects every caption without touching the character; a non-null one also
	/// cancels any drag of the character placement.
	/// </summary>
	public void SelectCaption(GameObject selectedGO) {
		if (selectedGO != null) {
			m_photoInteraction.CharacterPlacement.GetComponent<DraggableObject>().CancelDrag();
		}
		
		foreach (GameObject go in m_captions) {
		 	// Only the chosen caption gets Select(true), every other gets Select(false), and
		 	// captions with no Select handler are skipped without error.
		 	go.SendMessage("Select", go == selectedGO, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void ShowImageChooser() {
		NGUITools.SetActive(ImageChooser, true);
	}
	
	public void HideImageChooser() {
		NGUITools.SetActive(ImageChooser, false);
	}
	
	public void ShowFloatingMessage() {
		foreach (GameObject go in m_captions) {
			NGUITools.SetActive(go, true);
		}
	}
	
	public void HideFloatingMessage() {
		foreach (GameObject go in m_captions) {
			NGUITools.SetActive(go, false);
		}
	}
	
	public void NextPose() {
		m_photoInteraction.nextPose();
		m_photoInteraction.Freeze(true);
	}
	
	public void ToggleCameraFacingDirection() {
		m_photoInteraction.PHOTOcameraSwap();
	}
	
	public void ToggleCamera() {
		m_photoInteraction.PHOTOcameraToggle();
	}
	
	/// <summary>
	/// Clearing m_photoTex and m_bPhotoMode returns to live camera mode before the camera is
	/// enabled again.
	/// </summary>
	public void SetToCamera() {
		m_bPhotoMode = false;
		m_photoTex = null;
		
		m_photoInteraction.EnableCamera();
		HideImageChooser();
	}
	
	public void PromptForPhoto() {
		EtceteraAndroid.promptToTakePhoto( 640, 480, "Crazy Fan" );
		HideImageChooser();
	}
	
	void OnChooseImage(string imagePath) {
		Debug.Log("User chose image at: " + imagePath);
		StartCoroutine(ShowImage("file://" + imagePath));
	}
	
	[System.Runtime.InteropServices.DllImport("__Internal")]
	private static extern int _getImageOrientation(string filePath);
	/// <summary>
	/// Asks the native plugin only on iPhone; every other platform reports 0, which ShowImage casts
	/// to ImageOrientation.
	/// </summary>
	public static int getImageOrientation(string filePath) {
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			return _getImageOrientation(filePath);
		} else {
			return 0;
		}
	}
	
	private System.Collections.IEnumerator ShowImage(string filePath) {
		// The using block disposes the request once the texture is read or the error is handled.
		using (WWW www = new WWW(filePath)) {
			yield return www;
			// Any load error falls back to the live camera through ShowScreenGrabFailed.
			if (www.error != null) {
				ShowScreenGrabFailed(www.error);
				yield break;
			}

			Texture2D tex = www.texture;
			// A null texture leaves the current view unchanged.
			if (tex != null) {
				ImageOrientation orientation = (ImageOrientation)getImageOrientation(filePath);
				ShowScreenGrab(tex, orientation);
			}
		}
	}
	
	/// <summary>
	/// The orientation is logged here but not applied to the texture.
	/// </summary>
	private void ShowScreenGrab(Texture2D tex, ImageOrientation orientation) {
		Debug.Log("Got screen grab texture");
		Debug.Log("orientation: " + orientation.ToString());
		m_photoTex = tex;
		m_bPhotoMode = true;
		m_photoInteraction.SetToImage(tex);
	}
	
	private void ShowScreenGrabFailed(string error) {
		Debug.Log("Failed to load screen grab texture: " + error);
		SetToCamera();
	}
	
	void OnEnable() {
		m_bDoOnEnable = true;
	}
	
	#region hide and show
	void ShowImagePlane () {
		m_photoInteraction.EnableCamera();
	}
	
	void HideImagePlane () {
		m_photoInteraction.ARtarget.SetActive(false);
		m_photoInteraction.PhotoTarget.SetActive(false);
	}
	#endregion
	
	
    #region Unity callbacks
    void Start() {
    }
	
    void Update() {
		if (m_bDoOnEnable) {
			HideImageChooser();
			m_bDoOnEnable = false;
		}
    }
    #endregion
}
