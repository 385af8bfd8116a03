/*
 * PhotoUI stays hidden while this is enabled and shows once it is disabled.
 */
using UnityEngine;

public class UI_PhotoUIToggle : MonoBehaviour 
{
    void OnEnable()
    {
        PhotoUI.Instance.HideUI();
    }

    void OnDisable()
    {
        PhotoUI.Instance.ShowUI();
    }
}
