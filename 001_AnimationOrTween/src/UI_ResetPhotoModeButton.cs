/*
 * Click resets PhotoUI's photo mode through its shared instance.
 */
using UnityEngine;

public class UI_ResetPhotoModeButton : MonoBehaviour
{
    void OnClick()
    {
        PhotoUI.Instance.Reset();
    }
}
