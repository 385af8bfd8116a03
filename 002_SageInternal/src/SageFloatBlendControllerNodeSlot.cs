using System;
using System.Collections.Generic;

namespace SageInternal
{
#region Float Blend Controller Node Slot
	/// <summary>
	/// A node slot used to drive blending from a single variable root port.  This variable
	/// is compared against all child blend entry nodes and blend out the output values of
	/// the blend entries based on where the variable lies in their range.
	/// </summary>
	public class SageFloatBlendControllerNodeSlot : SageBaseNodeSlot
	{
		private const int mc_nOutputBlendPortIndex = 0;
	
		private float m_fOutputMultiplier = 1.0f;		// Output value multiplier
		private float m_fCurrentBlendingMaxOfMins = 1.0f; // Highest min amongst active blend entries
		private float m_fCurrentBlendingMinOfMaxs = 0.0f; // Lowest max amongst active blend entries
		
		/// <summary>
		/// Holds the last input value so repeated equal inputs are ignored.
		/// </summary>
		private float m_fValue;							// Current value of the variable

		private List<SageFloatBlendEntryNodeSlot> m_oBlendingSlots = new List<SageFloatBlendEntryNodeSlot>(5);
		
		public override SageNodeSlotType NodeSlotType { get { return SageNodeSlotType.FloatBlendController; } }
		
		public SageFloatBlendControllerNodeSlot() : base() {
		}
		
		public override void Init()
		{
			base.Init();
			
			// Create our 1 initial root port -- variable in
			SageFactory.CreateNodePort( this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input );
		}
		
		public override void PostInit()
		{
			base.PostInit();
			
			//Force an input value changed aswell
			m_fValue = float.NegativeInfinity;
		}
		
		public override void EnsureAllPortsCreated()
		{
			base.EnsureAllPortsCreated();
			
			// Create our 1 initial root port if it's not created -- variable in
			if( Inputs.Count == 0 )
			{
				SageFactory.CreateNodePort( this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input );
			}
			
			// Create our 2nd root port if it's not created -- output blend multiplier
			if( Inputs.Count == 1 )
			{
			    SageFactory.CreateNodePort( this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input );
			}			
		}
		
		public void UpdateBlendOutputs()
		{
			// Clear our blend count
			m_fCurrentBlendingMinOfMaxs = 1f;
			m_fCurrentBlendingMaxOfMins = 0f;	

			//Clear our previous blend list
			m_oBlendingSlots.Clear();			
			
			//1. Check if we're blending and low high min and max values
			for( int i=1; i < Parent.Slots.Count; ++i )
			{
				if( Parent.Slots[i] is SageFloatBlendEntryNodeSlot )
				{
					SageFloatBlendEntryNodeSlot entrySlot = Parent.Slots[i] as SageFloatBlendEntryNodeSlot;
					//Check to see if we're within bounds of the current slot's scope
					if( m_fValue >= entrySlot.Min && m_fValue <= entrySlot.Max )
					{
						//Sort them into our blending slot
						m_oBlendingSlots.Add(entrySlot);
						
						//Track the lowest max and the highest min of the blending slots
						if(entrySlot.Max < m_fCurrentBlendingMinOfMaxs)
						{
							m_fCurrentBlendingMinOfMaxs = entrySlot.Max;
						}
						if(entrySlot.Min > m_fCurrentBlendingMaxOfMins)
						{
							m_fCurrentBlendingMaxOfMins = entrySlot.Min;
						}					
					}
					else
					{
						//Force this value to 0 to prevent cruft
						if(entrySlot.Outputs.Count > 0)
							entrySlot.Outputs[mc_nOutputBlendPortIndex].Value = 0f;
					}
				}
			}

			//2. Calculate triangle math simple way
			//calculate blending ambiguity "scale" (an even split where two ranges only touch)
			float blendAmountFactor = m_fCurrentBlendingMaxOfMins == m_fCurrentBlendingMinOfMaxs ? 0.5f : (m_fValue - m_fCurrentBlendingMinOfMaxs) / (m_fCurrentBlendingMaxOfMins - m_fCurrentBlendingMinOfMaxs);

			//Check if you have only one output to blend from
			if(m_oBlendingSlots.Count == 1)
			{
				if(m_oBlendingSlots[0].Outputs.Count > 0)
				{
					m_oBlendingSlots[0].Outputs[mc_nOutputBlendPortIndex].Value =
						1.0f * m_fOutputMultiplier;				
				}
			}
			else
			{
				//Iterate over the two values we're branching from and blend at that rate
				for(int i=0; i < m_oBlendingSlots.Count; ++i)
				{
				    float left = Math.Abs(m_oBlendingSlots[i].Min - m_fCurrentBlendingMinOfMaxs);
					float right = Math.Abs(m_oBlendingSlots[i].Max - m_fCurrentBlendingMaxOfMins);
					
					//Output firmly corresponds to which position we're currently at
					bool bIsFirst = (left < right);
					float influence = bIsFirst ? (1.0f - blendAmountFactor) : blendAmountFactor;
				
					if(m_oBlendingSlots[i].Outputs.Count > 0)
					{
						m_oBlendingSlots[i].Outputs[mc_nOutputBlendPortIndex].Value =
							influence * m_fOutputMultiplier;
					}
				}
			}
		}
		
		// Callback for when a variable is pushed into our control value
		public override void OnInputValueChanged(ISageNodePort source, int portIndex, object value)
		{
			// Port 0 carries the driving variable and port 1 the output multiplier.
			if( source != null && source.VariableType == SageVariableType.Float && portIndex == 0 )
			{
				float normValue = (float)value;
				
				// Only do something if the value actually differs
				if( normValue != m_fValue )
				{
					m_fValue = normValue;

					UpdateBlendOutputs();
				}
			}
			else if( source != null && source.VariableType == SageVariableType.Float && portIndex == 1 )
			{
				float blendMultiplierValue = (float)value;
				if( blendMultiplierValue != m_fOutputMultiplier )
				{
					m_fOutputMultiplier = blendMultiplierValue;

					UpdateBlendOutputs();
				}
			}
		}
	}
#endregion
}
