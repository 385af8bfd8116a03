/*
 * Declares a variable holding one read-write Unity Color, plus the inherited config dictionary.
 */
using UnityEngine;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Color Variable Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageColorVariable: ISageVariable, ISageConfigOwner
	{
		Color Value { get; set; }
	}
}
