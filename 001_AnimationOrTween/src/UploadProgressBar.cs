/*
 * Drives an upload slider and stays hidden until SetProgress is called. Start hides it.
 */
using UnityEngine;

public class UploadProgressBar : MonoBehaviour {
    public UISlider slider;
    bool m_bHidden = false;

    public void SetProgress(float p)
    {
        // Reactivates only when hidden. SetProgress takes a fraction, so 45 percent arrives as
        // 0.45.
        if(m_bHidden)
        {
            m_bHidden = false;
            gameObject.SetActiveRecursively(true);
        }
        slider.sliderValue = p;
    }

    public void Hide()
    {
        slider.sliderValue = 0;
        m_bHidden = true;
        gameObject.SetActiveRecursively(false);
    }

	// Use this for initialization
	void Start () {
        Hide();
	}
	
}
