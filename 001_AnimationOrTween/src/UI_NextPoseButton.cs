/*
 * Click advances PhotoUI to its next pose through the instance.
 */
using UnityEngine;

public class UI_NextPoseButton : MonoBehaviour
{   
    void OnClick()
    {
        PhotoUI.Instance.NextPose();
    }
}
