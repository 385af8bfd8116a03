/*
 * Editor view of a port inside an editor slot: it holds its rectangle, hover flag, color and name,
 * lists its editor links read-only, and is notified when links are added or removed and when the
 * runtime value changes.
 */
using System.Collections.ObjectModel;

using UnityEngine;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Editor Graph GUI Node Port
	///////////////////////////////////////////////////////////////////////////
	public interface ISageEditorNodePort
	{
		ISageNodePort Runtime { get; set; }
		ISageEditorNodeSlot Parent { get; }
		Rect Rect { get; set; }

		bool MouseOver { get; set; }

		ReadOnlyCollection<ISageEditorNodeLink> Links { get; }
		/// <summary>
		/// Point that link lines attach to, derived by the implementer rather than set.
		/// </summary>
		Vector2 ConnectionPoint { get; }

		Color Color { get; set; }

		string Name { get; set; }

		void OnLinkAdded(ISageEditorNodeLink link);
		void OnLinkRemoved(ISageEditorNodeLink link);
		void OnValueChanged();
		void OnGUI();

		void Init();
		void OnRemoved();
	}
}
