/*
 * Runs a photo mode in which an animated character is shown over the 3D scene, a live
 * device-camera feed or a supplied image. Public methods mostly set flags such as isNewPose,
 * emailBOOL and cameraOffBOOL, and Update acts on them over the next frames; the camera methods
 * switch capture and visibility at once. cameraToggleBool picks the branch PHOTOcameraToggle
 * takes, and cameraSwapBool carries the chosen camera into EnableCamera. The capture texture is
 * static, so all instances share one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PhotoInteraction : MonoBehaviour {
	
	public GameObject characterTarget;
	public GameObject envOnOffTarget;
	public GameObject CharacterPlacement;
	public GameObject characterPropTarget;
	public GameObject characterBodytarget;
	public GameObject photoUItarget;
	public GameObject photoSwapUItarget;
	public GameObject photoLEDflashUItarget;
	public GameObject photoUploadUItarget;
	public GameObject photoPopupUItarget;
	public GameObject modeUITarget;
	public GameObject happyPalsLogoTarget;
	public GameObject ARtarget;
	public GameObject PhotoTarget;
	
	/// <summary>
	/// Parallel to CHARposition: index i of both forms one size preset for character and prop, so
	/// CHARposition needs at least as many entries as CHARscale.
	/// </summary>
	public Vector3[] CHARscale;
	public Vector3[] ARposition;
	public Vector3[] CHARposition;
	
	public AnimationClip[] idleAnims;
	public AnimationClip[] photoAnims;
	public AudioClip[] photoAudio;
	
	public float bounceTimeout = 0.1f;
	public float idleTimeoutMin = 8f;
	public float idleTimeoutMax = 10f;
	public float idleCrossFade = 1.0f;
	public float photoPitchRandom = 0.1f;
	
	/// <summary>
	/// Each capture restart destroys the texture held here before storing the new one.
	/// </summary>
	private static Texture ARtexture = null;
	
	/// <summary>
	/// Holds the flag last passed to startCameraCapture by PHOTOcameraSwap, so EnableCamera
	/// restarts the same camera.
	/// </summary>
	private bool cameraSwapBool = false;
	private bool cameraToggleBool = false;
	private bool cameraLightToggleBool = false;
	private bool isNewPose = false;
	
	private bool cameraOffBOOL = false;
	private float cameraOff_Timer = 0.0f;
	
	private float m_BounceTimer = 0.0f;
	private float camera_BounceTimer = 0.0f;
	private int photoAnimToPlay = 0;
	private int idleAnimToPlay = 0;
	private float idleTimer = 0.0f;
	
	private int charScaleID = 0;
	private int arScaleID = 0; 
	
	private Dictionary<string, string> m_EventDict = new Dictionary<string, string>();
	
	private bool emailBOOL = false;
	
	private bool restartPhotoMode = false;
	
	private bool m_frozen = false;
	
	
	// Use this for initialization
	void Start () {
	
		PhotoUI.Instance.SetInteractionScript( this );
		
		m_BounceTimer = 0.0f;
		
		characterTarget.animation.CrossFade( idleAnims[idleAnimToPlay].name, 0.5f );
		
		if( characterPropTarget != null ) {
			characterPropTarget.animation.CrossFade( idleAnims[idleAnimToPlay].name, 0.5f);
		}
		
		// OnEnable has already toggled, so the flag is cleared again and this call takes the else
		// branch: camera and image hidden, scene and fog on, camera buttons hidden.
		cameraToggleBool = false;
		PHOTOcameraToggle();
	}
	
	/// <summary>
	/// Runs on first enable and on every re-enable, resetting to the scene-and-fog view and leaving
	/// cameraToggleBool true.
	/// </summary>
	void OnEnable() {
		
		cameraToggleBool = false;
		PHOTOcameraToggle();
		
		m_EventDict.Clear();
		m_EventDict["timed"] = "YES";
	}
	
	void Update () {
		
		  // The threshold is drawn again every frame, so the idle changes on the first frame whose
		  // draw is below the timer: never before idleTimeoutMin, and always once past
		  // idleTimeoutMax.
		  if(idleTimer > UnityEngine.Random.Range(idleTimeoutMin,idleTimeoutMax)) {
			playNewRandomIdle();
			 idleTimer = 0.0f;
		 }
		
		if( !m_frozen ) {
			
			idleTimer += Time.deltaTime;
		
		}

		// The index wraps both ways and keeps the wrapped value: with three clips, nextPose from 2
		// gives 3 and plays clip 0, and previousPose from 0 gives -1 and plays clip 2.
		if (isNewPose) {
			
			if (photoAnimToPlay >= photoAnims.Length) {photoAnimToPlay = 0;}
			if (photoAnimToPlay < 0) {photoAnimToPlay = photoAnims.Length-1;}
			
			characterTarget.animation.CrossFade( photoAnims[photoAnimToPlay].name, 0.10f);
			
			if( characterPropTarget != null ) {
				characterPropTarget.animation.CrossFade(photoAnims[photoAnimToPlay].name,0.10f);
			}
			
			print ( "anim=" + photoAnims[photoAnimToPlay].name );
			
			idleTimer = 0.0f;
			isNewPose = false;
		}
		
		// Second half of PHOTOclickEmail: once at least 0.15 s of frame time has passed, the UI
		// returns, the logo hides and the timer is zeroed.
		if (emailBOOL) {
			if (camera_BounceTimer < 0.15f) { camera_BounceTimer += Time.deltaTime;}
			else {
				
				emailBOOL = false;
				photoUItarget.SetActiveRecursively(true);
				modeUITarget.SetActiveRecursively(true);
				if(happyPalsLogoTarget != null) {
					happyPalsLogoTarget.SetActiveRecursively(false);
				}
				camera_BounceTimer = 0.0f;
				
			}
		}
		
		// PHOTOcameraOff only raises the flag; the switch runs on the first frame after 0.15 s has
		// built up.
		if (cameraOffBOOL && cameraOff_Timer < 0.15f){
			
			cameraOff_Timer += Time.deltaTime;
			
		} else if (cameraOffBOOL){
			
			PHOTOcameraOffSwitch();
			cameraOffBOOL = false;
			cameraOff_Timer = 0.0f;
		}
		
		m_BounceTimer += Time.deltaTime;
	}
	
	public
	void	Freeze( bool frozen ) {
		m_frozen = frozen;
	}
	
	
	/// <summary>
	/// Unlike nextPose, this also stops the idle timer, so no random idle replaces the pose until
	/// Freeze(false).
	/// </summary>
	public void Pose() {
		isNewPose = true;
		Freeze( true );
	}
	
	public void nextPose() {
		photoAnimToPlay++;
		isNewPose = true;
	}
	
	void previousPose(){
		photoAnimToPlay--;
		isNewPose = true;
	}
	
	/// <summary>
	/// idleAnims must not be empty, since Range(0, 0) gives index 0; the draw may repeat the clip
	/// already playing.
	/// </summary>
	void playNewRandomIdle() {
		
			idleAnimToPlay = UnityEngine.Random.Range( 0, idleAnims.Length );
		
		characterTarget.animation.CrossFade( idleAnims[idleAnimToPlay].name, idleCrossFade);
		
		if( characterPropTarget != null ) {
			characterPropTarget.animation.CrossFade( idleAnims[idleAnimToPlay].name, idleCrossFade);
		}
		
		
	}
	
	void playRandomIdle() {
		
		idleAnimToPlay = UnityEngine.Random.Range( 0, idleAnims.Length );
		
		if( characterPropTarget != null ) {
			characterPropTarget.animation.PlayQueued( idleAnims[idleAnimToPlay].name );	
		}
		characterTarget.animation.PlayQueued( idleAnims[idleAnimToPlay].name );
	}
	
	
	
	public void PHOTOcameraToggle() {
		
		if( cameraToggleBool ) {
			
			if(PhotoTarget != null)
				PhotoTarget.renderer.enabled = false;
			
			// Fog goes off only when an AR target exists; otherwise the fog setting is left as it
			// was.
			if(ARtarget != null) {
				ARtarget.SetActive(true);
				ARtarget.renderer.enabled = true;
				RenderSettings.fog = false;
			}
			
			if(envOnOffTarget != null) {
				envOnOffTarget.SetActiveRecursively(false);
			}
			
			if(photoSwapUItarget != null) {
				photoSwapUItarget.SetActiveRecursively(true);
			}
			
			if(photoLEDflashUItarget != null) {
				photoLEDflashUItarget.SetActiveRecursively(true);
			}
			
			
			if(photoUploadUItarget != null) {
				photoUploadUItarget.SetActiveRecursively(true);
			}
			
			
			cameraToggleBool = false;
			
			
		} else {
			
			if(PhotoTarget != null)
				PhotoTarget.renderer.enabled = false;
			
			if(ARtarget != null) {
				ARtarget.renderer.enabled = false;
			}
			
			if(envOnOffTarget != null) {
				envOnOffTarget.SetActiveRecursively(true);
			}
			
			if(photoSwapUItarget != null) {
				photoSwapUItarget.SetActiveRecursively(false);
			}
			
			if(photoLEDflashUItarget != null) {
				photoLEDflashUItarget.SetActiveRecursively(false);
			}
			
			
			if(photoUploadUItarget != null) {
				photoUploadUItarget.SetActiveRecursively(false);
			}
			
			cameraToggleBool = true;
			RenderSettings.fog = true;
		}
	}
	
	public void PHOTOcameraLightToggle() {
		
		if( cameraLightToggleBool ) {
			
			cameraLightToggleBool = false;
			
		} else {
			
			cameraLightToggleBool = true;
			
		}
	}
	
	public void PHOTOcameraOff(){
		
		cameraOffBOOL = true;
	}
	
	/// <summary>
	/// No target here is null-checked, so all five must be assigned; setting cameraToggleBool to
	/// true makes the next toggle show the camera view.
	/// </summary>
	public void PHOTOcameraOffSwitch() {
		
		Debug.Log( "camera Off" );
		
		PhotoTarget.renderer.enabled = false;
		
		ARtarget.SetActive(false);
		envOnOffTarget.SetActiveRecursively(true);
		
		photoSwapUItarget.SetActive(false);
		photoUploadUItarget.SetActive(false);
		
		cameraToggleBool = true;
	}
	
	/// <summary>
	/// Each call restarts capture with the other camera flag, then stores it: false leads to a
	/// start with true, and true to a start with false. The old capture is stopped and its texture
	/// destroyed before the new one is requested; this uses the Photo preset, while EnableCamera
	/// uses High.
	/// </summary>
	public void PHOTOcameraSwap() {
		
		
		if(PhotoTarget != null) {
			PhotoTarget.renderer.enabled = false;
		}
		ARtarget.renderer.enabled = true;
		
		if( cameraSwapBool ) {
			
			ARBinding.stopCameraCapture();
			Destroy( ARtexture );
			ARtexture = null;
			
			
			cameraSwapBool = false;
			ARtexture = ARBinding.startCameraCapture( false, ARCapturePreset.Photo );
			
			ARtarget.renderer.sharedMaterial.mainTexture = ARtexture;
			ARtarget.renderer.sharedMaterial.SetTextureScale( "_MainTex", new Vector2( 1.0f, 1.0f ) );
			
		} else {
			
			
			ARBinding.stopCameraCapture();
			Destroy( ARtexture );
			ARtexture = null;
			
			
			cameraSwapBool = true;
			ARtexture = ARBinding.startCameraCapture( true, ARCapturePreset.Photo );
			
			ARtarget.renderer.sharedMaterial.mainTexture = ARtexture;
			ARtarget.renderer.sharedMaterial.SetTextureScale( "_MainTex", new Vector2( 1.0f, 1.0f ) );
		}
		
	}
	
	
	
	
	public void EnableCamera() {
		
		Debug.Log( "ENABLING CAMERA" );
		
		//THE IMAGE PLANE AND ANY LOAD IMAGE PRIORTIES..
		if( PhotoTarget != null ) {
			PhotoTarget.renderer.sharedMaterial.mainTexture = null;
			
			PhotoTarget.renderer.enabled = false;
		}
		
		//IF WE TOUCH ADD, KILL EXISTING CAMERA FEED AND DISPOSE OF TEXTURE
		ARBinding.stopCameraCapture();
		Destroy( ARtexture );
		ARtexture = null;
		
		
		ARtarget.SetActiveRecursively(true);
		
		//USE STORED LOAD CAMERA FEED
		ARtarget.renderer.enabled = true;
		ARtexture = ARBinding.startCameraCapture( cameraSwapBool, ARCapturePreset.High );
		ARtarget.renderer.sharedMaterial.mainTexture = ARtexture;
		ARtarget.renderer.sharedMaterial.SetTextureScale( "_MainTex", new Vector2( 1.0f, 1.0f ) );
	}
	
	/// <summary>
	/// If PhotoTarget is unassigned, the camera is still stopped but no image is shown.
	/// </summary>
	public void SetToImage( Texture2D tex ) {
		
		//USER HAS SELECTED AN IMAGE; HIDE LIVE CAMERA
		
		//KILL CAMERA
		{
			ARtarget.renderer.enabled = false;
			
			ARBinding.stopCameraCapture();
			Destroy( ARtexture );
			ARtexture = null;
			
		}
		
		//NOW HANDLE NEW IMAGE 
		{
			if( PhotoTarget != null ) {
			
				PhotoTarget.SetActiveRecursively(true);
				
				// Only a strictly wider image counts as landscape and turns 90 degrees about Y:
				// 1024x768 turns, while 768x1024 and square images do not.
				if( tex.width > tex.height ) {
					Debug.Log("Image is landscape");
					PhotoTarget.transform.localEulerAngles = new Vector3(0f,90f,0f);
				} else {
					Debug.Log("Image is portrait");
					PhotoTarget.transform.localEulerAngles = Vector3.zero;
				}
				
				PhotoTarget.transform.localScale = Vector3.one;
				
				PhotoTarget.renderer.sharedMaterial.mainTexture = tex;
				
				PhotoTarget.renderer.enabled = true;
			}
		}
	}
    
		
	
	/// <summary>
	/// Steps first and then applies, so the first call uses index 1; past the end it wraps to 0.
	/// With three presets the order is 1, 2, 0, 1. An empty CHARscale throws at index 0.
	/// </summary>
	void PHOTOcharacterBigSmall() {
		
		charScaleID += 1;
		
		if( charScaleID < CHARscale.Length) {
			
			characterTarget.transform.localScale = CHARscale[charScaleID];
			characterTarget.transform.position = CHARposition[charScaleID];
			
			if( characterPropTarget != null ) {
				characterPropTarget.transform.localScale = CHARscale[charScaleID];
				characterPropTarget.transform.position = CHARposition[charScaleID];
			}
			
		} else {
			
			charScaleID = 0;
			
			characterTarget.transform.localScale = CHARscale[charScaleID];
			characterTarget.transform.position = CHARposition[charScaleID];
			
			if( characterPropTarget != null ) {
				
				characterPropTarget.transform.localScale = CHARscale[charScaleID];
				characterPropTarget.transform.position = CHARposition[charScaleID];
			}
		}
	}
	
	
	/// <summary>
	/// Same cycling as PHOTOcharacterBigSmall, over ARposition, moving only the AR plane.
	/// </summary>
	void PHOTOzoomARbg() {
		
		arScaleID += 1;
		
		if( arScaleID < ARposition.Length) {
			
			ARtarget.transform.position = ARposition[arScaleID];
			
		} else {
			
			arScaleID = 0;
			
			ARtarget.transform.position = ARposition[arScaleID];
		}
	}
	
	/// <summary>
	/// Update restores the UI and hides the logo 0.15 s later.
	/// </summary>
	void PHOTOclickEmail() {
		
		emailBOOL = true;
		AdMobBinding.destroyBanner();
		
		photoUItarget.SetActiveRecursively(false);
		modeUITarget.SetActiveRecursively(false);
		if( happyPalsLogoTarget != null ) {
			happyPalsLogoTarget.SetActiveRecursively(true);
		}
		
		UploadManager.Instance.ScreenGrab();
		
	}
}
