/*
 * Click handler whose body performs no action when pressed.
 */
using UnityEngine;

public class UI_CameraOnOffButtonAfterPhoto : MonoBehaviour
{
    void OnClick()
    {
    }
}
