using System;
using System.Collections.Generic;

namespace SageInternal
{
	/// <summary>
	/// Saved form of a port: its config dictionary and its links, recorded as strings in
	/// NodePortLinkGuids.
	/// </summary>
	[Serializable]
	public class SageNodePortConfig
	{
		///////////////////////////////////////////////////////////////////////
		// Variables
		///////////////////////////////////////////////////////////////////////

		// Config
		public SageConfigDictionary NodePortConfig = new SageConfigDictionary();

		// Links
		public List<string> NodePortLinkGuids = new List<string>();
	}
}
