using UnityEngine;

/// <summary>
/// The "Main" and "Arms" machine names and the state names below are plain string keys into the
/// SageController. Renaming a machine or state in the library asset needs the same rename in every
/// string here, including the registrations in Start.
/// </summary>
[AddComponentMenu("Sage/Game/Base/SoldierSL_BaseController")]
public class SoldierSL_BaseController : SageController
{
#region float Direction
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Gets or sets the value of the global variable "Direction"
/// </summary>
///-------------------------------------------------------------------------------------------------
	public virtual float Direction
	{
		// The value lives in the controller's "Direction" variable rather than in a field. The
		// input handler overwrites it every frame with the heading from GetDirectionFromAxis.
		get
		{
			return base.GetFloat("Direction");
		}
		set
		{
			base.SetFloat("Direction", value);
		}
	}
#endregion //float Direction
	
#region float Speed
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Gets or sets the value of the global variable "Speed"
/// </summary>
///-------------------------------------------------------------------------------------------------
	public virtual float Speed
	{
		// The input handler writes the stick vector's magnitude here every frame. A centred stick
		// gives 0 and full tilt along one axis gives 1. Because each GetAxis value lies in -1..1,
		// a full diagonal can reach about 1.41.
		get
		{
			return base.GetFloat("Speed");
		}
		set
		{
			base.SetFloat("Speed", value);
		}
	}
#endregion //float Speed

#region Arms State Machine
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Gets whether the "Arms" state machine is active.
/// </summary>
/// <returns>
/// [bool] If true, the "Arms" state machine is active.
/// </returns>
///-------------------------------------------------------------------------------------------------
	public bool Is_ArmsSM_Active()
	{
		// Arms is a separate machine with its own current state, so it can run while Main stays in
		// whatever state it is in.
		return base.IsStateMachineActive("Arms");
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Gets the current state of the "Arms" state machine.
/// </summary>
/// <returns>
/// [string] The name of the current state in the "Arms" state machine.
/// </returns>
///-------------------------------------------------------------------------------------------------
	public string Get_ArmsSM_CurrentState()
	{
		return base.GetStateMachineCurrentState("Arms");
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Starts the "Arms" state machine.
/// </summary>
/// <param name="transitionTime">[float] The transition time, in seconds, to the first state in the "Arms" state machine.</param>
///-------------------------------------------------------------------------------------------------
	public void Start_ArmsSM(float transitionTime)
	{
		// The input handler starts this on Fire3 down and stops it on Fire3 up, both with 0.25 s,
		// so auto fire lasts while the button is held.
		base.StartStateMachine("Arms", transitionTime);
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Stop the "Arms" state machine.
/// </summary>
/// <param name="transitionTime">[float] The transition time, in seconds, to exit the current state and stop the state machine. <param>
///-------------------------------------------------------------------------------------------------
	public void Stop_ArmsSM(float transitionTime)
	{
		base.StopStateMachine("Arms", transitionTime);
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Manually transitions the "Arms" state machine to its "Fire" state.
/// This transition is limited by the transition-in constraints of the "Fire" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	public void Transition_ArmsSM_FireState()
	{
		base.TransistionToState("Arms", "Fire");
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Forces the "Arms" state machine to its "Fire" state, exiting the current state as if there
/// was no Transition-Out constraint, and entering "Fire" as if there was no Transition-In constraint.
/// If the "Arms" state machine is active, this method acts as a rapid fire transition.
/// If the "Arms" state machine is inactive, this method starts the state machine in the "Fire" state.
/// </summary>
/// <param name="transitionTime">[float] The transition time, in seconds, to the "Fire" state.<param>
///-------------------------------------------------------------------------------------------------
	public void Force_ArmsSM_FireState(float transitionTime)
	{
		base.ForceState("Arms", "Fire", transitionTime);
	}

///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Arms" state machine enters its "Fire" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_ArmsSM_FireState_Entered()
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called every [Update] while the "Arms" state machine is its "Fire" state.
/// </summary>
/// <param name="deltaTime">[float] The number of seconds since the previous update.</param>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_ArmsSM_FireState_Updated(float deltaTime)
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Arms" state machine exits its "Fire" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_ArmsSM_FireState_Exited()
	{
		
	}

#endregion //Arms State Machine



#region Main State Machine
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Gets whether the "Main" state machine is active.
/// </summary>
/// <returns>
/// [bool] If true, the "Main" state machine is active.
/// </returns>
///-------------------------------------------------------------------------------------------------
	public bool Is_MainSM_Active()
	{
		return base.IsStateMachineActive("Main");
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Gets the current state of the "Main" state machine.
/// </summary>
/// <returns>
/// [string] The name of the current state in the "Main" state machine.
/// </returns>
///-------------------------------------------------------------------------------------------------
	public string Get_MainSM_CurrentState()
	{
		return base.GetStateMachineCurrentState("Main");
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Starts the "Main" state machine.
/// </summary>
/// <param name="transitionTime">[float] The transition time, in seconds, to the first state in the "Main" state machine.</param>
///-------------------------------------------------------------------------------------------------
	public void Start_MainSM(float transitionTime)
	{
		base.StartStateMachine("Main", transitionTime);
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Stop the "Main" state machine.
/// </summary>
/// <param name="transitionTime">[float] The transition time, in seconds, to exit the current state and stop the state machine. <param>
///-------------------------------------------------------------------------------------------------
	public void Stop_MainSM(float transitionTime)
	{
		base.StopStateMachine("Main", transitionTime);
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Manually transitions the "Main" state machine to its "Fire" state.
/// This transition is limited by the transition-in constraints of the "Fire" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	public void Transition_MainSM_FireState()
	{
		base.TransistionToState("Main", "Fire");
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Forces the "Main" state machine to its "Fire" state, exiting the current state as if there
/// was no Transition-Out constraint, and entering "Fire" as if there was no Transition-In constraint.
/// If the "Main" state machine is active, this method acts as a rapid fire transition.
/// If the "Main" state machine is inactive, this method starts the state machine in the "Fire" state.
/// </summary>
/// <param name="transitionTime">[float] The transition time, in seconds, to the "Fire" state.<param>
///-------------------------------------------------------------------------------------------------
	public void Force_MainSM_FireState(float transitionTime)
	{
		base.ForceState("Main", "Fire", transitionTime);
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Manually transitions the "Main" state machine to its "Idle" state.
/// This transition is limited by the transition-in constraints of the "Idle" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	public void Transition_MainSM_IdleState()
	{
		base.TransistionToState("Main", "Idle");
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Forces the "Main" state machine to its "Idle" state, exiting the current state as if there
/// was no Transition-Out constraint, and entering "Idle" as if there was no Transition-In constraint.
/// If the "Main" state machine is active, this method acts as a rapid fire transition.
/// If the "Main" state machine is inactive, this method starts the state machine in the "Idle" state.
/// </summary>
/// <param name="transitionTime">[float] The transition time, in seconds, to the "Idle" state.<param>
///-------------------------------------------------------------------------------------------------
	public void Force_MainSM_IdleState(float transitionTime)
	{
		base.ForceState("Main", "Idle", transitionTime);
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Manually transitions the "Main" state machine to its "Jump" state.
/// This transition is limited by the transition-in constraints of the "Jump" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	public void Transition_MainSM_JumpState()
	{
		// The input handler calls this on Fire1. Because the Jump state's transition-in
		// constraints apply, a press from a state that Jump does not accept does not jump.
		base.TransistionToState("Main", "Jump");
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Forces the "Main" state machine to its "Jump" state, exiting the current state as if there
/// was no Transition-Out constraint, and entering "Jump" as if there was no Transition-In constraint.
/// If the "Main" state machine is active, this method acts as a rapid fire transition.
/// If the "Main" state machine is inactive, this method starts the state machine in the "Jump" state.
/// </summary>
/// <param name="transitionTime">[float] The transition time, in seconds, to the "Jump" state.<param>
///-------------------------------------------------------------------------------------------------
	public void Force_MainSM_JumpState(float transitionTime)
	{
		base.ForceState("Main", "Jump", transitionTime);
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Manually transitions the "Main" state machine to its "Move" state.
/// This transition is limited by the transition-in constraints of the "Move" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	public void Transition_MainSM_MoveState()
	{
		base.TransistionToState("Main", "Move");
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Forces the "Main" state machine to its "Move" state, exiting the current state as if there
/// was no Transition-Out constraint, and entering "Move" as if there was no Transition-In constraint.
/// If the "Main" state machine is active, this method acts as a rapid fire transition.
/// If the "Main" state machine is inactive, this method starts the state machine in the "Move" state.
/// </summary>
/// <param name="transitionTime">[float] The transition time, in seconds, to the "Move" state.<param>
///-------------------------------------------------------------------------------------------------
	public void Force_MainSM_MoveState(float transitionTime)
	{
		base.ForceState("Main", "Move", transitionTime);
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Manually transitions the "Main" state machine to its "Reload" state.
/// This transition is limited by the transition-in constraints of the "Reload" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	public void Transition_MainSM_ReloadState()
	{
		base.TransistionToState("Main", "Reload");
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Forces the "Main" state machine to its "Reload" state, exiting the current state as if there
/// was no Transition-Out constraint, and entering "Reload" as if there was no Transition-In constraint.
/// If the "Main" state machine is active, this method acts as a rapid fire transition.
/// If the "Main" state machine is inactive, this method starts the state machine in the "Reload" state.
/// </summary>
/// <param name="transitionTime">[float] The transition time, in seconds, to the "Reload" state.<param>
///-------------------------------------------------------------------------------------------------
	public void Force_MainSM_ReloadState(float transitionTime)
	{
		base.ForceState("Main", "Reload", transitionTime);
	}

///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Main" state machine enters its "Fire" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_FireState_Entered()
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called every [Update] while the "Main" state machine is its "Fire" state.
/// </summary>
/// <param name="deltaTime">[float] The number of seconds since the previous update.</param>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_FireState_Updated(float deltaTime)
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Main" state machine exits its "Fire" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_FireState_Exited()
	{
		
	}

///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Main" state machine enters its "Idle" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_IdleState_Entered()
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called every [Update] while the "Main" state machine is its "Idle" state.
/// </summary>
/// <param name="deltaTime">[float] The number of seconds since the previous update.</param>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_IdleState_Updated(float deltaTime)
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Main" state machine exits its "Idle" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_IdleState_Exited()
	{
		
	}

///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Main" state machine enters its "Jump" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_JumpState_Entered()
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called every [Update] while the "Main" state machine is its "Jump" state.
/// </summary>
/// <param name="deltaTime">[float] The number of seconds since the previous update.</param>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_JumpState_Updated(float deltaTime)
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Main" state machine exits its "Jump" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_JumpState_Exited()
	{
		
	}

///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Main" state machine enters its "Move" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_MoveState_Entered()
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called every [Update] while the "Main" state machine is its "Move" state.
/// </summary>
/// <param name="deltaTime">[float] The number of seconds since the previous update.</param>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_MoveState_Updated(float deltaTime)
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Main" state machine exits its "Move" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_MoveState_Exited()
	{
		
	}

///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Main" state machine enters its "Reload" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_ReloadState_Entered()
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called every [Update] while the "Main" state machine is its "Reload" state.
/// </summary>
/// <param name="deltaTime">[float] The number of seconds since the previous update.</param>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_ReloadState_Updated(float deltaTime)
	{
		
	}
	
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Called when the "Main" state machine exits its "Reload" state.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void On_MainSM_ReloadState_Exited()
	{
		
	}

#endregion //Main State Machine

	
#region StartFire Trigger
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Triggers the "StartFire" trigger event notification.
/// </summary>
///-------------------------------------------------------------------------------------------------
	public void Trigger_StartFire()
	{
		// SendMessage reaches every component on this GameObject that has a Trigger(string)
		// method. Unity logs an error when no component receives it, because SendMessage requires
		// a receiver by default. The input handler sends the same message directly on Fire2.
		gameObject.SendMessage("Trigger", "StartFire");
	}

#endregion //StartFire Trigger
	

#region "Read Only" Static Methods
///-------------------------------------------------------------------------------------------------
/// <summary>
/// Resets this instance.
///
/// This method is called when attaching a "SoldierSL_GameController" script in the Unity Editor and
/// is used to automatically set the "libraryAsset" for this instance as a default convenience. 
/// </summary>
///-------------------------------------------------------------------------------------------------
	public void Reset()
	{
		// Unity calls Reset in the Editor when the component is added or reset, so this runs
		// outside play mode. The search covers project assets as well as scene objects. If nothing
		// matches, libraryAsset keeps its previous value.
		SageLibraryAsset[] assets = (SageLibraryAsset[])UnityEngine.Object.FindObjectsOfTypeIncludingAssets(typeof(SageLibraryAsset));
		for (int i = 0; i < assets.Length; i++)
		{
			// The comparison ignores case and uses the current culture, so "soldiersl" also
			// matches.
			if (assets[i].name.Equals("SoldierSL", System.StringComparison.CurrentCultureIgnoreCase))
			{
				libraryAsset = assets[i];
				// If several assets share the name, the first one found is kept.
				break;
			}
		}
	}

#endregion //"Read Only" Static Methods

	
#region Base Controller
///-------------------------------------------------------------------------------------------------
/// <summary>
/// [MonoBehaviour Event] Start is called on the frame when a script is enabled just before any of the Update methods is called the first time.
///
/// It is during Start() that the State Machine state entered, updated, and exited delegates are registered to call your implementations.
/// </summary>
///-------------------------------------------------------------------------------------------------
	protected virtual void Start()
	{
		// The On_ hooks are reached only through these registrations, so a subclass that overrides
		// Start must call base.Start(), or none of its hooks run. The hooks are virtual, so each
		// delegate binds to the most derived override.
		base.SetStateEnteredDelegate("Arms", "Fire", On_ArmsSM_FireState_Entered);
		base.SetStateUpdatedDelegate("Arms", "Fire", On_ArmsSM_FireState_Updated);
		base.SetStateExitedDelegate("Arms", "Fire", On_ArmsSM_FireState_Exited);

		// Each of Main's five states gets an entered, an updated and an exited hook. A state added
		// to the library needs three more lines here and three more hooks above.
		base.SetStateEnteredDelegate("Main", "Fire", On_MainSM_FireState_Entered);
		base.SetStateUpdatedDelegate("Main", "Fire", On_MainSM_FireState_Updated);
		base.SetStateExitedDelegate("Main", "Fire", On_MainSM_FireState_Exited);

		base.SetStateEnteredDelegate("Main", "Idle", On_MainSM_IdleState_Entered);
		base.SetStateUpdatedDelegate("Main", "Idle", On_MainSM_IdleState_Updated);
		base.SetStateExitedDelegate("Main", "Idle", On_MainSM_IdleState_Exited);

		base.SetStateEnteredDelegate("Main", "Jump", On_MainSM_JumpState_Entered);
		base.SetStateUpdatedDelegate("Main", "Jump", On_MainSM_JumpState_Updated);
		base.SetStateExitedDelegate("Main", "Jump", On_MainSM_JumpState_Exited);

		base.SetStateEnteredDelegate("Main", "Move", On_MainSM_MoveState_Entered);
		base.SetStateUpdatedDelegate("Main", "Move", On_MainSM_MoveState_Updated);
		base.SetStateExitedDelegate("Main", "Move", On_MainSM_MoveState_Exited);

		base.SetStateEnteredDelegate("Main", "Reload", On_MainSM_ReloadState_Entered);
		base.SetStateUpdatedDelegate("Main", "Reload", On_MainSM_ReloadState_Updated);
		base.SetStateExitedDelegate("Main", "Reload", On_MainSM_ReloadState_Exited);
	}
#endregion //Base Controller
}
