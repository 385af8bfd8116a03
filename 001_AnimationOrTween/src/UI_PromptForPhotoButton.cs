/*
 * Click asks the shared PhotoUI instance to prompt for a photo.
 */
using UnityEngine;

public class UI_PromptForPhotoButton : MonoBehaviour
{
    void OnClick()
    {
        PhotoUI.Instance.PromptForPhoto();
    }
}
