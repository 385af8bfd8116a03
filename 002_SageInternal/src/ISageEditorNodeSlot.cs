/*
 * Editor view of a node slot owned by an editor node, holding read-only lists of input and output
 * editor ports and a height for layout. OnParentMoved is the hook for the owning node being
 * repositioned, and ports arrive and leave through OnPortAdded and OnPortRemoved.
 */
using System.Collections.ObjectModel;

using UnityEngine;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Editor Graph GUI Node Slot
	///////////////////////////////////////////////////////////////////////////
	public interface ISageEditorNodeSlot
	{
		ISageNodeSlot Runtime { get; set; }
		ISageEditorNode Parent { get; }
		Rect Rect { get; }

		ReadOnlyCollection<ISageEditorNodePort> Inputs { get; }
		ReadOnlyCollection<ISageEditorNodePort> Outputs { get; }

		void OnParentMoved();
		void OnGUI();
		void OnInspectorUpdate();

		void Init();
		void OnRemoved();

		void OnPortAdded(ISageEditorNodePort port);
		void OnPortRemoved(ISageEditorNodePort port);

		int SlotHeight { get; }
	}
}
