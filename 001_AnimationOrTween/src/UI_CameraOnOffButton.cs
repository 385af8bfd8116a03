/*
 * Click toggles the camera through the shared PhotoUI instance.
 */
using UnityEngine;

public class UI_CameraOnOffButton : MonoBehaviour
{
    void OnClick()
    {
        PhotoUI.Instance.ToggleCamera();
    }
}
