/*
 * Contract for the container that owns blend graphs, state graphs and variables, each found by
 * Guid and, for state graphs and variables, also by name. It points at a Unity Animation and a
 * GameObject for movement, holds a global speed and reports a global weight, and persists through
 * SageLibraryConfig. Suspend and Resume take fade times, and the suspend state records which
 * animation is playing.
 */
using System;
using System.Collections.ObjectModel;

using UnityEngine;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Library Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageLibrary: ISageConfigOwner
	{
		//
		// PROPERTIES
		//
		ISageEditorLibrary Editor { get; set; }

		Guid Guid { get; }

		void ReadFromConfig(SageLibraryConfig config);
		SageLibraryConfig WriteToConfig();
		

		Animation AnimTarget { get; set; }
		GameObject MovementTarget { get; set; }

		float GlobalSpeed { get; set; }
		float GlobalWeight { get; }

		ReadOnlyCollection<ISageBlendGraph> BlendGraphs { get; }
		ReadOnlyCollection<ISageStateGraph> StateGraphs { get; }
		ReadOnlyCollection<ISageVariable> Variables { get; }



		//
		// FUNCTIONS
		//
		void AddBlendGraph(ISageBlendGraph graph);
		void RemoveBlendGraph(ISageBlendGraph graph);
		ISageBlendGraph FindBlendGraph(Guid guid);

		void AddStateGraph(ISageStateGraph graph);
		void RemoveStateGraph(ISageStateGraph graph);
		ISageStateGraph FindStateGraph(Guid guid);
		ISageStateGraph FindStateGraph(string name);

		void AddVariable(ISageVariable variable);
		void RemoveVariable(ISageVariable variable);
		ISageVariable FindVariable(Guid guid);
		ISageVariable FindVariable(string name);

		void Init();
		void PostInit();

		void Update(float deltaTime);



		//
		// SUSPEND
		//
		Boolean IsSuspended { get; }
		String SuspendAnimation { get; }
		void Suspend(Single outTime);
		void Resume(Single inTime);
		/// <summary>
		/// Returns a bool, so a request to suspend and play an animation can be refused; speed, out
		/// time and in time accompany the named animation.
		/// </summary>
		bool SuspendAndPlayAnimation(String animation, Single speed, Single outTime, Single inTime);
	}
}
