// Stand-in for the NGUI UI kit's panel, slider, input field and event listener: the panel keeps a
// target inside its clip area, the slider holds its value, and UIEventListener calls onClick when
// its object is clicked (NGUI's UICamera, here the host, sends OnClick to the tapped object).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// The clip area in the panel's own space: centre and size. With no size the panel clips to
	// the screen, centred on the panel.
	internal Vector2 clipCenter;
	internal Vector2 clipSize;

	// Moves the target's position back inside the clip area; returns whether it had to move.
	// The stand-in moves it at once either way (immediate only chooses NGUI's spring animation).
	public bool ConstrainTargetToBounds(Transform target, bool immediate)
	{
		if (target == null) return false;
		Vector2 size = clipSize;
		if (size.x <= 0f || size.y <= 0f) size = new Vector2(Screen.width, Screen.height);
		Vector3 local = transform.InverseTransformPoint(target.position);
		float x = Mathf.Clamp(local.x, clipCenter.x - size.x * 0.5f, clipCenter.x + size.x * 0.5f);
		float y = Mathf.Clamp(local.y, clipCenter.y - size.y * 0.5f, clipCenter.y + size.y * 0.5f);
		if (x == local.x && y == local.y) return false;
		target.position = transform.TransformPoint(new Vector3(x, y, local.z));
		return true;
	}
}

public class UISlider : MonoBehaviour
{
	private float m_value;

	// From 0 (empty) to 1 (full).
	public float sliderValue
	{
		get { return m_value; }
		set { m_value = Mathf.Clamp01(value); }
	}
}

public class UIInput : MonoBehaviour
{
	// The text colour while the field is being typed in.
	public Color activeColor = new Color(1f, 1f, 1f, 1f);
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	// The object's listener, added to it the first time it is asked for.
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = (UIEventListener)go.AddComponent(typeof(UIEventListener));
		return listener;
	}

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}
}
