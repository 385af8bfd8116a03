using UnityEngine;

public class DeselectCaptions : MonoBehaviour 
{
	private Camera m_cam;
	private Collider m_col;
	private RaycastHit m_hit;
	
	// manually deselect the text bubble when we tap elsewhere (testing purposes)
	void FingerDown(int fingerIndex, Vector2 fingerPos)
	{
		Ray ray = m_cam.ScreenPointToRay(fingerPos);
		// Hits beyond 100 units are ignored, so the collider must lie within that range of the
		// camera.
		if(Physics.Raycast(ray, out m_hit, 100f))
		{
			if(m_hit.collider == m_col)
			{
				PhotoUI.Instance.SelectCaption(null);
			}
		}
	}
	
	void OnEnable()
	{
		if(m_cam == null)
			m_cam = Camera.main;
		
		if(m_col == null)
			m_col = collider;
		
		// reset hit
		m_hit = new RaycastHit();
		
		// event callback
		FingerGestures.OnFingerDown += FingerDown;
	}
	
	void OnDisable()
	{
		FingerGestures.OnFingerDown -= FingerDown;
	}
}
