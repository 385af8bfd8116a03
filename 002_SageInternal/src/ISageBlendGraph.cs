/*
 * Describes a graph played over time under a Unity wrap mode, with current and maximum time and a
 * weight inside a parent state graph.
 */
using UnityEngine;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Blend Graph Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageBlendGraph : ISageGraph, ISageConfigOwner
	{
		WrapMode WrapMode { get; set; }
		float CurrentTime { get; }
		float MaxTime { get; }

		float StateGraphWeight { get; set; }
		ISageStateGraph ParentGraph { get; set; }
	}
}
