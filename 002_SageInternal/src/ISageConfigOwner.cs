/*
 * Gives implementers one read-only config dictionary; graphs, nodes, slots, ports, libraries and
 * variables inherit it.
 */
namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Config Owner Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageConfigOwner
	{
		SageConfigDictionary Config { get; }
	}
}
