/*
 * Editor view of a runtime node: it holds the node through Runtime while ISageNode points back
 * through its Editor property, so each side can reach the other. It supplies the node's rectangle
 * and a rectangle for each slot, and is told when slots are added or removed. Visibility, collapse
 * state, title, tooltip and an integer id belong to this editor side, not to the runtime node.
 */
using UnityEngine;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Editor Graph GUI Node
	///////////////////////////////////////////////////////////////////////////
	public interface ISageEditorNode
	{
		//
		// PROPERTIES
		//
		ISageNode Runtime { get; set; }



		Rect Rect { get; }
		Rect GetSlotRect(ISageEditorNodeSlot slot);

		bool Collapsable { get; }
		bool Expanded { get; }

		bool Visible { get; set; }



		int NodeWidth { get; }



		int Id { get; set; }

		Vector2 Position { get; set; }

		Vector2 Size { get; set; }

		string Title { get; set; }
		Color TitleColor { get; }

		string Tooltip { get; set; }



		//
		// FUNCTIONS
		//
		void OnSlotAdded(ISageEditorNodeSlot slot);
		void OnSlotRemoved(ISageEditorNodeSlot slot);

		void Init();
		void OnRemoved();
		void Remove();
		bool OnGUI();
		void OnInspectorUpdate();
	}
}
