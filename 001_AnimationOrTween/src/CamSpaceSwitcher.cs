using UnityEngine;

/// <summary>
/// I've laid this all out so that it can all be assigned in the inspector
/// </summary>
public class CamSpaceSwitcher : MonoBehaviour
{
	public Camera m_sourceCam;		// the camera we are converting camera space from
	public Camera m_destCam;		// the camera we are asigning our conversion to

	public Transform m_source;		// the guy whose position we are conterting
	public Transform m_target;		// the guy getting our converted position
	
	public float m_depth = 1f;
	
	void Start()
	{
		// if they haven't assigned our camera by then, use the first camera available
		if(m_destCam == null)
			m_destCam = Camera.main;
	}
	
	// convert camera space and position it accordingly
	void Update ()
	{
		// Looked up once from the source's parents, so the source must sit under a camera or this
		// returns null.
		if(m_sourceCam == null)
			m_sourceCam = NGUITools.FindInParents<Camera>(m_source.gameObject);
		
		// first convert to screen point in source camera
		Vector3 screenPt = m_sourceCam.WorldToScreenPoint(m_source.position);
		// The z from the source camera is dropped and replaced by m_depth, so the target sits at a
		// fixed distance in front of the destination camera.
		Vector3 screenPtProj = new Vector3(screenPt.x, screenPt.y, m_depth);
		
		// then convert back to world point in destination camera
		Vector3 perspPos = m_destCam.ScreenToWorldPoint(screenPtProj);
		m_target.position = perspPos;
		// Faces the destination camera first, then adds the source's local rotation on top, so the
		// order of these two lines matters.
		m_target.rotation = m_destCam.transform.rotation;
		m_target.localEulerAngles += m_source.localEulerAngles;
	}
}
