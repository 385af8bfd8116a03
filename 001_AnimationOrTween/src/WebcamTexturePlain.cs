/*
 * Shows a device camera feed on the ARtarget object's shared material and switches between the
 * front- and back-facing cameras. Start records one camera name of each kind and builds a texture
 * for each. Update keeps whichever texture the frontCamera flag selects playing. CameraSwap stops
 * both feeds, then starts the other one and flips the flag. OnDisable and DisableCamera stop both
 * feeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WebcamTexturePlain : MonoBehaviour {
	
	public GameObject ARtarget;
	
	WebCamTexture backTex;
	WebCamTexture frontTex;
	/// <summary>
	/// Picks which texture Update keeps playing; only CameraSwapLoader changes it.
	/// </summary>
	bool frontCamera = false;
	string frontCamName;
	string backCamName;
	
	int i=0;
	
	// Use this for initialization
	void Start () {
		WebCamDevice[] devices = WebCamTexture.devices;
		// If several cameras share a facing, the last one listed wins; a facing with no device
		// keeps its name null.
		for (i = 0; i < devices.Length ; i++) 
		{
			if (devices[i].isFrontFacing) 
			{
				frontCamName = devices[i].name;
				Debug.Log ("frontCam: " + frontCamName);
			}
			else
			{
				backCamName = devices[i].name;
				Debug.Log("backCam: " + backCamName);
			}
		}
		
		// Set camera textures to webcam
		frontTex = new WebCamTexture(frontCamName);
		backTex = new WebCamTexture(backCamName);
		
		// Apply webcam texture to material
		ARtarget.renderer.sharedMaterial.mainTexture = backTex;
	}
	
	// set back to back camera
	void OnEnable () {
		ARtarget.renderer.sharedMaterial.mainTexture = backTex;
	}
	
	void  OnDisable () {
		if (frontTex!=null)
			frontTex.Stop();
		if (backTex!=null)
			backTex.Stop();
	}
	
	// Update is called once per frame
	void Update () {
		// Replays the selected feed whenever it is not playing, so feeds stopped by OnDisable
		// start again once the component is enabled.
		if (!frontTex.isPlaying && frontCamera)
		{
			ARtarget.renderer.sharedMaterial.mainTexture = frontTex;
			frontTex.Play();
		}
		else if (!backTex.isPlaying && !frontCamera)
		{
			ARtarget.renderer.sharedMaterial.mainTexture = backTex;
			backTex.Play();
		}
	}
	
	void CameraSwap () {
		StartCoroutine (CameraSwapLoader ());
	}
	
	IEnumerator CameraSwapLoader()
    {
		Debug.Log ("SWAP CAMERA");	
		// Waits one frame before stopping the feeds and toggling.
		yield return null;
		
		if (frontTex!=null)
			frontTex.Stop();
		if (backTex!=null)
			backTex.Stop();
		ARtarget.SetActive(false);
		
		if (!frontCamera)
		{
			frontTex.Play();
			ARtarget.SetActive(true);
			ARtarget.renderer.enabled = true;
			ARtarget.renderer.sharedMaterial.mainTexture = frontTex;
			ARtarget.transform.Rotate(Vector3.down * Time.deltaTime, Space.World);
			frontCamera = true;
		}
		else
		{
			backTex.Play();
			ARtarget.SetActive(true);
			ARtarget.renderer.enabled = true;
			ARtarget.renderer.sharedMaterial.mainTexture = backTex;
			ARtarget.transform.Rotate(Vector3.down * Time.deltaTime, Space.World);
			frontCamera = false;
		}
    }
	
	public void DisableCamera () {
		if (frontTex!=null)
			frontTex.Stop();
		if (backTex!=null)
			backTex.Stop();
		ARtarget.SetActive(false);
	}

}
