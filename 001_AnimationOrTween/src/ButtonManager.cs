using UnityEngine;

public class ButtonManager : MonoBehaviour
{
	/// <summary>
	/// Order sets the index passed to callbacks; indices above 5 are gated by the purchase check.
	/// </summary>
	public buttonTarget[] m_Buttons;	// assign these manually through the inspector
	public GameObject BabyTarget;
	
	private buttonTarget m_bTarget;
	private int m_iButtonIndex = 0;
	private float m_BounceTimer = 0f;
	
	public delegate void ButtonHitCallbackType(int iButtonIndex);
	ButtonHitCallbackType m_fnButtonHitCallback;
	
	// allow objects to setup their callback and find out which button was pressed
	public void SetButtonHitCallback(ButtonHitCallbackType fnButtonHit)
	{
		m_fnButtonHitCallback = fnButtonHit;
	}
	public buttonTarget GetButtonTarget()
	{
		return m_bTarget;
	}
	public int GetButtonIndex()
	{
		return m_iButtonIndex;
	}
	
	
	/// <summary>
	/// Found lazily on first access; if several ButtonManagers exist, whichever FindObjectOfType
	/// returns wins.
	/// </summary>
	static private ButtonManager _instance = null;

	public static ButtonManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = (ButtonManager)FindObjectOfType(typeof(ButtonManager));
			
			return _instance;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// for testing purposes
		if(Input.GetMouseButton(0) == false)
			return;
		
		// create a ray from the camera
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit))
		{
			buttonTarget target = hit.transform.gameObject.GetComponent<buttonTarget>();
			if(target != null)
			{
				m_bTarget = target;

				// check which button you hit
				for(int i=0; i<m_Buttons.GetLength(0); i++)
				{
					if(m_Buttons[i] == target)
						m_iButtonIndex = i;
				}
				
				// hack: avoid rapidly clicking the buttons by sleeping a timer
				if(m_BounceTimer < 0.15f)
				{
					m_BounceTimer += Time.deltaTime;
					return;
				}
				m_BounceTimer = 0f;
				
				// check if the product was purchased
                if(m_iButtonIndex > 5 && InAppPurchasingManager.Instance.ProductPurchased(0) == false)
				{
					// call in app screen
                    InAppPurchasingManager.Instance.PurchaseIfNecessary(0);
				}
				else
				{
					// play the button's sound
					target.audio.Play();
				
					// send callback if provided, to whoever is listening
					if(m_fnButtonHitCallback != null)
						m_fnButtonHitCallback(m_iButtonIndex);
				}
			}
		}
	}
}
