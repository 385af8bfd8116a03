/*
 * Contract for a node that sits in a graph, holds an ordered set of slots, and saves and restores
 * itself through SageNodeConfig. Parent is settable while Graph and Library are read-only, and
 * like a graph it has Init and PostInit phases, a status-change hook and an Update taking elapsed
 * time.
 */
using System;
using System.Collections.ObjectModel;

using UnityEngine;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// SageNode Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageNode: ISageConfigOwner
	{
		//
		// PROPERTIES
		//
      Guid Guid { get; }

      void ReadFromConfig(SageNodeConfig config);
      SageNodeConfig WriteToConfig();

		ISageEditorNode Editor { get; set; }
		ISageGraph Parent { get; set; }

		ISageGraph Graph { get; }
		ISageLibrary Library { get; }

		ReadOnlyCollection<ISageNodeSlot> Slots { get; }
		SageNodeType NodeType { get; }



		//
		// FUNCTIONS
		//
		bool AddSlot(ISageNodeSlot slot);
		bool RemoveSlot(ISageNodeSlot slot);

		void Init();
		void PostInit();

		void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus);

		bool IsActive();

		void Update(float deltaTime);
	}
}
