/*
 * Polls AdManager every frame and moves this object down by the ad height while ads are showing,
 * then back to its starting local position when they stop. bShifted makes sure the position is
 * written only when the ad state changes. The base position is captured in Start, so the object
 * must be in its unshifted place at that point.
 */
using UnityEngine;

public class AdShifter : MonoBehaviour {
    //==========================================================================
    // CONSTANTS
    //==========================================================================

    const float m_adHeight = 192;

    //==========================================================================
    // MEMBER VARIABLES
    //==========================================================================

    bool bShifted = false;

    Transform m_trans;

    Vector3 m_basePos;

    //==========================================================================
    // MEMBER METHODS
    //==========================================================================
    protected void Start () {
        m_trans = transform;

        m_basePos = m_trans.localPosition;
    }

    //--------------------------------------------------------------------------
    // Update
    //--------------------------------------------------------------------------
    protected void Update () {
        if (!bShifted && AdManager.Instance.ShowingAds) {
            // For example, a base of (0, 100, 0) becomes (0, -92, 0), which is 192 units down in
            // local space.
            m_trans.localPosition = m_basePos - (Vector3.up * m_adHeight);
            bShifted = true;
        }
        // This runs right after the first check, but a shift made this frame is never undone in
        // the same frame, because ShowingAds is still true.
        if (bShifted && !AdManager.Instance.ShowingAds) {
            m_trans.localPosition = m_basePos;
            bShifted = false;
        }    
    }
}
