using UnityEngine;

public class LEDflashManager : MonoBehaviour {
	public GameObject LedUIphotoTarget;
	public GameObject LedUImenuTarget;
	public GameObject swapCameraUImenuTarget;
	// Use this for initialization
	void Start () {
		// Both LED targets are removed once, at startup.
		Destroy(LedUIphotoTarget);
		Destroy(LedUImenuTarget);
	}
	
	// Update is called once per frame
	void Update () {
		// Hidden again on every frame it becomes active.
		if (swapCameraUImenuTarget.activeSelf)
		{
			swapCameraUImenuTarget.SetActive(false);
		}
	}
}
