using System;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Integer Variable Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageIntVariable: ISageVariable, ISageConfigOwner
	{
		/// <summary>
		/// Value is meant to stay between Min and Max.
		/// </summary>
		Int32 Min { get; }
		Int32 Max { get; }

		Int32 Value { get; set; }
	}
}
