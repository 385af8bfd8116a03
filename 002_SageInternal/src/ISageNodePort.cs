/*
 * Contract for a port on a slot, typed by port kind, direction and variable type, holding an
 * object value and a read-only list of links. CanLink tests a candidate target port, AddLink and
 * RemoveLink report success as a bool, and GetLink returns the link joining this port to a given
 * target. It persists through SageNodePortConfig and shares the Init, PostInit and status-change
 * hooks of nodes.
 */
using System;
using System.Collections.ObjectModel;

using UnityEngine;

using SageInternal;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// SageNodePort Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageNodePort: ISageConfigOwner
	{
		//
		// PROPERTIES
		//
      Guid Guid { get; }

      void ReadFromConfig(SageNodePortConfig config);
      SageNodePortConfig WriteToConfig();

		ISageEditorNodePort Editor { get; set; }
		ISageNodeSlot Parent { get; set; }

		ISageGraph Graph { get; }
		ISageLibrary Library { get; }

		SageNodePortType PortType { get; }
		SageNodePortDirection PortDirection { get; }
		SageVariableType VariableType { get; }

		object Value { get; set; }

		bool SingleLink { get; }

		ReadOnlyCollection<ISageNodeLink> Links { get; }



		//
		// FUNCTIONS
		//
		bool CanLink(ISageNodePort target);
		bool AddLink(ISageNodeLink link);
		bool RemoveLink(ISageNodeLink link);
		ISageNodeLink GetLink(ISageNodePort target);

		void Init();
		void PostInit();

		void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus);

		bool IsActive();
	}
}
