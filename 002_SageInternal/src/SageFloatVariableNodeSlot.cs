using System;

namespace SageInternal
{
#region Float Variable Port Node Slot
	/// <summary>
	/// A node slot containing just a reference to a global float variable.
	/// Used as a trigger to state machine transitions, blend drivers, root motion modifiers, etc.
	/// It's deferred value is always the variables normalized value.
	/// </summary>
	public class SageFloatVariableNodeSlot : SageBaseNodeSlot
	{
		private const int mc_nValueOutputPortIndex = 0;
		
		private ISageFloatVariable m_oFloatVariable;
		public ISageFloatVariable FloatVariable
		{
			get { return m_oFloatVariable; }
			set {
					if( m_oFloatVariable != value )
					{
						if( m_oFloatVariable != null )
						{
						    // The old variable is unsubscribed before the new one is assigned, so
						    // a replaced variable no longer drives this slot.
						    DestroyDelegate();
							m_oFloatVariable = null;
							m_oFloatVariableGuid = Guid.Empty;
						}
						m_oFloatVariable = value;

						if( m_oFloatVariable != null )
						{
							m_oFloatVariableGuid = m_oFloatVariable.Guid;
							CreateDelegate();
						}
				}
			}
		}
		private Guid m_oFloatVariableGuid = Guid.Empty;

		private OnSageVariableChangedDelegate m_oOnChangedDelegate;
		
		public override SageNodeSlotType NodeSlotType { get { return SageNodeSlotType.FloatVariable; } }
		
		public SageFloatVariableNodeSlot() : base() {
		}

		public override void Init()
		{
			base.Init();
			
			// Create our output port
			SageFactory.CreateNodePort( this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Output );
		}
		
		protected void CreateDelegate()
		{
			DestroyDelegate();
			
			// Subscribes only while the owning graph is not stopped; a stopped graph subscribes
			// later when its status changes to Starting.
			if( m_oFloatVariable != null && m_oOnChangedDelegate == null && Graph != null && Graph.Status != SageStatus.Stopped )
			{
				m_oOnChangedDelegate = new OnSageVariableChangedDelegate(OnVariableChanged);
				m_oFloatVariable.OnChanged += m_oOnChangedDelegate;
				
				// Send out our initial values
				if( Outputs.Count > 0 )
				{
					// Pushes the current normalized value at once so listeners do not wait for the
					// next change.
					Outputs[mc_nValueOutputPortIndex].Value = m_oFloatVariable.NormalizedValue;
				}
			}
		}
		
		protected void DestroyDelegate()
		{
			if( m_oFloatVariable != null && m_oOnChangedDelegate != null )
			{
				m_oFloatVariable.OnChanged -= m_oOnChangedDelegate;
				m_oOnChangedDelegate = null;
			}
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
		
		public override void PostInit()
		{
			base.PostInit();
			
			// Send out our initial values
			if( Graph.Status != SageStatus.Stopped &&
				Outputs.Count > 0 && m_oFloatVariable != null )
			{
				Outputs[mc_nValueOutputPortIndex].Value = m_oFloatVariable.NormalizedValue;
			}
		}
		
		public void OnVariableChanged(SageVariableType variableType, object value)
		{
			if( Graph.Status != SageStatus.Stopped &&
				Outputs.Count > 0 && m_oFloatVariable != null )
			{
				Outputs[mc_nValueOutputPortIndex].Value = m_oFloatVariable.NormalizedValue;
			}
		}
		
		public override void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			base.OnGraphStatusChanged(oldStatus, newStatus);
			
			// If we're just starting up, create our delegates
			if( newStatus == SageStatus.Starting )
			{
				CreateDelegate();
			}
			// If we're shutting down, destroy our delegates
			else if( newStatus == SageStatus.Stopping )
			{
				DestroyDelegate();
			}
		}
		
		public override void ReadFromConfig(SageNodeSlotConfig config)
		{
			base.ReadFromConfig(config);
			
			// Read our variable reference
			DestroyDelegate();
			m_oFloatVariable = null;
			// When the config has no VariableGuid, the current guid is kept as the default.
			m_oFloatVariableGuid = new Guid(Config.Strings.Get("VariableGuid", m_oFloatVariableGuid.ToString()));
			
			if( m_oFloatVariableGuid != Guid.Empty && Library != null )
			{
				for( int i=0; i < Library.Variables.Count; ++i )
				{
					if( Library.Variables[i] is ISageFloatVariable && Library.Variables[i].Guid == m_oFloatVariableGuid )
					{
						FloatVariable = Library.Variables[i] as ISageFloatVariable;
						break;
					}
				}
			}
			
			// Send out our initial values
			if( Graph.Status != SageStatus.Stopped &&
				Outputs.Count > 0 && m_oFloatVariable != null )
			{
				Outputs[mc_nValueOutputPortIndex].Value = m_oFloatVariable.NormalizedValue;
			}
		}
		
		public override SageNodeSlotConfig WriteToConfig()
		{
			// The guid, not the variable reference, is saved so the link can be resolved again on
			// load.
			Config.Strings.Set("VariableGuid", m_oFloatVariableGuid.ToString());
			return base.WriteToConfig();
		}
	}
#endregion
}
