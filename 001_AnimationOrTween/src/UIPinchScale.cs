/*
 * Scales target in proportion to how far two fingers have spread since the pinch began. The
 * FingerGestures handlers act only after Subscribe sets m_bActive, and Start falls back to this
 * object's transform.
 */
using UnityEngine;

public class UIPinchScale : MonoBehaviour {
	
	public Transform target;		// transform to scale, if null then current transform is used

	Vector3 m_pinchStartScale;		// starting pinch scale
	float m_startSep;				// starting finger separation
	bool m_bActive; 				// subscribed or not
	float minScale = 0.2f;
	float maxScale = 5f;
	
	// handlers
	void PinchStart( Vector2 fingerPos1, Vector2 fingerPos2 )
	{
		if( !m_bActive ) return;
		
		m_pinchStartScale = target.localScale ;
		m_startSep = ( fingerPos1 - fingerPos2 ).magnitude;
	}

	void PinchMove( Vector2 fingerPos1, Vector2 fingerPos2, float delta )
	{
		if( !m_bActive ) return;
		
		// Zero start separation would make the ratio divide by zero.
		if( m_startSep != 0.0f )
		{
			// The scale limits only decide whether a move is applied. They do not clamp the
			// result.
			if((delta < 0 && target.localScale.x > minScale)  || (delta >0 && target.localScale.x<maxScale)) 
			{
				float newSep = ( fingerPos1 - fingerPos2 ).magnitude;
			
				// Example: start scale 1, fingers 100 then 150 apart gives scale 1.5.
				target.localScale = m_pinchStartScale * newSep / m_startSep;
			}
		}
	}

	#region IGestureReceiver implementation
	
	public void Subscribe()
	{
		m_bActive = true;
		FingerGestures.OnPinchBegin += PinchStart;
		FingerGestures.OnPinchMove += PinchMove;
	}

	public void Unsubscribe()
	{
		m_bActive = false;
		FingerGestures.OnPinchBegin -= PinchStart;
		FingerGestures.OnPinchMove -= PinchMove;
	}
	#endregion
	void Start()
	{
		if( target == null )
			target = transform;
	}

    void OnDisable()
    {
        Unsubscribe();
    }

    void OnDestroy()
    {
        Unsubscribe();
    }

    void Update()
    {
        
    }
}
