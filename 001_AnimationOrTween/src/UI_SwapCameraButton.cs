/*
 * Click swaps which way the camera faces, through PhotoUI.
 */
using UnityEngine;

public class UI_SwapCameraButton : MonoBehaviour
{
	void OnClick()
	{
		PhotoUI.Instance.ToggleCameraFacingDirection();
	}
}
