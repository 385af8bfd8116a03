using UnityEngine;

namespace SageInternal
{
	/// <summary>
	/// A ISageNodeSlot node slot that will find the min float value between all Float input slots and set all Float output slots to it.
	/// </summary>
	public class SageFloatMinNodeSlot : SageBaseNodeSlot
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SageInternal.SageFloatMinNodeSlot"/> class.
		/// </summary>
		public SageFloatMinNodeSlot()
		{
		}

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
				return SageNodeSlotType.FloatMin;
			}
		}

		#endregion

		#region Event Callbacks

		/// <summary>
		/// Get's called when an INPUT port's value has changed
		/// </summary>
		override public void OnInputValueChanged(ISageNodePort source, int portIndex, object value)
		{
			// Any Float input change recomputes over every Float input that has a value, not only
			// the source port.
			if (source.VariableType == SageVariableType.Float)
			{
				float minFoundValue = float.MaxValue;
				int foundFloatInputs = 0;
				for (int sourceIndex = 0; sourceIndex < Inputs.Count; sourceIndex++)
				{
					if (Inputs[sourceIndex].VariableType == SageVariableType.Float)
					{
						if (Inputs[sourceIndex].Value != null)
						{
							// Assumes a Float port's Value holds a boxed float.
							minFoundValue = Mathf.Min(minFoundValue, (float)Inputs[sourceIndex].Value);
							foundFloatInputs++;
						}
					}
				}

				// When no Float input has a value yet, the outputs keep their previous values.
				if (foundFloatInputs > 0)
				{
					for (int targetIndex = 0; targetIndex < Outputs.Count; targetIndex++)
					{
						if (Outputs[targetIndex].VariableType == SageVariableType.Float)
						{
							Outputs[targetIndex].Value = minFoundValue;
						}
					}
				}
			}
		}

		/// <summary>
		/// Ensure that all input/output ports are created.
		/// </summary>
		override public void EnsureAllPortsCreated()
		{
			// Guarantees at least two Float inputs and one Float output. Ports beyond these are
			// left as they are.
			base.EnsureAllPortsCreated();

			if (Inputs.Count == 0)
			{
				SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);
			}
			if (Inputs.Count == 1)
			{
				SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);
			}
			if (Outputs.Count == 0)
			{
				SageFactory.CreateNodePort(this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Output);
			}
		}

		#endregion
	}
}
