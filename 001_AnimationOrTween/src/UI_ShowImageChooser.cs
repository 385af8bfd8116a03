/*
 * Click opens PhotoUI's image chooser through the shared PhotoUI instance.
 */
using UnityEngine;

public class UI_ShowImageChooser : MonoBehaviour
{
    void OnClick()
    {
        PhotoUI.Instance.ShowImageChooser();
    }
}
