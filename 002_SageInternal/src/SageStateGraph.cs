#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

#endregion

namespace SageInternal
{
	/// <summary>
	/// The SageStateGraph.
	/// </summary>
	/// <seealso cref="SageBaseGraph"/>
	/// <seealso cref="ISageStateGraph"/>
	public class SageStateGraph : SageBaseGraph, ISageStateGraph
	{
	#region Public members [ISageStateGraph]

		/// <summary>
		/// Gets or sets the indiviual weight of this <see cref="SageStateGraph"/>.
		/// </summary>
		/// <value>The local weight of the graph used on top of the weights of its parents.</value>
		/// <seealso cref="FinalWeight"/>
		/// <seealso cref="ISageGraph.FinalWeight"/>
		public float Weight { get { return m_fWeight; } set { m_fWeight = value; } }

		/// <summary>
		/// Gets or sets the Layer of which this <see cref="SageStateGraph"/> resides in.
		/// </summary>
		/// <value>The layer of this state graph.</value>
		public int Layer { get { return m_nLayer; } set { m_nLayer = value; } }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="SageStateGraph"/> starts active.
		/// </summary>
		/// <value><c>true</c> if this instance starts active; otherwise, <c>false</c>.</value>
		public bool StartActive { get { return m_bStartActive; } set { m_bStartActive = value; } }

		/// <summary>
		/// Gets the final weight of the current Animation Graph.
		/// </summary>
		/// <value>The final weight of the Animation Graph.</value>
		/// <remarks>
		/// <para>The final weight of a graph is dependant on the weight of that graph as well
		/// as the weights of any graphs that it resides in.</para>
		/// <para>For example, if graph A has weight 0.5, graph B has weight 0.5, and graph C has
		/// weight 0.5 and A is a parent of B and B is a parent of C, then graph A has a final weight of 0.5,
		/// graph B has a final weight of 0.25 and graph C has a final weight of 0.125.</para>
		/// </remarks>
		/// <seealso cref="Weight"/>
		/// <seealso cref="ISageGraph.FinalWeight"/>
		public override float FinalWeight
		{
			get
			{
				// The weight multiplies this graph's own weight, its transition weight and the
				// parent's global weight. For example, weight 0.5, transition weight 1 and parent
				// global weight 0.5 give 0.25. With no parent, only the first two factors apply.
				if (Parent != null)
					return m_fWeight * m_fTransistionWeight * Parent.GlobalWeight;
				else
					return m_fWeight * m_fTransistionWeight;
			}
		}

		/// <summary>
		/// Gets or sets the blend mode of this state graph.
		/// </summary>
		/// <value>The animation blend  mode.</value>
		/// <seealso cref="UnityEngine.AnimationBlendMode"/>
		public AnimationBlendMode BlendMode { get { return m_oBlendMode; } set { m_oBlendMode = value; } }

		/// <summary>
		/// Gets the current state slot.
		/// </summary>
		/// <value>The current state slot.</value>
		public SageBaseStateNodeSlot CurrentStateSlot
		{
			get
			{
				// This is null until a state has been entered, either by ForceState or by a
				// transition.
				if (m_oCurrentState != null) return m_oCurrentState.StateSlot;
				return null;
			}
		}

		/// <summary>
		/// Gets the current state.
		/// </summary>
		/// <value>Returns the name of the current state.</value>
		public string CurrentState
		{
			get
			{
				// Returns "None" instead of null so callers can show or compare it without a null
				// check. A state that is itself named "None" cannot be told apart from no state.
				if (m_oCurrentState != null) return m_oCurrentState.Name;
				return "None";
			}
		}

		/// <summary>
		/// Gets or sets the initial state of the state graph.
		/// </summary>
		/// <value>Name of the initial state.</value>
		public string InitialState
		{
			set
			{
				// The initial state is stored by Guid, so renaming the state keeps it as the
				// initial state. The name match is case-insensitive and the first match wins. An
				// unknown name resets the stored Guid to Guid.Empty.
				var state = FindStateNode(value);
				if (state != null)
					m_oInitialStateGuid = state.Guid;
				else m_oInitialStateGuid = Guid.Empty;

			}
			get
			{
				// Returns an empty string when no state node carries the stored Guid.
				var state = FindStateNode(m_oInitialStateGuid);
				if (state != null) return state.Name;
				return "";
			}
		}

		/// <summary>
		/// Gets the previous state slot.
		/// </summary>
		/// <value>The previous state slot.</value>
		SageBaseStateNodeSlot PreviousStateSlot { get { if (m_oPreviousState != null) return m_oPreviousState.StateSlot; return null; } }

		/// <summary>
		/// Gets the previous state.
		/// </summary>
		/// <value>The previous state.</value>
		public string PreviousState
		{
			get
			{
				if (m_oPreviousState != null) return m_oPreviousState.Name;
				return "None";
			}
		}

		/// <summary>
		/// Gets the previous state node.
		/// </summary>
		/// <value>The previous state node.</value>
		public SageBaseStateNode PreviousStateNode { get { return m_oPreviousState; } }

		/// <summary>
		/// Gets the mixing transform configs used to initialize this state graph.
		/// </summary>
		/// <value>The mixing transform configs.</value>
		public List<SageMixingTransfromConfig> MixingTransformConfigs
		{
			get { return m_oMixingTransformConfigs; }
		}

		/// <summary>
		/// Gets the mixing transfroms that exist in this state graph.
		/// </summary>
		/// <value>The mixing transfroms.</value>
		public ReadOnlyCollection<SageMixingTransfrom> MixingTransforms
		{
			// This wraps the live list, so later rebuilds show through this view, but callers
			// cannot change the list.
			get { return m_oMixingTransforms.AsReadOnly(); }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SageStateGraph"/> class.
		/// </summary>
		public SageStateGraph()
			: base(SageGraphType.State)
		{
		}

		/// <summary>
		/// Posts the initialization.
		/// </summary>
		/// <remarks>The PostInit function gets called once all data has been loaded in, this function
		/// is used to rebuild any members that are dependant on other objects that may not have been
		/// loaded in yet.</remarks>
		public override void PostInit()
		{
			base.PostInit();
		}

		/// <summary>
		/// Adds self's mixing transforms to all animation slots.
		/// </summary>
		void AddAllMixingTransforms()
		{
			// For each node...
			for (int i = 0; i < Nodes.Count; i++)
			{
				// Only blend-graph state nodes are visited, and only the clip nodes directly
				// inside each one's blend graph. Nested graphs are not walked.
				if (Nodes[i] is SageBlendGraphStateNode)
				{
					// Get the node slot
					var blendGraphStateNodeSlot = Nodes[i].Slots[0] as SageBlendGraphStateNodeSlot;
					var blendGraph = blendGraphStateNodeSlot.BlendGraph as SageBlendGraph;
					if (blendGraph != null)
					{
						for (int j = 0; j < blendGraph.Nodes.Count; j++)
						{
							if (blendGraph.Nodes[j] is SageAnimationClipNode)
							{
								// The slot name is used as the clip name in the parent's animation
								// target.
								var animNodeSlot = blendGraph.Nodes[j].Slots[0] as SageAnimationClipNodeSlot;
								if (animNodeSlot != null)
								{
									AddMixingTransforms(animNodeSlot.Name);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Removes self's mixing transforms from all animation slots.
		/// </summary>
		public void RemoveAllMixingTransforms()
		{

			// For each node...
			for (int i = 0; i < Nodes.Count; i++)
			{
				if (Nodes[i] is SageBlendGraphStateNode)
				{
					// Get the node slot
					var blendGraphStateNodeSlot = Nodes[i].Slots[0] as SageBlendGraphStateNodeSlot;
					var blendGraph = blendGraphStateNodeSlot.BlendGraph as SageBlendGraph;
					if (blendGraph != null)
					{
						for (int j = 0; j < blendGraph.Nodes.Count; j++)
						{
							if (blendGraph.Nodes[j] is SageAnimationClipNode)
							{
								var animNodeSlot = blendGraph.Nodes[j].Slots[0] as SageAnimationClipNodeSlot;
								if (animNodeSlot != null)
								{
									RemoveMixingTransforms(animNodeSlot.Name);
								}
							}
						}
					}
				}
			}

			// The list is cleared only after the removal loop, because RemoveMixingTransforms
			// needs the list to know which transforms to take off each clip.
			m_oMixingTransforms.Clear();
		}

		/// <summary>
		/// Determines whether a transform by the given name is currently mixing.
		/// </summary>
		/// <param name="name">The name of the transform.</param>
		/// <returns><c>true</c> if the specified transform is currently mixing; otherwise, <c>false</c>.</returns>
		bool IsTransformMixing(string name)
		{
			for (int i = 0; i < m_oMixingTransforms.Count; i++)
			{
				// Names are compared case-insensitively. Entries whose transform is null,
				// including destroyed Unity objects, never match.
				if (m_oMixingTransforms[i].m_oTransform != null &&
					m_oMixingTransforms[i].m_oTransform.name.Equals(name, StringComparison.CurrentCultureIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the mixing transforms of this state graph to the specified animation clip.
		/// </summary>
		/// <param name="animClipName">Animation clip name.</param>
		public void AddMixingTransforms(string animClipName)
		{
			if (Parent != null &&
				Parent.AnimTarget != null)
			{
				// GetClip yields null for a clip the target does not have, and Unity converts that
				// to false. Unknown clips are skipped without error.
				if( Parent.AnimTarget.GetClip(animClipName) )
				{
					for (int i = 0; i < m_oMixingTransforms.Count; i++)
					{
						// Every mixing transform is added to this clip. The recursive flag also
						// mixes the transform's children.
						Parent.AnimTarget[animClipName].AddMixingTransform(m_oMixingTransforms[i].m_oTransform, m_oMixingTransforms[i].m_bRecursive);
					}
				}
			}
		}
		/// <summary>
		/// Removes the mixing transforms of this state graph from the specified animation clip.
		/// </summary>
		/// <param name="animClipName">Animation clip name.</param>
		public void RemoveMixingTransforms(string animClipName)
		{
			if (Parent != null &&
				Parent.AnimTarget != null)
			{
				if (Parent.AnimTarget.GetClip(animClipName))
				{
					for (int i = 0; i < m_oMixingTransforms.Count; i++)
					{
						Parent.AnimTarget[animClipName].RemoveMixingTransform(m_oMixingTransforms[i].m_oTransform);
					}
				}
			}
		}

		/// <summary>
		/// Updates all mixing transforms.
		/// </summary>
		public void UpdateAllMixingTransforms()
		{
			// Outside play mode, the animation target is only touched while library debugging is
			// on.
			if (!UnityEngine.Application.isPlaying && !SageFactory.LibraryDebugActive) return;

			// First remove all Mixing Transforms already in this state graph.
			//
			RemoveAllMixingTransforms();

			// Order matters here. Old transforms are removed first so entries dropped from the
			// configs do not stay attached to clips. The list is then rebuilt, and the clips are
			// filled last.
			if (Parent != null &&
				Parent.AnimTarget != null)
			{
				// Then add all Mixing Transforms as is specified in our MixingTransformConfigs.
				//
				for (int i = 0; i < m_oMixingTransformConfigs.Count; i++)
				{
					// Search for a the transform in immediate children of the model
					//
					if (!IsTransformMixing(m_oMixingTransformConfigs[i].m_szName))
					{
						// Find with a plain name searches only immediate children. Config names
						// with no matching child are dropped silently. A name already in the list
						// is skipped, so duplicate configs add one transform.
						var childTransform = Parent.AnimTarget.transform.Find(m_oMixingTransformConfigs[i].m_szName);
						if (childTransform != null)
						{
							m_oMixingTransforms.Add(new SageMixingTransfrom(childTransform, m_oMixingTransformConfigs[i].m_bRecursive));
						}
					}
				}
			}

			// This still runs without an animation target, but AddMixingTransforms then does
			// nothing.
			AddAllMixingTransforms();
		}

		/// <summary>
		/// Callback function, called whenever the Graph's status changes.
		/// </summary>
		/// <param name="oldStatus">The old Graph's status.</param>
		/// <param name="newStatus">The new Graph 's status.</param>
		/// <remarks>The OnStatusChanged is the pipeline to inform the Graph object on when it changes so that it
		/// may act on this information if it needs.</remarks>
		public override void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			// Check if the old status was stopped and the new status is not stopped
			//
			if (oldStatus == SageStatus.Stopped)
			{
				// Leaving Stopped rebuilds the mixing transforms before the base class reacts.
				// Other changes, such as Active to Stopping, leave them as they are.
				if (newStatus != SageStatus.Stopped)
				{
					UpdateAllMixingTransforms();
				}
			}

			// Check if the old status was not stopped and the new status is stopped
			//
			else
			{
				// Mixing transforms are taken off only once the graph fully reaches Stopped.
				if (newStatus == SageStatus.Stopped)
				{
					RemoveAllMixingTransforms();
				}
			}

			// Run the logic in our base class
			//
			base.OnGraphStatusChanged(oldStatus, newStatus);

			// Check if the old status was stopped and the new status is neither stopped nor stopping
			//
			if (oldStatus == SageStatus.Stopped)
			{
				// On start-up the initial state is forced with a transition time of 0. This is
				// skipped if the graph goes straight to Stopping.
				if (newStatus != SageStatus.Stopped && newStatus != SageStatus.Stopping)
				{
					// Since we are just starting to become active, we should force the initial state,
					// if that fails, then just choose any state in the graph
					//
					if (!ForceState(InitialState, 0.0f))
					{
						// Fallback: the first state node in Nodes order is forced. The method
						// returns after that one attempt, whatever its result.
						for (int i = 0; i < Nodes.Count; i++)
						{
							if (Nodes[i] is SageBaseStateNode)
							{
								ForceState((Nodes[i] as SageBaseStateNode).Name, 0.0f);
								return;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Forces a state to be the current state.
		/// </summary>
		/// <param name="stateName">Name of the state.</param>
		/// <returns>True if the state was set successfully.</returns>
		public bool ForceState(string stateName)
		{
			// The default transition time is 0.001, not 0.
			return ForceState(stateName, 0.001f);
		}

		/// <summary>
		/// Forces a state to be the current state.
		/// </summary>
		/// <param name="stateName">Name of the state.</param>
		/// <param name="transitionTime">The transition time.</param>
		/// <returns>True if the state was set successfully.</returns>
		public bool ForceState(string stateName, float transitionTime)
		{
			// The name lookup is case-insensitive. An unknown name returns false and leaves the
			// current state unchanged.
			return SwitchState(FindStateNode(stateName), transitionTime);
		}

		/// <summary>
		/// Forces a state to be the current state.
		/// </summary>
		/// <param name="state">State.</param>
		/// <param name="transitionTime">The transition time.</param>
		/// <returns>True if the state was set successfully.</returns>
		public bool ForceState(SageBaseStateNode state, float transitionTime)
		{
			return SwitchState(state, transitionTime);
		}

		/// <summary>
		/// Sets the state of the graph, setting this will cause the graph to forcibly switch states and lose any
		/// transition time associated with the previous state.
		/// </summary>
		/// <param name="state">The new state.</param>
		/// <param name="transitionTime">The transition time.</param>
		/// <returns>True if the state passed was a valid state.</returns>
		bool SwitchState(SageBaseStateNode state, float transitionTime)
		{
			// Null states are not valid, return false.
			if (state == null) return false;

			// Stop our current state
			if (CurrentStateSlot != null)
				CurrentStateSlot.Stop(transitionTime);

			// Set our new state to be the one passed
			m_oPreviousState = m_oCurrentState;
			// The old slot must be stopped before this assignment, because CurrentStateSlot reads
			// m_oCurrentState. The new slot is started after it. Forcing the state that is already
			// current stops and restarts it, and it also becomes the previous state.
			m_oCurrentState = state;

			// Start our new state
			if (CurrentStateSlot != null)
				CurrentStateSlot.Start(transitionTime);

			return true;
		}

		/// <summary>
		/// Transitions to a state based on a pathfinding on the state graph.
		/// </summary>
		/// <param name="stateName">The name of the state to which we want to transition to.</param>
		/// <returns>True if we could successfully transition, otherwise false.</returns>
		public bool TransitionToState(string stateName)
		{
			// Get the state node from the name
			return TransitionToState(FindStateNode(stateName));
		}

		/// <summary>
		/// Transitions to a state based on a pathfinding on the state graph.
		/// </summary>
		/// <param name="targetState">An SageBaseStateNode object that represents the state to which we
		/// want to transition.</param>
		/// <returns>True if we could successfully transition, otherwise false.</returns>
		public bool TransitionToState(SageBaseStateNode targetState)
		{
			// A null target, or the state that is already current, returns false without touching
			// any pending path.
			if (targetState == null ||
				targetState == m_oCurrentState) return false;

			// Find the best path to the target
			//
			m_oStatePath = SageStatePathfinder.GetPath(this, m_oCurrentState, targetState);

			// Make sure the path is valid
			//
			if (m_oStatePath != null && m_oStatePath.Count > 1)
			{
				// Check if the current state is at the head of the path
				//
				if (m_oStatePath[0] == m_oCurrentState)
				{
					// Stop our current state
					//
					if (CurrentStateSlot != null)
						CurrentStateSlot.Stop(CurrentStateSlot.OutTime);

					// Set our new state to be the one after the current state
					//
					m_oPreviousState = m_oCurrentState;
					// The first step is taken at once, using the outgoing state's OutTime and the
					// incoming state's InTime.
					m_oCurrentState = m_oStatePath[1];

					// Start our new state
					//
					if (CurrentStateSlot != null)
						CurrentStateSlot.Start(CurrentStateSlot.InTime);

					// Both the left state and the entered state are removed, so the next step is
					// at index 0 for Update. For example, path [A, B, C] becomes [C] after
					// entering B.
					m_oStatePath.RemoveAt(0);
					m_oStatePath.RemoveAt(0);
				}

				// True means a path exists. Update takes the remaining steps one at a time.
				return true;
			}

			// Cancel the state path, since the target state cannot be reached.
			m_oStatePath = null;

			return false;
		}

		/// <summary>
		/// Finds a state node by name.
		/// </summary>
		/// <param name="stateName">Name of the state node to find.</param>
		/// <returns>An SageBaseStateNode that has the supplied name, otherwise null if there was
		/// no state node with the supplied name.</returns>
		protected SageBaseStateNode FindStateNode(string stateName)
		{
			// Search for a state node with the supplied name
			//
			for (int i = 0; i < Nodes.Count; i++)
			{
				// The comparison is case-insensitive and the first matching state node wins.
				if (Nodes[i] is SageBaseStateNode && (Nodes[i] as SageBaseStateNode).Name.Equals(stateName, StringComparison.CurrentCultureIgnoreCase))
				{
					// Found an SageBaseStateNode with name stateName
					//
					return Nodes[i] as SageBaseStateNode;
				}
			}
			return null;
		}

		/// <summary>
		/// Finds a state node by Guid.
		/// </summary>
		/// <param name="stateNodeGuid">The Guid of the state node to find.</param>
		/// <returns>An SageBaseStateNode that has the supplied Guid, otherwise null if there was
		/// no state node with the supplied Guid.</returns>
		protected SageBaseStateNode FindStateNode(Guid stateNodeGuid)
		{
			// Search for a state node with the supplied Guid
			//
			for (int i = 0; i < Nodes.Count; i++)
			{
				if (Nodes[i] is SageBaseStateNode && (Nodes[i] as SageBaseStateNode).Guid == stateNodeGuid)
				{
					// Found an SageBaseStateNode with Guid stateNodeGuid
					//
					return Nodes[i] as SageBaseStateNode;
				}
			}
			return null;
		}

		/// <summary>
		/// The Update function will update the graph's animations, while the base update function
		/// will update the graph's connections (the transitioning).
		/// </summary>
		/// <param name="deltaTime">The amount of time elapsed since the last update.</param>
		/// <seealso cref="Start"/>
		/// <seealso cref="Stop"/>
		/// <seealso cref="IsActive"/>
		/// <seealso cref="SageStateGraph"/>
		public override void Update(float deltaTime)
		{
			// The base update advances the status first, so the Stopped check sees this frame's
			// status.
			base.Update(deltaTime);

			// Evaluate the state graph after we update its status
			if (Status == SageStatus.Stopped) return;

			// Check if we have a state that pfinder selected
			if (m_oStatePath != null &&
				m_oStatePath.Count > 0 &&
				CurrentStateSlot != null)
			{
				// Check if the current state has finished transitioning out
				if (CurrentStateSlot.IsFinished ||
					(CurrentStateSlot.WrapMode == WrapMode.Loop &&
					CurrentStateSlot.Status == SageStatus.Active))
				{
					// Stop our current state

					if (CurrentStateSlot != null)
						CurrentStateSlot.Stop(CurrentStateSlot.OutTime);

					// Set our new state to be the one after the current state
					m_oPreviousState = m_oCurrentState;
					// The next path entry is entered and then removed. Returning here skips the
					// link-following logic for this frame.
					m_oCurrentState = m_oStatePath[0];

					// Start our new state
					if (CurrentStateSlot != null)
						CurrentStateSlot.Start(CurrentStateSlot.InTime);

					m_oStatePath.RemoveAt(0);
					return;
				}
			}

			// If the current state is finished and we have a link from the state
			// to another state, then start transition to the next state.
			if (CurrentStateSlot != null &&
				CurrentStateSlot.Outputs.Count > 0&&
				CurrentStateSlot.Outputs [0].Links.Count > 0 && 
				CurrentStateSlot.IsFinished)
			{
				// Determine which link we want to take if more than one exists.
				// This is determined by the next state's incost variable, where
				// the state with the lower cost is taken first.
				//
				float lastIncost = float.MaxValue;
				SageBaseStateNode nextState = null;

				// For each link...
				for (int i = 0; i < CurrentStateSlot.Outputs[0].Links.Count; ++i)
				{
					var link = CurrentStateSlot.Outputs[0].Links[i];

					// Check to make sure this link is going to another state
					//
					if (link.Target.Parent is SageBaseStateNodeSlot &&
						link.Target.Parent.Parent is SageBaseStateNode)
					{
						// Link is to state node, check to make sure in cost is valid.
						var nextStateSlot = link.Target.Parent as SageBaseStateNodeSlot;
						var state = link.Target.Parent.Parent as SageBaseStateNode;

						// If this state has an incost that is lower than all other inCosts that
						// we have compared so far, then store it as the best incost. Resulting in
						// the next state being the one with the lowest in cost or the first
						// one in the link list if all in costs are the same.
						//
						if( nextStateSlot.InCost >= 0.0f &&
							nextStateSlot.InCost < lastIncost )
						{
							lastIncost = nextStateSlot.InCost;
							nextState = state;
						}
					}
				}

				// If nextState is set means one of the output links is going to another
				// state, then transition to this state node.
				//
				if( nextState != null )
				{
					// Stop our current state
					//
					if (CurrentStateSlot != null)
						CurrentStateSlot.Stop(CurrentStateSlot.OutTime);

					// Set our new state to be the one after the current state
					//
					m_oPreviousState = m_oCurrentState;
					m_oCurrentState = nextState;

					// Start our new state
					//
					if (CurrentStateSlot != null)
						CurrentStateSlot.Start(CurrentStateSlot.InTime);
				}
				// If no link was valid, and there are links but no link to a state slot,
				// then shut down the graph.
				//
				else
				{
					// Links exist but none lead to a usable state, so the whole graph stops over
					// the current state's OutTime.
					Stop(CurrentStateSlot.OutTime);
				}
			}
			// Check for any links going out of state and if the state is finished, then
			// stop the graph.
			//
			else if( CurrentStateSlot != null )
			{
				// If we dont have any out links...
				if( CurrentStateSlot.Outputs.Count == 0 ||
					CurrentStateSlot.Outputs[0].Links.Count == 0 )
				{
					// ... and the current state is done...
					if (CurrentStateSlot.IsFinished &&
						Status == SageStatus.Active)
					{
						// ...then stop the graph.
						//
						Stop(CurrentStateSlot.OutTime);
					}
				}
			}
		}

		/// <summary>
		/// Determines whether this instance has any children that are active.
		/// </summary>
		/// <returns><c>true</c> if this instance is any child active; otherwise, <c>false</c>.</returns>
		public override bool IsAnyChildActive()
		{
			// If the current state has outgoing links, then we are definitely not stopped and
			// have children active.
			//
			if (CurrentStateSlot != null)
			{
				// Outgoing links mean the graph will move on to another state, so it counts as
				// active even if the base class finds no active child.
				if (CurrentStateSlot.Outputs.Count >= 1)
				{
					if (CurrentStateSlot.Outputs[0].Links.Count >= 1)
					{
						return true;
					}
				}
			}
			return base.IsAnyChildActive();
		}

		#region Writing to / Reading from config

		/// <summary>
		/// Reads from config.
		/// </summary>
		/// <param name="config">The SageGraphConfig with which to initialize this instance.</param>
		public override void ReadFromConfig(SageGraphConfig config)
		{
			// Read it with our parents...
			base.ReadFromConfig(config);

			// Missing keys fall back to these defaults. The keys and defaults here must match
			// WriteToConfig.
			m_fWeight = Config.Floats.Get("Weight", 1.0f);
			m_nLayer = Config.Ints.Get("Layer", 0);
			BlendMode = (AnimationBlendMode)Config.Ints.Get("BlendMode", (int)BlendMode);
			StartActive = Config.Bools.Get("StartActive", StartActive);

			// The Guid constructor throws a FormatException on a malformed stored string.
			m_oInitialStateGuid = new Guid(Config.Strings.Get("InitialStateGuid", Guid.Empty.ToString()));

			// Read in mixing transform configs
			m_oMixingTransformConfigs.Clear();
			// i holds the stored count and j the index. Keys carry the index as a suffix, for
			// example "MixingTransformName0". Recursive defaults to true.
			for (int i = Config.Ints.Get("MixingTransformCount", 0), j = 0; j < i; j++)
			{
				string szMixingTransformName = Config.Strings.Get("MixingTransformName" + j.ToString(), "");
				bool bMixingTransformRecursive = Config.Bools.Get("MixingTransformRecursive" + j.ToString(), true);
				m_oMixingTransformConfigs.Add(new SageMixingTransfromConfig(szMixingTransformName, bMixingTransformRecursive));
			}
		}
	
		/// <summary>
		/// Writes to config.
		/// </summary>
		/// <returns>The SageGraphConfig describing this node.</returns>
		public override SageGraphConfig WriteToConfig()
		{
			Config.Floats.Set("Weight", m_fWeight);
			Config.Ints.Set("Layer", m_nLayer);
			Config.Ints.Set("BlendMode", (int)BlendMode);
			Config.Bools.Set("StartActive", StartActive);

			Config.Strings.Set("InitialStateGuid", m_oInitialStateGuid.ToString());

			// Write out mixing transform configs
			Config.Ints.Set("MixingTransformCount", m_oMixingTransformConfigs.Count);
			// Writing fewer entries than before leaves the higher-index keys in Config.
			// ReadFromConfig ignores them because it reads only up to MixingTransformCount.
			for (int i = 0; i < m_oMixingTransformConfigs.Count; i++)
			{
				Config.Strings.Set("MixingTransformName" + i.ToString(), m_oMixingTransformConfigs[i].m_szName);
				Config.Bools.Set("MixingTransformRecursive" + i.ToString(), m_oMixingTransformConfigs[i].m_bRecursive);
			}

			return base.WriteToConfig();
		}

		#endregion

		/// <summary>
		/// The weight value of this state graph.
		/// </summary>
		/// <seealso cref="Weight"/>
		float m_fWeight = 1.0f;

		/// <summary>
		/// The layer number that this state graph will reside in.
		/// </summary>
		/// <seealso cref="Layer"/>
		int m_nLayer = 0;

		/// <summary>
		/// The blend mode of the state graph.
		/// </summary>
		/// <seealso cref="AnimationBlendMode"/>
		AnimationBlendMode m_oBlendMode = AnimationBlendMode.Blend;

		/// <summary>
		/// True if this state graph will start active.
		/// </summary>
		/// <seealso cref="StartActive"/>
		bool m_bStartActive = true;

		/// <summary>
		/// The guid of the initial state.
		/// </summary>
		/// <seealso cref="InitialState"/>
		Guid m_oInitialStateGuid = Guid.Empty;

		/// <summary>
		/// The current state that this state graph is in.
		/// </summary>
		/// <seealso cref="SageBaseStateNode"/>
		SageBaseStateNode m_oCurrentState;

		/// <summary>
		/// The previous state that this state graph was in.
		/// </summary>
		/// <seealso cref="SageBaseStateNode"/>
		SageBaseStateNode m_oPreviousState;
		
		/// <summary>
		/// The list of all mixing transform configs.
		/// </summary>
		/// <seealso cref="MixingTransformConfigs"/>
		List<SageMixingTransfromConfig> m_oMixingTransformConfigs = new List<SageMixingTransfromConfig>();

		/// <summary>
		/// The list of all mixing transforms.
		/// </summary>
		/// <seealso cref="MixingTransforms"/>
		List<SageMixingTransfrom> m_oMixingTransforms = new List<SageMixingTransfrom>();

		/// <summary>
		/// The path of states taken to reach the target state.
		/// </summary>
		/// <seealso cref="SageStatePathfinder.GetPath"/>
		List<SageBaseStateNode> m_oStatePath = new List<SageBaseStateNode>();
	}
}
