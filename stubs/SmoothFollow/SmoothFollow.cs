// Stand-in for the engine's standard-assets SmoothFollow camera script: after everything has
// moved each frame (LateUpdate) the object eases round behind the target, at `distance` from it
// on the ground plane and `height` above it, and looks at it.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;

	// Inspector settings the game leaves as they are.
	[SerializeField] private float height = 5f;
	[SerializeField] private float heightDamping = 2f;
	[SerializeField] private float rotationDamping = 3f;

	void LateUpdate()
	{
		if (target == null) return;

		float wantedAngle = target.rotation.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		float angle = transform.rotation.eulerAngles.y;
		float currentHeight = transform.position.y;

		angle = LerpAngle(angle, wantedAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		Vector3 behind = Quaternion.Euler(new Vector3(0f, angle, 0f)) * Vector3.forward;
		Vector3 position = target.position - behind * distance;
		position.y = currentHeight;
		transform.position = position;
		transform.LookAt(target);
	}

	// Eases between two angles in degrees the short way round.
	private static float LerpAngle(float from, float to, float t)
	{
		float delta = (to - from) % 360f;
		if (delta > 180f) delta -= 360f;
		if (delta < -180f) delta += 360f;
		return from + delta * Mathf.Clamp(t, 0f, 1f);
	}
}
