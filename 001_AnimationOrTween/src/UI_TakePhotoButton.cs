/*
 * Click starts UploadManager's screen-grab coroutine, which finishes frames later.
 */
using UnityEngine;

public class UI_TakePhotoButton : MonoBehaviour
{   
    void OnClick()
    {   
        UploadManager.Instance.ScreenGrab();
    }
}
