/*
 * Keeps m_CharacterTarget cycling through idle clips picked at random: one starts on enable, and
 * each time the timer passes the current clip's length another is crossfaded in over 0.01 seconds.
 */
using UnityEngine;

public class RandomAnim : MonoBehaviour {
	
	public GameObject m_CharacterTarget;
	
	
	public AnimationClip[] m_animClipIdle;
	
	private int idleAnimToPlay;
	
	private float idleTimer = 0.0f;
	private float m_idleLength = 1.5f;
	
	void OnEnable() {
		playNewRandomIdle();
	}
	// Update is called once per frame
	void Update () {
				
		if(idleTimer > m_animClipIdle[idleAnimToPlay].length) {
			playNewRandomIdle();
			idleTimer = 0.0f;
		}
		idleTimer += Time.deltaTime;
	}
	
	void playNewRandomIdle() {
		idleAnimToPlay = Random.Range(0, m_animClipIdle.Length);
		m_CharacterTarget.animation.CrossFade (m_animClipIdle[idleAnimToPlay].name, 0.01f);
	}
}
