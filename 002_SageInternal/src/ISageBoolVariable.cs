/*
 * Declares a variable holding one read-write bool, plus the config dictionary inherited from the
 * config owner contract.
 */
using UnityEngine;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Bool Variable Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageBoolVariable: ISageVariable, ISageConfigOwner
	{
		bool Value { get; set; }
	}
}
