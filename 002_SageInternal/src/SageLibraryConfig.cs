// System
using System;
using System.Collections.Generic;

using UnityEngine;

namespace SageInternal
{
	/// <summary>
	/// Top of the saved tree: library settings, variable configs, and separate lists for blend and
	/// state graph configs.
	/// </summary>
	[Serializable]
	public class SageLibraryConfig
	{
		///////////////////////////////////////////////////////////////////////
		// Variables
		///////////////////////////////////////////////////////////////////////

		// Library config
		public SageConfigDictionary LibraryConfig = new SageConfigDictionary();
      /// <summary>
      /// One entry per variable, each holding only a config dictionary.
      /// </summary>
      public List<SageVariableConfig> VariableConfigs = new List<SageVariableConfig>();

		// Graphs
		public List<SageGraphConfig> BlendGraphConfigs = new List<SageGraphConfig>();
		/// <summary>
		/// Uses the same SageGraphConfig shape as blend graphs, kept in its own list.
		/// </summary>
		public List<SageGraphConfig> StateGraphConfigs = new List<SageGraphConfig>();
	}
}
