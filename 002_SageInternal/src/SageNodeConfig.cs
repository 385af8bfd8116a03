using System;
using System.Collections.Generic;

using UnityEngine;

namespace SageInternal
{
	/// <summary>
	/// Saved form of a node: its config dictionary and one SageNodeSlotConfig per slot, which in
	/// turn holds port configs.
	/// </summary>
	[Serializable]
	public class SageNodeConfig
	{
		///////////////////////////////////////////////////////////////////////
		// Variables
		///////////////////////////////////////////////////////////////////////

		// Config
		public SageConfigDictionary NodeConfig = new SageConfigDictionary();

		// Slots
		public List<SageNodeSlotConfig> NodeSlotConfigs = new List<SageNodeSlotConfig>();
	}
}
