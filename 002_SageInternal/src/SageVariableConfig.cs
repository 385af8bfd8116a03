/*
 * Saved form of a variable, consisting solely of one config dictionary with its typed tables.
 */
using System;

namespace SageInternal
{
	[Serializable]
	public class SageVariableConfig
	{
		///////////////////////////////////////////////////////////////////////
		// Variables
		///////////////////////////////////////////////////////////////////////

		// Config
		public SageConfigDictionary VariableConfig = new SageConfigDictionary();
	}
}
