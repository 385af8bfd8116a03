/*
 * Editor counterpart of a runtime variable, reached through Runtime, receiving GUI and inspector
 * calls plus init and removal notifications.
 */
namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Editor Variable Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageEditorVariable
	{
		ISageVariable Runtime { get; set; }
		
		bool OnGUI();
		void OnInspectorUpdate();
		void Init();
		void OnRemoved();
	}
}
