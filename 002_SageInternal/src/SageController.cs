/*
 * A Unity component that builds a Sage library runtime from an asset on Awake, connects it to an
 * animation and an optional movement target, and starts every graph marked StartActive. Each
 * frame, Update advances the runtime by the frame's delta time and then drops graphs that report
 * inactive from the controller's own active list. The query and control methods first check that a
 * runtime exists; if none does, they log an error and return false, 0, 1 or an empty string. Stop,
 * force, transition and state queries search only the active list, so a graph can be reached by
 * them only after StartStateMachine added it. The delegate setters and Trigger search the
 * library's full graph list instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SageInternal;

/// <summary>
/// Used to access and control a Sage library.
/// </summary>
[AddComponentMenu("Sage/Sage Controller")]
public class SageController : MonoBehaviour
{
	/// <summary>
	/// Required for setup: when it is null, Awake returns before creating or configuring any
	/// runtime.
	/// </summary>
	public SageLibraryAsset libraryAsset;
	/// <summary>
	/// Takes priority over the Animation on this game object when both exist.
	/// </summary>
	public Animation animationTarget;
	public GameObject movementTarget;
	
	/// <summary>
	/// Null until Awake creates it from libraryAsset or the second constructor supplies it, and
	/// cleared again in OnDestroy; every public control method checks it first.
	/// </summary>
	private ISageLibrary m_oLibraryRuntime;
	internal ISageLibrary LibraryRuntime { get { return m_oLibraryRuntime; } }

	/// <summary>
	/// Holds only graphs started through this controller. Entries leave when StopStateMachine
	/// removes them or when Update finds them inactive.
	/// </summary>
	private List<ISageStateGraph> m_oActiveStateMachines = new List<ISageStateGraph>();
	internal List<ISageStateGraph> ActiveStateMachines { get { return m_oActiveStateMachines; } }
	
	// ##### Constructor ###############

	public SageController() : base() { }
	/// <summary>
	/// A library given here is replaced in Awake whenever libraryAsset is set.
	/// </summary>
	public SageController(ISageLibrary library) : base() { this.m_oLibraryRuntime = library; }
	
	// ##### Unity Life Cycle

	public void Awake()
	{
		if( libraryAsset != null )
		{
			m_oLibraryRuntime = SageFactory.CreateLibrary(libraryAsset.Config);
		}
		else
		{
			// Returning here skips the target assignment, PostInit and auto-start, so any runtime
			// supplied through the constructor is left exactly as it was.
			return;
		}
		
		// Make sure the wrap mode is set to loop.
		if( animation != null )
		{
			// Sets the wrap mode on this object's own Animation even when a separate
			// animationTarget is used.
			animation.wrapMode = WrapMode.Loop;
		}

		// Set the animation
		if( animationTarget != null )
		{
			m_oLibraryRuntime.AnimTarget = animationTarget;
		}
		else if( animation != null )
		{
			m_oLibraryRuntime.AnimTarget = animation;
		}
		else
		{
			// Only logs; PostInit and the auto-start loop still run with no AnimTarget set.
			Debug.LogError("[Sage] The game object this Sage Controller is attached to has no animation.  It must have an animation object in order to function propery!");
		}
		
		if( movementTarget != null )
		{
			m_oLibraryRuntime.MovementTarget = movementTarget;
		}

		// Runs after the targets are assigned and before any graph is started, so started graphs
		// see a fully set-up runtime.
		m_oLibraryRuntime.PostInit();
		
		// Test to see if we need to fire up any state machines
		for( int i=0; i < m_oLibraryRuntime.StateGraphs.Count; ++i )
		{
			if( m_oLibraryRuntime.StateGraphs[i].StartActive == true )
			{
				// Uses the default 0.001 transition time and the graph's own InitialState.
				StartStateMachine( m_oLibraryRuntime.StateGraphs[i].Name );
			}
		}
	}
	
	public void OnDestroy()
	{
		// After this, every control method takes its no-library branch.
		m_oLibraryRuntime = null;
	}
	
	// Update our state machines
	public virtual void Update()
	{
		if( m_oLibraryRuntime != null )
		{
			// The runtime updates first, so a graph that turns inactive during this update is
			// pruned in the same frame.
			m_oLibraryRuntime.Update(Time.deltaTime);
			
			// Clear out any state machines that are no longer active
			for( int i=m_oActiveStateMachines.Count-1; i >= 0; --i )
			{
				if( m_oActiveStateMachines[i].IsActive() == false )
				{
					m_oActiveStateMachines.RemoveAt(i);
				}
			}
		}
	}
	
	// ##### Global Speed Methods #########
	
	// Change the global speed of the entire library.
	public bool SetGlobalSpeed( float speed )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call SetGlobalSpeed on a Sage Controller with no library!" );
			return false;
		}

		m_oLibraryRuntime.GlobalSpeed = speed;
		return true;
	}

	// Get the global speed of the entire library.
	public float GetGlobalSpeed()
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call GetGlobalSpeed on a Sage Controller with no library!" );
			// Returns 1, the neutral speed, when there is no runtime.
			return 1.0f;
		}
		
		return m_oLibraryRuntime.GlobalSpeed;
	}

	// ##### Variable Control Methods #####
	
	// Sets the value of a float variable
	public bool SetFloat( string variableName, float value )
	{
		return SetFloat(variableName, value, false);
	}
	/// <summary>
	/// The instant flag only has an effect when the variable limits change and a change is in
	/// progress.
	/// </summary>
	public bool SetFloat( string variableName, float value, bool instant )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call SetFloat on a Sage Controller with no library!" );
			return false;
		}

		ISageVariable variable = m_oLibraryRuntime.FindVariable(variableName);
		if( variable == null )
		{
			Debug.LogError( "[Sage] Unable to find variable on Sage Controller, \"" + variableName + "\"!" );
			return false;
		}
		
		// Only Float variables can be set here, while GetFloat also reads Input variables.
		if( variable.VariableType != SageVariableType.Float )
		{
			Debug.LogError( "[Sage] Invalid variable type found on Sage Controller, \"" + variableName + "\"!" );
			return false;
		}
		
		ISageFloatVariable floatVariable = variable as ISageFloatVariable;
		floatVariable.Value = value;
		
		// In every other case, only Value is assigned and CommitChange is not called.
		if( instant == true && floatVariable.LimitChange == true && floatVariable.ChangeActive == true )
		{
			floatVariable.CommitChange();
		}

		return true;
	}

	// Gets the value of a float variable
	public float GetFloat( string variableName )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call GetFloat on a Sage Controller with no library!" );
			return 0.0f;
		}
		
		ISageVariable variable = m_oLibraryRuntime.FindVariable(variableName);
		if( variable == null )
		{
			Debug.LogError( "[Sage] Unable to find variable on Sage Controller, \"" + variableName + "\"!" );
			return 0.0f;
		}
		
		// Accepts both Float and Input types and reads either one through ISageFloatVariable.
		if( variable.VariableType != SageVariableType.Float && variable.VariableType != SageVariableType.Input )
		{
			Debug.LogError( "[Sage] Invalid variable type found on Sage Controller, \"" + variableName + "\"!" );
			return 0.0f;
		}
				
		return (variable as ISageFloatVariable).Value;
	}
	
	// ##### State Machine Control Methods #####
	
	// Starts a state machine
	public bool StartStateMachine( string stateMachine )
	{
		// 0.001 is the default transition time used by every overload in this class.
		return StartStateMachine(stateMachine, 0.001f);
	}
	public bool StartStateMachine( string stateMachine, float transitionTime )
	{
		// An empty initialState selects the graph's own InitialState below.
		return StartStateMachine(stateMachine, transitionTime, "");
	}
	public bool StartStateMachine( string stateMachine, float transitionTime, string initialState )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call StartStateMachine on a Sage Controller with no library!" );
			return false;
		}
		
		ISageStateGraph graph = m_oLibraryRuntime.FindStateGraph(stateMachine);
		if( graph == null )
		{
			Debug.LogError( "[Sage] Unable to find state machine on Sage Controller, \"" + stateMachine + "\"!" );
			return false;
		}
		
		// Starting a graph that is already in the list adds a second entry. Each StopStateMachine
		// call removes only one entry, and Update prunes all entries once the graph is inactive.
		graph.Start(transitionTime);
		m_oActiveStateMachines.Add(graph);
		
		// A null or empty name falls back to graph.InitialState.
		if( initialState != null && initialState.Length > 0 )
		{
			graph.ForceState(initialState);
		}
		else
		{
			graph.ForceState(graph.InitialState);
		}
		return true;
	}
	
	// Stops a state machine
	public bool StopStateMachine( string stateMachine )
	{
		return StopStateMachine(stateMachine, 0.001f);
	}
	public bool StopStateMachine( string stateMachine, float transitionTime )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call StopStateMachine on a Sage Controller with no library!" );
			return false;
		}
		
		// A graph that is running but was never started through this controller is not found here
		// and produces the error below.
		ISageStateGraph runningSage = FindActiveStateMachine(stateMachine);
		if( runningSage == null )
		{
			Debug.LogError( "[Sage] Unable to find active state machine on Sage Controller, \"" + stateMachine + "\"!" );
			return false;
		}
		
		runningSage.Stop(transitionTime);
		// Removed at once instead of waiting for Update to find it inactive.
		m_oActiveStateMachines.Remove(runningSage);
			
		return true;
	}

	// Stops all active state machines
	public bool StopAllStateMachines()
	{
		return StopAllStateMachines(0.001f);
	}	
	public bool StopAllStateMachines( float transitionTime )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call StopAllStateMachines on a Sage Controller with no library!" );
			return false;
		}
		
		bool ret = true;
		// Backwards iteration is needed because each successful StopStateMachine call removes an
		// entry; with 3 entries, index 2 is stopped first and indices 0 and 1 are unaffected.
		for( int i=m_oActiveStateMachines.Count-1; i >= 0; --i )
		{
			if( StopStateMachine(m_oActiveStateMachines[i].Name, transitionTime) == false )
			{
				// Keeps stopping the remaining graphs after a failure and reports false once at
				// the end.
				ret = false;
			}
		}
		return ret;		
	}
	
	// Returns true if the state machine is currently suspended.
	public bool IsSuspended()
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call IsSuspended on a Sage Controller with no library!" );
			return false;
		}
		
		return m_oLibraryRuntime.IsSuspended;
	}
	
	// Suspends state machines from the library.  A suspended state machine will not update.
	public bool Suspend( float outTime )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call Suspend on a Sage Controller with no library!" );
			return false;
		}
		
		// When the runtime is already suspended, returns false without calling it or logging.
		if( IsSuspended() == false )
		{
			m_oLibraryRuntime.Suspend(outTime);
			return true;
		}
		
		return false;
	}
	
	// Suspends state machines from the library.  A suspended state machine will not update.
	// It will play a canned animation and then blend back in after it's done.
	public bool SuspendAndPlayAnimation( string animation, float speed, float outTime, float inTime )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call SuspendAndPlayAnimation on a Sage Controller with no library!" );
			return false;
		}
		
		if( IsSuspended() == false )
		{
			// Returns the runtime's own result instead of a fixed true.
			return m_oLibraryRuntime.SuspendAndPlayAnimation( animation, speed, outTime, inTime );
		}
		
		return false;
	}
	
	// Resumes state machines from the library.  All suspended state machines will resume update.	
	public bool Resume( float inTime )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call Resume on a Sage Controller with no library!" );
			return false;
		}
		
		// Returns false without logging when the runtime is not suspended.
		if( IsSuspended() == true)
		{
			m_oLibraryRuntime.Resume(inTime);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns true only when the name is in the active list. A missing name is not logged, because
	/// an inactive graph is an expected answer.
	/// </summary>
	public bool IsStateMachineActive( string stateMachine )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call IsStateMachineActive on a Sage Controller with no library!" );
			return false;
		}
		
		ISageStateGraph runningSage = FindActiveStateMachine(stateMachine);
		if( runningSage == null )
		{
			// Not found, it's likely just not active
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns an empty string both when there is no runtime and when the graph is not active.
	/// </summary>
	public string GetStateMachineCurrentState( string stateMachine )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call GetStateMachineCurrentState on a Sage Controller with no library!" );
			return "";
		}
		
		ISageStateGraph runningSage = FindActiveStateMachine(stateMachine);
		if( runningSage == null )
		{
			Debug.LogError( "[Sage] Unable to find active state machine on Sage Controller, \"" + stateMachine + "\"!" );
			return "";
		}
	
		return runningSage.CurrentState;
	}
	
	// Returns a running instance of a state graph
	private ISageStateGraph FindActiveStateMachine( string stateMachine )
	{
		for( int i=0; i < m_oActiveStateMachines.Count; ++i )
		{
			// The comparison uses the current culture and ignores case, and the first match wins,
			// so "Walk" and "walk" find the same entry.
			if( m_oActiveStateMachines[i].Name.Equals(stateMachine, StringComparison.CurrentCultureIgnoreCase) == true )
			{
				return m_oActiveStateMachines[i];
			}
		}
		
		return null;
	}
	
	// Requests for a given state machine to be put into a new state
	public bool ForceState( string stateMachine, string newState )
	{
		return ForceState(stateMachine, newState, 0.001f);
	}	
	public bool ForceState( string stateMachine, string newState, float transitionTime )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call ForceState on a Sage Controller with no library!" );
			return false;
		}
		
		ISageStateGraph runningSage = FindActiveStateMachine(stateMachine);
		if( runningSage == null )
		{
			Debug.LogError( "[Sage] Unable to find active state machine on Sage Controller, \"" + stateMachine + "\"!" );
			return false;
		}
		
		// Passes the runtime's result straight through, so false can also come from the graph
		// refusing the state.
		return runningSage.ForceState(newState, transitionTime);
	}
	
	// Attempts to transition a state machine to a new state based on the current state of the machine
	public bool TransistionToState( string stateMachine, string newState )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trying to call TransistionToState on a Sage Controller with no library!" );
			return false;
		}

		ISageStateGraph runningSage = FindActiveStateMachine(stateMachine);
		if( runningSage == null )
		{
			Debug.LogError( "[Sage] Unable to find active state machine on Sage Controller, \"" + stateMachine + "\"!" );
			return false;
		}
		
		// Unlike ForceState, no transition time is passed; the graph decides the move from its
		// current state.
		return runningSage.TransitionToState(newState);
	}
	
	// Fire a trigger which will attempt to transition state graphs with the given trigger name to their next intended states.
	private void Trigger( string triggerName )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError( "[Sage] Trigger called on a Sage Controller with no library!" );
			return;
		}
		
		// Loop through our state machines
		int runCount=0;
		if( m_oLibraryRuntime != null )
		{
			// Walks the library's full graph list filtered by IsActive, so graphs started outside
			// this controller are included too.
			for( int i=0; i < m_oLibraryRuntime.StateGraphs.Count; ++i )
			{
				if( m_oLibraryRuntime.StateGraphs[i].IsActive() == true )
				{
					for( int j=0; j < m_oLibraryRuntime.StateGraphs[i].Nodes.Count; ++j )
					{
						if( m_oLibraryRuntime.StateGraphs[i].Nodes[j] is SageTriggerNode )
						{
							// Every matching trigger node in each active graph is fired, not only
							// the first one found.
							if((m_oLibraryRuntime.StateGraphs[i].Nodes[j] as SageTriggerNode).Trigger(triggerName) == true)
							{
								++runCount;
								continue;
							}
						}
					}
				}
			}
		}
	}
	
	// ##### Delegate Attachment Methods #####
	
	// Binds to a state machine state graph to receive notification when it's done transitioning in to the given state.
	public bool SetStateEnteredDelegate( string stateMachine, string state, SageStateEnteredDelegate enteredDelegate )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError("[Sage] Trying to call SetStateEnteredDelegate on a Sage Controller with no library!");
			return false;
		}
		
		// Looks the graph up in the library instead of the active list, so a delegate can be bound
		// before the graph is started. A graph that is not a SageStateGraph yields null and is
		// reported as not found.
		SageStateGraph graph = m_oLibraryRuntime.FindStateGraph(stateMachine) as SageStateGraph;
		
		if( graph != null )
		{
			SageBlendGraphStateNodeSlot stateNode = null;
			for( int i=0; i < graph.Nodes.Count; ++i )
			{
				// Only BlendGraphState and AnimListState nodes are checked; names match
				// case-insensitively, and the first match wins.
				if( graph.Nodes[i].NodeType == SageNodeType.BlendGraphState ||
					graph.Nodes[i].NodeType == SageNodeType.AnimListState )
				{
					SageBaseStateNode foundNode = (SageBaseStateNode)graph.Nodes[i];
					if( foundNode.Name.Equals(state, StringComparison.CurrentCultureIgnoreCase) == true )
					{
						// Uses only slot 0; if that slot is not a SageBlendGraphStateNodeSlot, the
						// result is null and the state is reported as not found.
						stateNode = foundNode.Slots[0] as SageBlendGraphStateNodeSlot;
						break;
					}
				}
			}
			
			if( stateNode != null && stateNode.BlendGraph != null )
			{
				// Plain assignment replaces any delegate already bound, and passing null clears
				// it.
				stateNode.BlendGraph.GraphStarted = enteredDelegate;
				return true;
			}
			else
			{
				Debug.LogError("[Sage] Unable to find state in state machine on Sage Controller, \"" + state + "\"!");
			}
		}
		else
		{
			Debug.LogError("[Sage] Unable to find state machine on Sage Controller, \"" + stateMachine + "\"!");
		}
		
		return false;
	}
	
	// Binds to a state machine state graph to receive notification each update while it's transitioning in to the given state.
	public bool SetStateUpdatedDelegate( string stateMachine, string state, SageStateUpdatedDelegate updatedDelegate )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError("[Sage] Trying to call SetStateUpdatedDelegate on a Sage Controller with no library!");
			return false;
		}
		
		// Uses the same library-wide lookup and slot 0 rule as SetStateEnteredDelegate.
		SageStateGraph graph = m_oLibraryRuntime.FindStateGraph(stateMachine) as SageStateGraph;
		
		if( graph != null )
		{
			SageBlendGraphStateNodeSlot stateNode = null;
			for( int i=0; i < graph.Nodes.Count; ++i )
			{
				if( graph.Nodes[i].NodeType == SageNodeType.BlendGraphState ||
					graph.Nodes[i].NodeType == SageNodeType.AnimListState )
				{
					SageBaseStateNode foundNode = (SageBaseStateNode)graph.Nodes[i];
					if( foundNode.Name.Equals(state, StringComparison.CurrentCultureIgnoreCase) == true )
					{
						stateNode = foundNode.Slots[0] as SageBlendGraphStateNodeSlot;
						break;
					}
				}
			}
			
			if( stateNode != null && stateNode.BlendGraph != null )
			{
				// Replaces, rather than adds to, the update callback of that state's blend graph.
				stateNode.BlendGraph.GraphUpdated = updatedDelegate;
				return true;
			}
			else
			{
				Debug.LogError("[Sage] Unable to find state in state machine on Sage Controller, \"" + state + "\"!");
			}
		}
		else
		{
			Debug.LogError("[Sage] Unable to find state machine on Sage Controller, \"" + stateMachine + "\"!");
		}
		
		return false;
	}
	
	// Binds to a state machine state graph to receive notification when it's started transitioning out of the given state.
	public bool SetStateExitedDelegate( string stateMachine, string state, SageStateExitedDelegate exitedDelegate )
	{
		if( m_oLibraryRuntime == null )
		{
			Debug.LogError("[Sage] Trying to call SetStateExitedDelegate on a Sage Controller with no library!");
			return false;
		}
		
		// Uses the same library-wide lookup and slot 0 rule as SetStateEnteredDelegate.
		SageStateGraph graph = m_oLibraryRuntime.FindStateGraph(stateMachine) as SageStateGraph;
		
		if( graph != null )
		{
			SageBlendGraphStateNodeSlot stateNode = null;
			for( int i=0; i < graph.Nodes.Count; ++i )
			{
				if( graph.Nodes[i].NodeType == SageNodeType.BlendGraphState ||
					graph.Nodes[i].NodeType == SageNodeType.AnimListState )
				{
					SageBaseStateNode foundNode = (SageBaseStateNode)graph.Nodes[i];
					if( foundNode.Name.Equals(state, StringComparison.CurrentCultureIgnoreCase) == true )
					{
						stateNode = foundNode.Slots[0] as SageBlendGraphStateNodeSlot;
						break;
					}
				}
			}
			
			if( stateNode != null && stateNode.BlendGraph != null )
			{
				// The exit callback is stored as the blend graph's GraphStopped and overwrites any
				// earlier one.
				stateNode.BlendGraph.GraphStopped = exitedDelegate;
				return true;
			}
			else
			{
				Debug.LogError("[Sage] Unable to find state in state machine on Sage Controller, \"" + state + "\"!");
			}
		}
		else
		{
			Debug.LogError("[Sage] Unable to find state machine on Sage Controller, \"" + stateMachine + "\"!");
		}
		
		return false;
	}
}
