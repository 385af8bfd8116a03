using UnityEngine;

public class AspectShifter : MonoBehaviour 
{
	private bool bShifted = false;
	private bool iPhone5Aspect = false;
	private bool iPadAspect = false;
	
	private Transform m_trans;
	private Vector3 m_basePos;
	
	/// <summary>
	/// Horizontal shift distance in local-space units.
	/// </summary>
	public float m_iPhone5Aspect = 100.0f;		//This default vals are phasing out...I don't want hardcoded numbers
	public float m_iPadAspect;
	
	// Use this for initialization
	void Start () 
	{
		// Check if iPad = 3:2 or 2:3 aspect
		if ( ((1.0d * Screen.width / Screen.height)==1.5) || 
			 ((1.0d * Screen.height / Screen.width)==1.5) )
		{
		}
		// Check if iPhone5 = 1136 pixels for width or height
		else if (((1.0d*Screen.height) == 1136 )||
				 ((1.0d*Screen.width) == 1136))
		{
			iPhone5Aspect = true;
			Debug.Log("iPhone5 Aspect = " + Screen.height);
		}
		else
		{
			iPadAspect = true;
			Debug.Log("iPad Aspect = " + Screen.height);
			iPhone5Aspect = true; // NOTE!! Third patch fix, dunno why??
		}
		
		m_trans = transform;
		m_basePos = m_trans.localPosition;
	}
	
	void OnEnable()
	{
		// Check if iPad = 3:2 or 2:3 aspect
		if ( ((1.0d * Screen.width / Screen.height)==1.5) || 
			 ((1.0d * Screen.height / Screen.width)==1.5) )
		{
		}
		// Check if iPhone5 = 1136 pixels for width or height
		else if ( ((1.0d * Screen.width / (Screen.height*1.0d))==1.775 ) || 
				  ((1.0d * Screen.height / (Screen.width*1.0d))== 0.563380281690140845070422535211))
		{
			iPhone5Aspect = true;
			Debug.Log("iPhone5 Aspect = " + Screen.height);
		}
		else
		{
			iPadAspect = true;
			Debug.Log("iPad Aspect = " + Screen.height);
		}
		iPhone5Aspect = true; // NOTE!! Third patch fix, dunno why??
		
		m_trans = transform;
		m_basePos = m_trans.localPosition;
	}
	
	/// <summary>
	/// Shifts once per lifetime. Re-enabling recaptures m_basePos at the shifted position, but
	/// bShifted stays set, so no second shift happens.
	/// </summary>
	void Update () 
	{
		if (!bShifted && iPhone5Aspect)
		{
			// The shift is measured from m_basePos. A positive x has the distance subtracted, and
			// any other x has it added. With a distance of 100, x 300 becomes 200 and x -300
			// becomes -200. An x of exactly 0 moves to 100.
			if (m_trans.localPosition.x > 0)
			{
				m_trans.localPosition =  m_basePos - Vector3.right * m_iPhone5Aspect; 
			}
			else
			{
				m_trans.localPosition =  m_basePos - Vector3.left * m_iPhone5Aspect; 
			}
			Debug.Log("iPhone5 SHIFTED");
			bShifted = true; 
		}
		if (!bShifted && iPadAspect)
		{
			if (m_trans.localPosition.x > 0)
			{
				m_trans.localPosition =  m_basePos - Vector3.right * m_iPadAspect; 
			}
			else
			{
				m_trans.localPosition =  m_basePos - Vector3.left * m_iPadAspect; 
			}
			Debug.Log("iPad SHIFTED");
			bShifted = true; 
		}
				
	}
}
