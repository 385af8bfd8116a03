using UnityEngine;

/// <summary>
/// Places a quad at a fixed height above the parent every frame and faces it straight down; the
/// parent must not be null.
/// </summary>
public class BlobShadowController : MonoBehaviour
{
	
	void Update ()
	{
		// write a quad to the floor to make the blob shadow effect
		transform.position = transform.parent.position + Vector3.up * 8.246965f;
		// LookRotation with -up as forward points the quad at the floor, and using the parent's
		// forward as its up makes it turn with the parent's heading.
		transform.rotation = Quaternion.LookRotation(-Vector3.up, transform.parent.forward);
	}
}
