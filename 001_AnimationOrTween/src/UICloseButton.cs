/*
 * On click, deactivates the target object together with all its children.
 */
using UnityEngine;

public class UICloseButton : MonoBehaviour {
	public GameObject target;
	
	void OnClick() {
		target.SetActiveRecursively(false);
	}
}
