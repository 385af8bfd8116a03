/*
 * Contract for a graph of nodes that belongs to a library, saves and restores itself through
 * SageGraphConfig, and runs a start, update and stop cycle with a settable hook for each stage.
 * Nodes are added and removed through bool-returning calls and read through a read-only list. Init
 * and PostInit are two separate setup phases, and status changes are reported with both the old
 * and the new status.
 */
using System;
using System.Collections.ObjectModel;

using UnityEngine;

namespace SageInternal
{
	public delegate void GraphAddedDelegate(ISageGraph graph, bool forceActiveGraph);
	public delegate void GraphRemovedDelegate(ISageGraph graph);

	///////////////////////////////////////////////////////////////////////////
	// Graph Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageGraph: ISageConfigOwner
	{
      //
      // PROPERTIES
      //
      Guid Guid { get; }
     
      void ReadFromConfig(SageGraphConfig config);
      SageGraphConfig WriteToConfig();

      ISageEditorGraph Editor { get; set; }
		ISageLibrary Parent { get; set; }

		ReadOnlyCollection<ISageNode> Nodes { get; }
		SageGraphType GraphType { get; }

		SageStateEnteredDelegate GraphStarted { get; set; }
		SageStateUpdatedDelegate GraphUpdated { get; set; }
		SageStateExitedDelegate GraphStopped { get; set; }

		string Name { get; set; }
		bool VisualizeImmediately { get; set; }
		bool VirtualGraph { get; set; }

		SageStatus Status { get; }
		float StatusPerc { get; }



		//
		// FUNCTIONS
		//
		bool AddNode(ISageNode node);
		bool RemoveNode(ISageNode node);

		void Init();
		void PostInit();

		void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus);

		bool IsActive();

		/// <summary>
		/// Start and Stop each take a time, while Update takes the time elapsed since the previous
		/// update.
		/// </summary>
		void Start(float startTime);
		void Stop(float stopTime);
		void Update(float deltaTime);



		float FinalWeight { get; }
	}
}
