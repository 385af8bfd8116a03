using UnityEngine;

public class UI_PinchRotate : MonoBehaviour {
	
	public Transform target;				// if not set rotation is applied to the object this component is attached to

	bool m_bActive; 						// subscribed or not

	#region handlers
	/// <summary>
	/// Empty; it exists only so Subscribe and Unsubscribe have a matching begin handler.
	/// </summary>
	void RotateStart( Vector2 fingerPos1, Vector2 fingerPos2 )
	{
		
	}

	void RotateMove( Vector2 fingerPos1, Vector2 fingerPos2, float rotationAngleDelta )
	{
		if( !m_bActive ) return;
		// The delta is added on each move, turning the target about its local z axis.
		target.Rotate(0, 0, rotationAngleDelta);
	}

	void RotateEnd( Vector2 fingerPos1, Vector2 fingerPos2, float totalRotation )
	{
		
	}
	#endregion

	#region IGestureReceiver implementation
	
	// Does nothing when already subscribed, so each turn is added once.
	public void Subscribe()
	{
		if( m_bActive ) return;
		m_bActive = true;
		FingerGestures.OnRotationBegin += RotateStart;
		FingerGestures.OnRotationMove += RotateMove;
		FingerGestures.OnRotationEnd += RotateEnd;
	}

	public void Unsubscribe()
	{
		m_bActive = false;
		FingerGestures.OnRotationBegin -= RotateStart;
		FingerGestures.OnRotationMove -= RotateMove;
		FingerGestures.OnRotationEnd -= RotateEnd;
	}
	#endregion
	void Start()
	{
		if( target == null )
			target = transform;
	}

    /// <summary>
    /// Subscription follows enable state, so a disabled object gets no rotation events.
    /// </summary>
    void OnEnable()
    {
        Subscribe();
    }

    void OnDisable()
    {
        Unsubscribe();
    }

    void OnDestroy()
    {
        // Unsubscribing again after OnDisable is harmless, because removing a handler that is not
        // attached does nothing.
        Unsubscribe();
    }

    void Update()
    {
        
    }
}
