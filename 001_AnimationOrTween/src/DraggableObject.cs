/*
 * Turns finger gestures into view and transform changes for one object with a collider. A drag
 * that starts on the collider swings the camera to look at a helper target moved by the dragged
 * world distance. A two-finger rotation spins the selected object about its local Z, and a pinch
 * scales it in proportion to finger separation. OnEnable resolves the camera and collider, then
 * Enable subscribes the handlers and creates the helper target. Disable unsubscribes, restores the
 * pose saved in Start and destroys that target, while FingerDown's selection gates rotation and
 * scaling.
 */
using UnityEngine;
using System.Linq;

/// Simple component to allow an object to be dragged freely on the screen
public class DraggableObject : MonoBehaviour
{	

	// Camera used to drag the object. If unspecified, it will default to the main camera
	public Camera m_camera;
	
	/// <summary>
	/// Saves the local pose that Reset restores. Unity runs OnEnable, and so Enable, before this,
	/// and until it runs these fields hold default zero values.
	/// </summary>
	void Start(){
		m_startPos = transform.localPosition;
		m_startRot = transform.localRotation;
		m_startScale = transform.localScale;
	}	
	
	/// <summary>
	/// World point under the finger when the drag began, taken at m_fixedDepth; DragMove measures
	/// finger travel against it.
	/// </summary>
	private Vector3 m_startPosWorld;
	private Vector2 m_startPosScreen;
	private Vector3 m_objectStartPos;
	
	private Collider m_col = null;
	
	/// <summary>
	/// Multiplied by Time.deltaTime to give DragMove's lerp fraction. At 60 fps that is 18 × 0.0167
	/// ≈ 0.3, so the 0.5 floor there takes over and the target covers half the remaining gap each
	/// call.
	/// </summary>
	public float dragSpeed = 18f;
	/// <summary>
	/// These three flags are read only in Enable, so changing them has no effect until Enable runs
	/// again.
	/// </summary>
	public bool moveEnabled = true;
	public bool rotateEnabled = true;
	public bool scaleEnabled = true;
	
	/// <summary>
	/// Ray length for starting a drag; FingerDown uses its own literal 100.
	/// </summary>
	private float m_testDist = 100f;
	
	private bool m_selected = false;
	private bool m_dragging = false;
	private bool m_scaling = false;
	private bool m_rotating = false;
	private bool m_cancelDrag = false;
	private Transform m_trans;
	private Transform m_camTrans;
	/// <summary>
	/// Camera-to-object distance set in Enable. It is the depth at which screen points become world
	/// points, so finger motion maps onto a plane at the object's distance, and also how far ahead
	/// of the camera the helper target sits.
	/// </summary>
	private float m_fixedDepth;
	private Vector3 m_pinchStartScale;
	/// <summary>
	/// Limits are compared with localScale.x only, and before the new scale is computed, so one
	/// step can land beyond them.
	/// </summary>
	private float maxScale = 2f;
	private float minScale = 0.2f;
	private Vector3 m_targetPosition;
	private float m_startSep;
		
	private Transform m_rotator = null;
	private Vector3 m_lookAtOffset;
	
	void LateUpdate(){
		
		// Debug
		if(Input.GetKeyDown(KeyCode.P)){
			Debug.Log("PinchStart");
			m_debugPinchTimer = 0;
			ScaleBegin(new Vector3( Screen.width/2 + 50,Screen.height/2 + 50,0),new Vector3( Screen.width/2 - 50 , Screen.height/2 - 50,0));
		}
		// Holding Up spreads the synthetic fingers by m_debugPinchTimer × m_debugPinchSpeed on
		// each axis. For example, after one second the separation grows from about 141 px
		// (100,100) to about 175 px (124,124), so the scale becomes 1.24 × the start. These calls
		// still pass ScaleMove's selection check, so a FingerDown must have selected the object
		// first.
		if(Input.GetKey(KeyCode.UpArrow)){
			Debug.Log("PinchUp");
			ScaleMove(new Vector3( Screen.width/2 + 50 + m_debugPinchTimer * m_debugPinchSpeed ,Screen.height/2 + 50 + (m_debugPinchTimer * m_debugPinchSpeed),0),new Vector3( Screen.width/2 - 50 - m_debugPinchTimer * m_debugPinchSpeed, Screen.height/2 - 50 - (m_debugPinchTimer * m_debugPinchSpeed),0), 2 * m_debugPinchSpeed);
			m_debugPinchTimer += Time.deltaTime;
		}else if(Input.GetKey(KeyCode.DownArrow)){
			Debug.Log("PinchDown");
			ScaleMove(new Vector3( Screen.width/2 + 50 + m_debugPinchTimer * m_debugPinchSpeed ,Screen.height/2 + 50 + (m_debugPinchTimer * m_debugPinchSpeed) ,0),new Vector3( Screen.width/2 - 50 - m_debugPinchTimer * m_debugPinchSpeed, Screen.height/2 - 50 - (m_debugPinchTimer * m_debugPinchSpeed),0), -2 * m_debugPinchSpeed);
			m_debugPinchTimer -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Camera and collider must be resolved before Enable, which reads m_camTrans and m_trans. If
	/// none is assigned and no camera is tagged main, m_camera stays null and the next access
	/// throws.
	/// </summary>
	void OnEnable(){
		if (m_camera == null)
		{
			m_camera = Camera.main;
		}
		
		m_camTrans = m_camera.transform;
		
		m_trans = transform;
		
		// Compared against raycast hits in DragBegin and FingerDown; without a collider, drags and
		// selection never start.
		m_col = collider;
		
		m_targetPosition = m_trans.position;
		
		Enable();
	}
	
	
	
	/// <summary>
	/// Starts a drag only when the first hit within m_testDist is this object's collider. It
	/// records the world point under the finger and re-centres the helper target straight ahead of
	/// the camera, so DragMove's offsets are measured from the current view.
	/// </summary>
	void DragBegin(Vector2 fingerPos, Vector2 startPos)
	{
		Ray cameraRay = m_camera.ScreenPointToRay(startPos); 
 
        RaycastHit hitInfo = new RaycastHit();
		
	
 
        if( Physics.Raycast( cameraRay, out hitInfo, m_testDist) ) {
			if (hitInfo.collider == m_col){
				m_dragging = true;
				m_startPosScreen = startPos;
				m_startPosWorld = m_camera.ScreenToWorldPoint(new Vector3(startPos.x,startPos.y,m_fixedDepth));
				m_objectStartPos = m_trans.position;
				
				m_cameraTarget.position = m_camTrans.position + m_camTrans.forward * m_fixedDepth;
				m_camTargetPosition = m_cameraTarget.position;
				m_camTargetStart = m_cameraTarget.position;
			}
		}
	}
	
	/// <summary>
	/// Places the helper target opposite to the finger's world travel since the drag began, then
	/// turns the camera to face it. For example, a finger point moved 0.5 units right puts the
	/// target 0.5 units left of its start.
	/// </summary>
	void DragMove (Vector2 fingerPos, Vector2 delta){
		if (m_dragging){
			Vector3 endPosScreen = new Vector3(fingerPos.x, fingerPos.y, m_fixedDepth);
			Vector3 endPosWorld = m_camera.ScreenToWorldPoint(endPosScreen);

			// Show dragged distance as an offset from the object's starting position, for correct rotation
			m_camTargetPosition = m_camTargetStart - (endPosWorld - m_startPosWorld);
			
			// Lerping is probably not necessary when being very accurate with drags
			if(m_cameraTarget != null){
				m_cameraTarget.position = Vector3.Lerp(m_cameraTarget.position,m_camTargetPosition, Mathf.Max(.5f,Time.deltaTime * dragSpeed));
				m_camera.transform.LookAt(m_cameraTarget.position);
			}
		}
	}

	/// <summary>
	/// Applies the negated angle delta about the object's local Z, only while selected; the finger
	/// positions are not used.
	/// </summary>
	void RotateMove(Vector2 fingerPos1, Vector2 fingerPos2, float rotationAngleDelta){
		if (m_selected){
			m_trans.Rotate(0,0, -rotationAngleDelta);
		}
	}
	
	/// <summary>
	/// The camera and helper target stay where the drag left them; only Reset returns them.
	/// </summary>
	void DragEnd(Vector2 fingerPos){
		m_dragging = false;
	}
	
	/// <summary>
	/// Captures the scale and finger separation that every later step is measured from, so the
	/// result tracks the total pinch rather than accumulating steps.
	/// </summary>
	void ScaleBegin(Vector2 fingerPos1, Vector2 fingerPos2)
	{
		m_pinchStartScale = m_trans.localScale;

		m_startSep = (fingerPos1 - fingerPos2).magnitude;
	}
	
	
	void ScaleMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		// A zero start separation, with both fingers on one point, would divide by zero, so such
		// pinches never scale.
		if(m_selected && m_startSep != 0)
		{
			// The sign of delta only picks which limit is checked; the amount comes from the
			// separation. Example: start scale 1, start separation 100 px and current separation
			// 150 px give a scale of 1.5 on all axes.
			if ((delta < 0 && m_trans.localScale.x > minScale) || (delta > 0 && m_trans.localScale.x < maxScale)){
				float separation = (fingerPos1 - fingerPos2).magnitude;
				m_trans.localScale = (m_pinchStartScale * separation) / m_startSep;
			}
		}
	}
	
	void ScaleEnd (Vector2 fingerPos1, Vector2 fingerPos2)
	{
	}
		
	
	/// <summary>
	/// Selects on a first hit within 100 units on this collider, and deselects on any other hit or
	/// a miss, so a tap elsewhere drops the selection.
	/// </summary>
	void FingerDown(int fingerIndex, Vector2 fingerPos)
	{		
        Ray cameraRay = m_camera.ScreenPointToRay(fingerPos); 
 
        RaycastHit hitInfo = new RaycastHit();
 
        if( Physics.Raycast( cameraRay, out hitInfo, 100) ) {
            if ( hitInfo.collider == m_col)
			{
				m_selected = true;

			} else {	// Deselect 
				m_selected = false;
			}
		} else {
			m_selected = false;
		}
	}
	
	/// <summary>
	/// Helper target position when the current drag began, set in DragBegin.
	/// </summary>
	private Vector3 m_camTargetStart;
	private Vector3 m_camTargetPosition;
	/// <summary>
	/// Helper position from Enable, which Reset returns the camera to.
	/// </summary>
	private Vector3 m_camTargetReset;
	private Matrix4x4 m_cameraMatrix;
	/// <summary>
	/// Each call adds the handlers again and creates another helper object, so calls need to pair
	/// with Disable. It also requires a SmoothFollow on the main camera, clearing its target and
	/// disabling it.
	/// </summary>
	public void Enable(){ 
		m_lookAtOffset = new Vector3(0, (m_trans.position + m_trans.forward - m_camera.transform.position).y, 0);
		
		FingerGestures.OnFingerDown += FingerDown;
			
		if(moveEnabled){
			FingerGestures.OnDragBegin += DragBegin;
			FingerGestures.OnDragMove += DragMove;
			FingerGestures.OnDragEnd += DragEnd;
		}
		
		if(rotateEnabled){
			FingerGestures.OnRotationMove += RotateMove;
		}
		
		if(scaleEnabled){
			FingerGestures.OnPinchBegin += ScaleBegin;
			FingerGestures.OnPinchMove += ScaleMove;
			FingerGestures.OnPinchEnd += ScaleEnd;
		}
		
		
		
		// Measured once here; later movement of the object or the camera does not update it.
		m_fixedDepth = (m_camTrans.position - m_trans.position).magnitude;
		
		m_cameraTarget = new GameObject("CamTarget").transform;
		
		m_cameraTarget.position = m_camTrans.position + m_camTrans.forward * m_fixedDepth;
		
		m_camTargetPosition = m_cameraTarget.position;
		m_camTargetReset = m_camTargetPosition;
		
		
		Camera.main.GetComponent<SmoothFollow>().target = null;
		Camera.main.GetComponent<SmoothFollow>().enabled = false;
	}
		
	public void CancelDrag(){		// Used if scaling is interrupted
		m_dragging = false;
	}
	
	Transform m_cameraTarget;
	
	/// <summary>
	/// Removes every handler whatever the flags were, since removing a handler that was never added
	/// does nothing for C# events. Reset must run before the helper is destroyed because it moves
	/// that helper and aims the camera at it.
	/// </summary>
	public void Disable(){
		FingerGestures.OnFingerDown -= FingerDown;
			
		
		FingerGestures.OnDragBegin -= DragBegin;
		FingerGestures.OnDragMove -= DragMove;
		FingerGestures.OnDragEnd -= DragEnd;
		
		FingerGestures.OnRotationMove -= RotateMove;
		
		FingerGestures.OnPinchBegin -= ScaleBegin;
		FingerGestures.OnPinchMove -= ScaleMove;
		FingerGestures.OnPinchEnd -= ScaleEnd;
		
		Reset();
		Destroy(m_cameraTarget.gameObject);
	}
	
	
	private Vector3 m_startPos;
	private Quaternion m_startRot;
	private Vector3 m_startScale;
	
	/// <summary>
	/// Undoes drags, rotation and pinches by restoring the local pose from Start and the helper
	/// position from Enable, then re-aiming the camera.
	/// </summary>
	public void Reset(){
		Debug.Log("Reseting");
		m_trans.localPosition = m_startPos;
		
		m_trans.localRotation = m_startRot;
		m_trans.localScale = m_startScale;
		
		m_targetPosition = m_trans.position;
		m_cameraTarget.position = m_camTargetPosition = m_camTargetReset;
		m_camera.transform.LookAt(m_cameraTarget);
	}
	
	/// <summary>
	/// Unity calls this when the component is disabled or destroyed, so both unsubscribe and reset.
	/// </summary>
	void OnDisable(){
		Disable();
		m_dragging = false;
	}
	
	/// <summary>
	/// Counter raised and lowered by the Up and Down keys; multiplied by m_debugPinchSpeed it gives
	/// each synthetic finger's pixel offset.
	/// </summary>
	private float m_debugPinchTimer = 0;
	private float m_debugPinchSpeed = 12;
	

}
