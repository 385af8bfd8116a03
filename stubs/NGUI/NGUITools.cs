// Stand-in for the NGUI UI kit's helper functions the game calls: showing and hiding a piece of
// UI with its children, adding a copy of a prefab under a parent, and finding a component above.
using System;
using UnityEngine;

public static class NGUITools
{
	// Shows or hides the object and every object under it.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActiveRecursively(state);
	}

	// A copy of the prefab placed as a child of the parent, at the parent's origin.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		if (prefab == null) throw new ArgumentException("The prefab to add is null");
		GameObject child = prefab.CloneHierarchy(parent == null ? null : parent.transform);
		child.name = prefab.name + "(Clone)";
		child.transform.localPosition = Vector3.zero;
		child.transform.localRotation = Quaternion.identity;
		child.transform.localScale = Vector3.one;
		Engine.OnInstantiated(child);
		return child;
	}

	// The first T on the object or one of its parents, or null.
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T found = t.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}
}
