using System.Xml.Serialization;
using UnityEngine;

namespace SageInternal
{
	/// <summary>
	/// SageBaseStateNodeSlot is the base class of all state node slots.
	/// </summary>
	public abstract class SageBaseStateNodeSlot : SageBaseNodeSlot
	{
		// time in state
		private float m_fTimeInState;
		
		/// <summary>
		/// Gets whether this node slot has finished its execution.
		/// </summary>
		/// <value>
		/// Returns true if the execution has finished, false otherwise.
		/// </value>
		public abstract bool IsFinished { get; }
		
		/// <summary>
		/// Gets the current status of this node.
		/// </summary>
		/// <value>
		/// Returns the current status.
		/// </value>
		public abstract SageStatus Status { get; }
		
		/// <summary>
		/// Gets the current status position in percentage.
		/// </summary>
		/// <value>
		/// Returns the current status position as a percentage.
		/// </value>
		public abstract float StatusPerc { get; }
		
		/// <summary>
		/// Gets or sets the time value for this node to reach the blend in state.
		/// </summary>
		/// <value>
		/// Returns the time in seconds.
		/// </value>
		public abstract float InTime { get; set; }

		/// <summary>
		/// Gets or sets the optional cost in seconds for this node to reach the blend in state.
		/// </summary>
		/// <value>
		/// Returns the cost in seconds.
		/// </value>
		public abstract float InCost { get; set; }
		
		/// <summary>
		/// Gets or sets the out time value for this node.
		/// </summary>
		/// <value>
		/// Returns the out time in seconds.
		/// </value>
		public abstract float OutTime { get; set; }
		
		/// <summary>
		/// Gets the wrap mode for this node.
		/// </summary>
		/// <value>
		/// Returns the wrap mode enumerator.
		/// </value>
		public abstract WrapMode WrapMode { get; }
		
		/// <summary>
		/// Gets the time in state as a value in seconds.
		/// </summary>
		/// <value>
		/// Returns the tiem in state in seconds.
		/// </value>
		public float TimeInState
		{
			get { return m_fTimeInState; }
		}
		
		/// <summary>
		/// Start the execution of this node slot.
		/// </summary>
		/// <param name="startTime">now</param>
		public virtual void Start(float startTime)
		{
			// Turns on the reaction of every condition state slot reached through any link of any
			// output; other link targets are left untouched. Time in state is not reset here.
			for(int i = 0; i < Outputs.Count; i++)
			{
				for(int j = 0; j < Outputs[i].Links.Count; j++)
				{
					if(Outputs[i].Links[j].Target.Parent is SageConditionStateNodeSlot)
					{
						(Outputs[i].Links[j].Target.Parent as SageConditionStateNodeSlot).ReactionActive = true;
					}
				}
			}
			return;
		}
		
		/// <summary>
		/// Stop the execution of this node slot.
		/// </summary>
		/// <param name="stopTime">now</param>
		public virtual void Stop(float stopTime)
		{
			// Mirrors Start: turns off the reaction of every condition state slot linked from an
			// output.
			for(int i = 0; i < Outputs.Count; i++)
			{
				for(int j = 0; j < Outputs[i].Links.Count; j++)
				{
					if(Outputs[i].Links[j].Target.Parent is SageConditionStateNodeSlot)
					{
						(Outputs[i].Links[j].Target.Parent as SageConditionStateNodeSlot).ReactionActive = false;
					}
				}
			}
			return;
		}
		
		/// <summary>
		/// Update the node slot - accumulates the time in state while not stopped.
		/// </summary>
		/// <param name="deltaTime">time delta since last frame</param>
		public override void Update(float deltaTime)
		{
			// Time builds up under any status except Stopped; three updates of 0.016 s give 0.048
			// s.
			if(Status != SageStatus.Stopped)
			{
				m_fTimeInState += deltaTime;
			}
			else
			{
				// Reset on every update while stopped, so the count restarts from 0 only if at
				// least one update runs between Stop and the next Start.
				m_fTimeInState = 0.0f;
			}
			base.Update(deltaTime);
			return;
		}
	}
}
