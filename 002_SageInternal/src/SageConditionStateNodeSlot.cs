/*
 * Watches a bound float variable, compares it with ConditionValue using the chosen operator, and
 * switches the state graph when the result turns true. The variable's OnChanged handler is
 * attached only while the graph is not Stopped: it is created on Starting and removed on Stopping.
 * UpdateCondition records a false-to-true change, and the next Update acts on it. Update picks the
 * linked target state with the lowest non-negative InCost and either forces it or transitions to
 * it. The settings and the variable Guid persist in config, and the variable is found again by
 * Guid in the Library.
 */
using System;
using UnityEngine;

namespace SageInternal
{
	/// <summary>
	/// A ISageNodeSlot node slot that will process a condition stat and trigger reactions on the master node.
	/// </summary>
	public class SageConditionStateNodeSlot : SageBaseStateNodeSlot
	{
		#region Types

		public enum SageConditionType
		{
			Less,
			LessEqual,
			Greater,
			GreaterEqual,
			Equal,
			NotEqual,
		}

		public enum SageConditionReaction
		{
			DoNothing,
			Transisiton,
		}
		#endregion

		#region Fields

		private float m_fConditionValue;
		/// <summary>
		/// The last value passed to UpdateCondition, re-evaluated whenever the operator, reaction
		/// or threshold changes.
		/// </summary>
		private float m_fCurrentValue;
		private bool m_bConditionSatisfied;
		private bool m_bReactionActive;
		/// <summary>
		/// Set to 0.1 after a transition fires. While it is positive, a new trigger is consumed
		/// without acting.
		/// </summary>
		private float m_fReactionCooldown;
		/// <summary>
		/// An edge flag set by UpdateCondition on a false-to-true change and cleared by Update or
		/// ReadFromConfig.
		/// </summary>
		private bool m_bConditionJustSatisfied;
		private ISageFloatVariable m_oFloatVariable;
		private OnSageVariableChangedDelegate m_oOnChangedDelegate;

		private SageConditionType m_eConditionType = SageConditionType.Equal;
		private SageConditionReaction m_eConditionReaction = SageConditionReaction.Transisiton;

		/// <summary>
		/// Kept apart from the variable so that WriteToConfig can persist the binding. It is Empty
		/// when no variable is bound.
		/// </summary>
		private Guid m_oFloatVariableGuid = Guid.Empty;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the type of the node slot.
		/// </summary>
		/// <value>The type of the node slot.</value>
		override public SageNodeSlotType NodeSlotType
		{
			get
			{
				return SageNodeSlotType.ConditionState;
			}
		}

		public bool ConditionSatisfied
		{
			get
			{
				return m_bConditionSatisfied;
			}
		}

		public SageConditionType ConditionType
		{
			get
			{
				return m_eConditionType;
			}
			set
			{
				m_eConditionType = value;
				// Re-evaluating here can set the edge flag, so changing settings on a running
				// graph can trigger a transition.
				UpdateCondition(m_fCurrentValue);
			}
		}

		public SageConditionReaction ConditionReaction
		{
			get
			{
				return m_eConditionReaction;
			}
			set
			{
				m_eConditionReaction = value;
				UpdateCondition(m_fCurrentValue);
			}
		}

		public float ConditionValue
		{
			get
			{
				return m_fConditionValue;
			}
			set
			{
				m_fConditionValue = value;
				UpdateCondition(m_fCurrentValue);
			}
		}

		/// <summary>
		/// When the input port is unlinked, the stored flag is ignored. The result is false if the
		/// only output link leads to the current state slot, and otherwise true for the Transition
		/// reaction. A linked input returns the stored flag, which Update clears after firing.
		/// </summary>
		public bool ReactionActive
		{
			get
			{
				if (Inputs.Count > 0)
				{
					if (Inputs[0].Links.Count == 0)
					{
						if (Graph != null)
						{
							SageStateGraph stateGraph = Graph as SageStateGraph;
							if (stateGraph != null)
							{
								if (Outputs.Count > 0)
								{
									if (Outputs[0].Links.Count == 1)
									{
										if (Outputs[0].Links[0].Target.Parent == stateGraph.CurrentStateSlot)
										{
											return false;
										}
									}
								}
							}
						}
						return m_eConditionReaction == SageConditionReaction.Transisiton;
					}
				}
				return m_bReactionActive;
			}
			set
			{
				m_bReactionActive = value;
			}
		}

		public ISageFloatVariable FloatVariable
		{
			get
			{
				return m_oFloatVariable;
			}
			// Unhooks the old variable and records the new variable's Guid. Setting null leaves
			// the Guid Empty. CreateDelegate hooks the new variable only if the graph is running.
			set
			{
				if (m_oFloatVariable != value)
				{
					if (m_oFloatVariable != null)
					{
						DestroyDelegate();
						m_oFloatVariable = null;
						m_oFloatVariableGuid = Guid.Empty;
					}
					m_oFloatVariable = value;
					if (m_oFloatVariable != null)
					{
						m_oFloatVariableGuid = m_oFloatVariable.Guid;
						CreateDelegate();
					}
				}
			}
		}
		#endregion

		protected void CreateDelegate()
		{
			// Removing first keeps at most one handler on the variable. A new handler also
			// evaluates the current value at once, so a condition already true raises the edge
			// flag.
			DestroyDelegate();
			if (m_oFloatVariable != null && m_oOnChangedDelegate == null)
			{
				if (Graph != null && Graph.Status != SageStatus.Stopped)
				{
					m_oOnChangedDelegate = new OnSageVariableChangedDelegate(OnVariableChanged);
					m_oFloatVariable.OnChanged += m_oOnChangedDelegate;
					UpdateCondition(m_oFloatVariable.Value);
				}
			}
		}

		protected void DestroyDelegate()
		{
			if (m_oFloatVariable != null && m_oOnChangedDelegate != null)
			{
				m_oFloatVariable.OnChanged -= m_oOnChangedDelegate;
				m_oOnChangedDelegate = null;
			}
		}

		/// <summary>
		/// Handles the changed event of the bound variable.
		/// </summary>
		/// <param name="variableType">Variable type.</param>
		/// <param name="value">Value.</param>
		public void OnVariableChanged(SageVariableType variableType, object value)
		{
			// The value argument is ignored and the variable's Value is read again. Changes while
			// the graph is Stopped are dropped.
			if (Graph.Status != SageStatus.Stopped)
			{
				if (m_oFloatVariable != null)
				{
					UpdateCondition(m_oFloatVariable.Value);
				}
			}
		}


		/// <summary>
		/// The slot has no playback of its own: it reports finished, Stopped and zero progress
		/// whatever its state.
		/// </summary>
		public override bool IsFinished
		{
			get
			{
				return true;
			}
		}

		public override SageStatus Status
		{
			get
			{
				return SageStatus.Stopped;
			}
		}

		public override float StatusPerc
		{
			get
			{
				return 0.0f;
			}
		}

		public override WrapMode WrapMode
		{
			get
			{
				return WrapMode.Default;
			}
		}

		#region ISageDefaultTime

		/// <summary>
		/// In and out times are fixed at zero, and the setters discard their values.
		/// </summary>
		public override float InTime
		{
			get
			{
				return 0.0f;
			}
			set
			{
			}
		}

		public override float OutTime
		{
			get
			{
				return 0.0f;
			}
			set
			{
			}
		}

		#endregion

		#region ISageDefaultCost

		public override float InCost
		{
			get
			{
				// A negative cost marks this slot as not enterable while its condition fails.
				// Update applies the same rule to targets, skipping any with a negative InCost.
				if (!m_bConditionSatisfied)
				{
					return -1;
				}
				return 0.0f;
			}
			set
			{
			}
		}

		#endregion

		public override void Start(float startTime)
		{
			base.Start(startTime);
		}

		/// <summary>
		/// Stops and this instance.
		/// </summary>
		public override void Stop(float stopTime)
		{
			base.Stop(stopTime);
		}

		/// <summary>
		/// Ensure that all input/output ports are created.
		/// </summary>
		override public void EnsureAllPortsCreated()
		{
			// Ensures one untyped input and one untyped output. ReactionActive and Update read
			// port 0 of each.
			base.EnsureAllPortsCreated();
			if (Inputs.Count == 0)
			{
				SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.None, SageNodePortDirection.Input);
			}
			if (Outputs.Count == 0)
			{
				SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.None, SageNodePortDirection.Output);
			}
		}

		/// <summary>
		/// Call's after Init. To initialize base variables which are initialized in Init.
		/// </summary>
		public override void PostInit()
		{
			base.PostInit();
			// Brings the condition up to date when post-init runs on a graph that is already
			// running.
			if (Graph.Status != SageStatus.Stopped)
			{
				if (m_oFloatVariable != null)
				{
					UpdateCondition(m_oFloatVariable.Value);
				}
			}
		}

		override public bool IsActive()
		{
			return base.IsActive();
		}

		/// <summary>
		/// Ties the variable subscription to the graph status. Active and Stopped add nothing. The
		/// base graph's Start(0) passes through Starting, so it still subscribes.
		/// </summary>
		override public void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			base.OnGraphStatusChanged(oldStatus, newStatus);
			switch (newStatus)
			{
				case SageStatus.Starting:
					{
						CreateDelegate();
					}
					break;
				case SageStatus.Stopping:
					{
						DestroyDelegate();
					}
					break;
			}
		}

		/// <summary>
		/// Updates this instance.
		/// </summary>
		override public void Update(float deltaTime)
		{
			base.Update(deltaTime);
			// Decremented only while positive, so it can end slightly below zero.
			if (m_fReactionCooldown > 0.0f)
			{
				m_fReactionCooldown -= deltaTime;
			}

			if (m_bConditionSatisfied)
			{
				if (m_bConditionJustSatisfied && ReactionActive)
				{
					if (m_eConditionReaction == SageConditionReaction.Transisiton)
					{
						// The edge flag is cleared even when the cooldown blocks firing, so that
						// trigger is consumed without a transition.
						m_bConditionJustSatisfied = false;
						if (m_fReactionCooldown <= 0.0f)
						{
							m_bReactionActive = false;

							m_fReactionCooldown = 0.1f;
							// Chooses the lowest non-negative InCost among output links whose
							// target port sits in a state slot of a state node; on a tie the first
							// link wins. Example: target costs 2, -1 and 0.5 select the 0.5
							// target.
							float outCost = float.MaxValue;
							SageBaseStateNode connectedNode = null;
							for (int linkIndex = 0; linkIndex < Outputs[0].Links.Count; linkIndex++)
							{
								ISageNodeLink link = Outputs[0].Links[linkIndex];
								if (link.Target.Parent is SageBaseStateNodeSlot)
								{
									if (link.Target.Parent.Parent is SageBaseStateNode)
									{
										SageBaseStateNodeSlot targetStateNodeSlot = link.Target.Parent as SageBaseStateNodeSlot;
										SageBaseStateNode targetStateNode = link.Target.Parent.Parent as SageBaseStateNode;
										if (targetStateNodeSlot.InCost >= 0 && targetStateNodeSlot.InCost < outCost)
										{
											outCost = targetStateNodeSlot.InCost;
											connectedNode = targetStateNode;
										}
									}
								}
							}
							if (connectedNode != null)
							{
								if (Graph != null)
								{
									if (Graph is ISageStateGraph)
									{
										// An unlinked input forces the state using the target
										// slot's InTime; a linked input requests a normal
										// transition.
										if ((Inputs.Count > 0 && Inputs[0].Links.Count == 0))
										{
											(Graph as SageStateGraph).ForceState(connectedNode, connectedNode.StateSlot.InTime);
										}
										else
										{
											(Graph as SageStateGraph).TransitionToState(connectedNode);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The value is stored even when no variable is bound, and in that case the condition is
		/// false. Equal and NotEqual compare floats exactly. Example, Greater 5: the values 3, 6, 7
		/// raise the edge flag at 6 only; falling to 4 and rising to 6 raises it again.
		/// </summary>
		public void UpdateCondition(float value)
		{
			m_fCurrentValue = value;
			if (m_oFloatVariable != null)
			{
				bool previousConditionSatisfied = m_bConditionSatisfied;
				switch (m_eConditionType)
				{
					case SageConditionType.Less:
						{
							m_bConditionSatisfied = (m_fCurrentValue < m_fConditionValue);
						}
						break;
					case SageConditionType.LessEqual:
						{
							m_bConditionSatisfied = (m_fCurrentValue <= m_fConditionValue);
						}
						break;
					case SageConditionType.Greater:
						{
							m_bConditionSatisfied = (m_fCurrentValue > m_fConditionValue);
						}
						break;
					case SageConditionType.GreaterEqual:
						{
							m_bConditionSatisfied = (m_fCurrentValue >= m_fConditionValue);
						}
						break;
					case SageConditionType.Equal:
						{
							m_bConditionSatisfied = (m_fCurrentValue == m_fConditionValue);
						}
						break;
					case SageConditionType.NotEqual:
						{
							m_bConditionSatisfied = (m_fCurrentValue != m_fConditionValue);
						}
						break;
				}

				if (m_eConditionReaction == SageConditionReaction.Transisiton && previousConditionSatisfied == false)
				{
					if (m_bConditionSatisfied)
					{
						m_bConditionJustSatisfied = true;
					}
				}
			}
			else
			{
				m_bConditionSatisfied = false;
			}
		}

		public override void ReadFromConfig(SageNodeSlotConfig config)
		{
			base.ReadFromConfig(config);
			// Missing keys default to Equal, Transition and 0.
			m_eConditionType = (SageConditionType)Config.Ints.Get("ConditionType", (int)SageConditionType.Equal);
			m_eConditionReaction = (SageConditionReaction)Config.Ints.Get("ConditionReaction", (int)SageConditionReaction.Transisiton);
			m_fConditionValue = Config.Floats.Get("ConditionValue", 0.0f);
			DestroyDelegate();
			m_oFloatVariable = null;
			// Falls back to the current Guid when the key is absent. If no float variable in the
			// Library matches, the Guid is kept but the variable stays null, so WriteToConfig
			// still writes the Guid.
			m_oFloatVariableGuid = new Guid(Config.Strings.Get("VariableGuid", m_oFloatVariableGuid.ToString()));
			if (m_oFloatVariableGuid != Guid.Empty)
			{
				if (Library != null)
				{
					for (int i = 0; i < Library.Variables.Count; i++)
					{
						if (Library.Variables[i] is ISageFloatVariable)
						{
							if (Library.Variables[i].Guid == m_oFloatVariableGuid)
							{
								// Binding through the property subscribes at once if the graph is
								// running.
								FloatVariable = Library.Variables[i] as ISageFloatVariable;
								break;
							}
						}
					}
				}
			}
			if (Graph.Status != SageStatus.Stopped)
			{
				if (m_oFloatVariable != null)
				{
					UpdateCondition(m_oFloatVariable.Value);
					// Clearing the edge flag stops a load from triggering a transition by itself.
					m_bConditionJustSatisfied = false;
				}
			}
		}

		public override SageNodeSlotConfig WriteToConfig()
		{
			// The keys are set before the base call, which presumably serialises Config.
			Config.Ints.Set("ConditionType", (int)m_eConditionType);
			Config.Ints.Set("ConditionReaction", (int)m_eConditionReaction);
			Config.Floats.Set("ConditionValue", m_fConditionValue);
			Config.Strings.Set("VariableGuid", m_oFloatVariableGuid.ToString());
			return base.WriteToConfig();
		}
	}
}
