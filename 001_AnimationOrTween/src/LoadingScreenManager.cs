/*
 * Lazily found singleton that shows or hides one loading-screen object and does nothing when none
 * is assigned.
 */
using UnityEngine;

public class LoadingScreenManager : MonoBehaviour {
	private static LoadingScreenManager m_instance;
	
	public GameObject m_goLoadingScreen;
	
    /// <summary>
    /// The singleton instance of this class.
    /// </summary>
    public static LoadingScreenManager Instance {
        get
        {
            // The scene is searched on each access until an instance exists.
            if (m_instance == null) {
                m_instance = FindObjectOfType(typeof (LoadingScreenManager)) as LoadingScreenManager;
            }
 
            return m_instance;
        }
    }
	
	public void SetLoadingScreenActive(bool bActive)
	{
		if (m_goLoadingScreen != null)
		{
			m_goLoadingScreen.SetActive(bActive);
		}
	}
}
