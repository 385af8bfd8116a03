namespace SageInternal
{
#region Float Blend Entry Node Slot
	/// <summary>
	/// A node slot used to define a blend entry on a blend controller.  It defines the
	/// range of values where it's output blend value will ramp to one, when all other
	/// ranges of blending entries are either above or below. The output value is driven
	/// from the port defined on a parent node.
	/// </summary>
	public class SageFloatBlendEntryNodeSlot : SageBaseNodeSlot
	{
		public float Min
		{
			get { return m_fMin; }
			set {
				if( m_fMin != value )
				{
					m_fMin = value;
					// Min is clamped so it never exceeds Max.
					if( m_fMin > m_fMax )
					{
						m_fMin = m_fMax;
					}
				}
			}
		}
		private float m_fMin = 0.0f;
		
		public float Max
		{
			get { return m_fMax; }
			set {
			    if( m_fMax != value )
				{
					m_fMax = value;
					// Max is clamped so it never drops below Min.
					if( m_fMax < m_fMin )
					{
						m_fMax = m_fMin;
					}
				}
			}
		}
		private float m_fMax = 1.0f;
		
		public override SageNodeSlotType NodeSlotType { get { return SageNodeSlotType.FloatBlendEntry; } }
		
		public SageFloatBlendEntryNodeSlot() : base() {
		}

		public override void Init()
		{
			base.Init();
			
			// Create our output port
			SageFactory.CreateNodePort( this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Output );
		}
		
		public override void EnsureAllPortsCreated()
		{
			base.EnsureAllPortsCreated();
			
			// Create our output port if it's not created
			if( Outputs.Count == 0 )
			{
				// Create our output port
				SageFactory.CreateNodePort( this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Output );
			}
		}
		
		public override void ReadFromConfig(SageNodeSlotConfig config)
		{
			base.ReadFromConfig(config);
			
			// Min is read before Max, so a configured min above the current max is clamped to that
			// max first; it is read again once Max is loaded.
			Min = Config.Floats.Get("Min", Min);
			Max = Config.Floats.Get("Max", Max);
			Min = Config.Floats.Get("Min", Min);
		}
		
		public override SageNodeSlotConfig WriteToConfig()
		{
			Config.Floats.Set("Min", Min);
			Config.Floats.Set("Max", Max);
			
			return base.WriteToConfig();
		}
	}
#endregion
}
