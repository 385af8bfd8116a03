using UnityEngine;

public class AspectScaler : MonoBehaviour 
{
	
	private bool bShifted = false;
	private bool iPhone5Aspect = false;
	private bool iPadAspect = false;
	
	private Transform m_trans;
	private Vector3 m_basePos;
	
	public Vector3 m_iPhone5Scale;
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
		}
		iPhone5Aspect = true; // NOTE!! Second to last patch fix, dunno why??
		
		m_trans = transform;
		m_basePos = m_trans.localPosition;
		
	}
	/// <summary>
	/// OnEnable runs before Start and again on each re-enable, and both reset m_basePos.
	/// </summary>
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
		iPhone5Aspect = true; // NOTE!! Second to last patch fix, dunno why??
		
		m_trans = transform;
		m_basePos = m_trans.localPosition;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// bShifted is never reset, so the scale is applied on the first Update only, even across a
		// disable and enable.
		if (!bShifted && iPhone5Aspect)
		{
			// The scale is replaced, not multiplied with the object's own scale.
			m_trans.localScale = m_iPhone5Scale; 
			Debug.Log("iPhone5 Scaled");
			bShifted = true; 
		}
		// The iPad case only marks the object as done and changes no scale.
		if (!bShifted && iPadAspect)
		{
			Debug.Log("iPad SHIFTED");
			bShifted = true;
		}
				
	}
}
