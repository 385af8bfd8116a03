/*
 * Saved form of a slot: its config dictionary plus separate input and output port config lists,
 * mirroring ISageNodeSlot's Inputs and Outputs.
 */
using System;
using System.Collections.Generic;

namespace SageInternal
{
	[Serializable]
	public class SageNodeSlotConfig
	{
		///////////////////////////////////////////////////////////////////////
		// Variables
		///////////////////////////////////////////////////////////////////////

		// Config
		public SageConfigDictionary NodeSlotConfig = new SageConfigDictionary();

		// Ports
		public List<SageNodePortConfig> NodePortInputs = new List<SageNodePortConfig>();
		public List<SageNodePortConfig> NodePortOutputs = new List<SageNodePortConfig>();
	}
}
