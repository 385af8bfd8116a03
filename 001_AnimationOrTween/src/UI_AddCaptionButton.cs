/*
 * Click asks the shared PhotoUI instance to add a caption.
 */
using UnityEngine;

public class UI_AddCaptionButton : MonoBehaviour
{   
    void OnClick()
    {
        PhotoUI.Instance.AddCaption();
    }
}
