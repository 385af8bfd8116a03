/*
 * Trigger slot that holds a trigger name and a force-transition flag, saves both in its config,
 * and makes sure it has an output port.
 */
namespace SageInternal
{
	public class SageTriggerNodeSlot : SageBaseNodeSlot
	{
		#region Member variables
		private bool m_bForceTransition = false;
		#endregion

		#region Properties
		#region Implementation ISageNodeSlot

		public override SageNodeSlotType NodeSlotType
		{
			get { return SageNodeSlotType.Trigger; }
		}
		#endregion

		public string TriggerName
		{
			get { return m_szTriggerName; }
			set { m_szTriggerName = value; }
		}
		private string m_szTriggerName = "TriggerName";

		public bool ForceTransition
		{
			get { return m_bForceTransition; }
			set { m_bForceTransition = value; }
		}
		#endregion

		#region Public Methods
		#region Overrides ISageNodeSlot
		public override void EnsureAllPortsCreated()
		{
			base.EnsureAllPortsCreated();
			// Adds the port only when none exists, so repeated calls don't add more.
			if (Outputs.Count == 0)
			{
				SageFactory.CreateNodePort(this, SageNodePortType.Base,
					SageVariableType.None, true, SageNodePortDirection.Output);
			}
		}
		#endregion

		#region Configuration
		public override SageNodeSlotConfig WriteToConfig()
		{
			Config.Strings.Set("TriggerName", m_szTriggerName);
			Config.Bools.Set("ForceTransition", m_bForceTransition);

			return base.WriteToConfig();
		}

		public override void ReadFromConfig(SageNodeSlotConfig config)
		{
			// Base runs first to load Config; each value then falls back to its current one when
			// its key is missing.
			base.ReadFromConfig(config);

			m_szTriggerName = Config.Strings.Get("TriggerName", m_szTriggerName);
			m_bForceTransition = Config.Bools.Get("ForceTransition", m_bForceTransition);
		}
		#endregion
		#endregion
	}
}
