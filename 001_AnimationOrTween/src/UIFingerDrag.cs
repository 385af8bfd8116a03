/*
 * Moves a UI transform with finger drags once Subscribe hooks it to FingerGestures' global drag
 * events; Unsubscribe removes those handlers. Each move adds twice the drag delta to the local
 * position, and at drag end a panel given by SetPanel pulls the target back within its bounds.
 * Start makes this transform the target when none is set.
 */
using UnityEngine;

public class UIFingerDrag : MonoBehaviour {
	public Transform target;
		
	UIPanel m_panel;
	private Vector2 m_startFingerPos;
	private Vector3 m_startPos;
	
	#region FingerGesture
	void DragStart(Vector2 fingerPos, Vector2 startPos) {
		m_startPos = target.localPosition;
		m_startFingerPos = startPos;
	}
	
	/// <summary>
	/// Doubles the delta, e.g. a delta of (3,-1) moves the target by (6,-2,0).
	/// </summary>
	void DragMove(Vector2 fingerPos, Vector2 delta) {
		Vector3 newDelta = 2 * new Vector3(delta.x, delta.y, 0);
		target.localPosition += newDelta;
	}
	
	void DragEnd(Vector2 fingerPos) {
		if (m_panel != null) {
			m_panel.ConstrainTargetToBounds(target, false);
		}
	}
	
	public void Subscribe() {
		FingerGestures.OnDragBegin += DragStart;
		FingerGestures.OnDragMove += DragMove;
		FingerGestures.OnDragEnd += DragEnd;
	}
	
	public void Unsubscribe() {
		FingerGestures.OnDragBegin -= DragStart;
		FingerGestures.OnDragMove -= DragMove;
		FingerGestures.OnDragEnd -= DragEnd;
	}
	#endregion
	
	public void SetPanel(UIPanel panel) {
		m_panel = panel;
	}
	
	void Start () {
		if(target == null) {
			target = transform;
		}		
	}
}
