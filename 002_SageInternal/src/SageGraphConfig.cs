/*
 * Serialized form of a graph: its own config dictionary plus one config per node, which nest
 * further into slots and ports.
 */
using System;
using System.Collections.Generic;

namespace SageInternal
{
	[Serializable]
	public class SageGraphConfig
	{
		///////////////////////////////////////////////////////////////////////
		// Variables
		///////////////////////////////////////////////////////////////////////

		// Config
		public SageConfigDictionary GraphConfig = new SageConfigDictionary();
		
		// Nodes
		public List<SageNodeConfig> NodeConfigs = new List<SageNodeConfig>();
	}
}
