/*
 * Contract for a slot inside a node that groups input and output ports and persists through
 * SageNodeSlotConfig, whose two port lists mirror Inputs and Outputs. OnInputValueChanged passes
 * the source port, its index and the new value together. EnsureAllPortsCreated sits beside Init
 * and PostInit as a further setup step.
 */
using System;
using System.Collections.ObjectModel;

using UnityEngine;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// SageNodeSlot Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageNodeSlot: ISageConfigOwner
	{
		//
		// PROPERTIES
		//
      Guid Guid { get; }

      void ReadFromConfig(SageNodeSlotConfig config);
      SageNodeSlotConfig WriteToConfig();

		ISageEditorNodeSlot Editor { get; set; }
		ISageNode Parent { get; set; }

		ISageGraph Graph { get; }
		ISageLibrary Library { get; }

		SageNodeSlotType NodeSlotType { get; }

		ReadOnlyCollection<ISageNodePort> Inputs { get; }
		ReadOnlyCollection<ISageNodePort> Outputs { get; }



		//
		// FUNCTIONS
		//
		void OnInputValueChanged(ISageNodePort source, Int32 portIndex, object value);

		void Init();
		void PostInit();
		void EnsureAllPortsCreated();

		void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus);

		bool IsActive();
		void Update(float deltaTime);

		bool AddPort(ISageNodePort port);
		bool RemovePort(ISageNodePort port);
	}
}
