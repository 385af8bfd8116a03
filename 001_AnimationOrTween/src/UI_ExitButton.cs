/*
 * Click deactivates every GameObject listed in targets, in array order.
 */
using UnityEngine;

public class UI_ExitButton : MonoBehaviour
{
    public GameObject[] targets;
    void OnClick()
    {
        foreach(GameObject target in targets)
            target.SetActive(false);
    }
}
