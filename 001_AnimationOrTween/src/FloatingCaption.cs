/*
 * Drives one on-screen caption. It registers with PhotoUI as the selected caption on start and on
 * click, shows its icons and enables pinch scaling and rotation only while selected, and cycles
 * its label colour. Select is deferred from OnEnable to the next Update.
 */
using UnityEngine;

public class FloatingCaption : MonoBehaviour {

	// Use this for initialization
	void Start () {
        PhotoUI.Instance.SelectCaption(gameObject);
		SetColor();
	}
	
	// Update is called once per frame
	void Update () {
		// Re-applies the stored selection once after each enable, so the icons and pinch
		// subscriptions match m_selected.
		if (m_bSetSelected){
			Select(m_selected);
			m_bSetSelected = false;
		}
	}
    public UILabel label;
    public GameObject icons;
    public Color[] colors;
    private bool m_selected = false;
    private bool m_bSetSelected = false;
    private int m_colorIndex = 0;

    void OnClick() {
        PhotoUI.Instance.SelectCaption(gameObject);
    }
    void Close() {
        // Pinch handlers are released before PhotoUI removes the caption.
        EnablePinchControls(false);
        PhotoUI.Instance.RemoveCaption(gameObject);
    }
    void CycleColor() {
        // Wraps around: with three colours the index runs 0, 1, 2, 0.
        m_colorIndex = (m_colorIndex + 1) % colors.Length;
        SetColor();
    }
    void SetColor() {
        Color c = colors[m_colorIndex];
        // Alpha is forced to 1, so the caption is opaque whatever the palette entry holds.
        c.a = 1;
        label.color = c;
        icons.GetComponentInChildren<UIInput>().activeColor = label.color;
    }
    void EnablePinchControls(bool pinch) {
        if (pinch) 
		{
			gameObject.GetComponent<UIPinchScale>().Subscribe();
			gameObject.GetComponent<UI_PinchRotate>().Subscribe();
		} else {
			gameObject.GetComponent<UIPinchScale>().Unsubscribe();
			gameObject.GetComponent<UI_PinchRotate>().Unsubscribe();
		}
    }
    public void Select(bool selected) {
        m_selected = selected;
		
        NGUITools.SetActive(icons, m_selected);

        EnablePinchControls(m_selected);
    }
	
	void OnEnable(){
		m_bSetSelected = true;
	}
}
