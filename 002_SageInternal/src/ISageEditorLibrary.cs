/*
 * Editor counterpart of a library, reached through Runtime, with GUI, inspector and lifecycle
 * calls plus a count of references to an animation clip name.
 */
using System;

namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Editor Library Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageEditorLibrary
	{
		ISageLibrary Runtime { get; set; }

		bool OnGUI();
		void OnInspectorUpdate();
		void Init();
		void OnRemoved();

      int GetAnimClipRefCount(String name);
	}
}
