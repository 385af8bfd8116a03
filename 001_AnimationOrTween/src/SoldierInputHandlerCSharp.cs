/*
 * Each frame reads the movement axes, turns them into a heading and a speed, and pushes both to a
 * SoldierSL_GameController on this object or its children. Button presses are mapped to a jump, a
 * fire trigger and starting or stopping the arms state machine. OnGUI prints the current values.
 */
using UnityEngine;

public class SoldierInputHandlerCSharp : MonoBehaviour {
	
	private float m_fDirection;
	private float m_fSpeed;
	
	private Vector2 m_oAxis = Vector2.zero;
	
	public void Update () {
		// Each axis lies in -1..1, so the speed can reach about 1.41 on a diagonal.
		m_oAxis = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
		
		m_fDirection = GetDirectionFromAxis(m_oAxis);
		m_fSpeed = m_oAxis.magnitude;

		// The controller is looked up every frame. If none is found, no input is sent on, but the
		// fields are still updated for OnGUI.
		SoldierSL_GameController gameController = gameObject.GetComponentInChildren<SoldierSL_GameController>();
		if (gameController != null)
		{
			gameController.Direction = m_fDirection;
			gameController.Speed = m_fSpeed;
			
			// Only one button press is handled per frame, checked in this order; a Fire3 release
			// is always handled.
			if (Input.GetButtonDown("Fire1"))
			{
				gameController.Transition_MainSM_JumpState();
			}
			else if (Input.GetButtonDown("Fire2"))
			{
				gameObject.SendMessage("Trigger", "StartFire");
			}
			else if (Input.GetButtonDown("Fire3"))
			{
				gameController.Start_ArmsSM(0.25f);
			}
			if (Input.GetButtonUp("Fire3"))
			{
				gameController.Stop_ArmsSM(0.25f);
			}
		}
	}
	
	void OnGUI () {
		GUILayout.BeginVertical();
		GUILayout.Label(" C-SHARP");
		GUILayout.Label("\tPosition = " + transform.position);
		GUILayout.Label("\tAxis (Xbox Left Stick) = " + m_oAxis.ToString());
		GUILayout.Label("\t\tDirection = " + m_fDirection.ToString());
		GUILayout.Label("\t\tSpeed = " + m_fSpeed.ToString());
		GUILayout.Label("\tJump (Xbox A Button, Must be Running) = " + Input.GetButton("Fire1").ToString());
		GUILayout.Label("\tSingle Fire (Xbox B Button, Must be Idle) = " + Input.GetButton("Fire2").ToString());
		GUILayout.Label("\tAuto Fire (Xbox X Button) = " + Input.GetButton("Fire3").ToString());
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Returns a heading in degrees measured clockwise from straight up. (0,1) gives 0, (1,0) gives
	/// 90, (-1,0) gives -90 and (0,-1) gives 180, so results fall in (-180, 180].
	/// </summary>
	public float GetDirectionFromAxis(Vector2 axis)
	{
		if (axis == Vector2.zero)
		{
			return 0f;
		}
		
		axis.Normalize();
		
		// After the swap, x/y is vertical over horizontal. When the horizontal input is 0, this
		// divides by zero; Atan of ±infinity is ±π/2, which still yields 0 or 180.
		float temp = axis.x;
		axis.x = axis.y;
		axis.y = temp;
		
		float angle = Mathf.PI - (Mathf.Atan(axis.x / axis.y) + (Mathf.PI * 0.5f));
		
		// Here y holds the original horizontal input, so left-hand inputs are shifted by -π. For
		// example, (-1,-1) gives π/4 before this step and -3π/4 (-135°) after it.
		if (axis.y < 0f)
		{
			angle -= Mathf.PI;
		}
		
		return Mathf.Rad2Deg * angle;
	}
}
