/*
 * Click switches PhotoUI into camera mode through its shared instance.
 */
using UnityEngine;

public class UI_EnableCameraButton : MonoBehaviour
{
	void OnClick()
	{
		PhotoUI.Instance.SetToCamera();
	}
}
