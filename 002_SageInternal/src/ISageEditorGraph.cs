/*
 * Editor counterpart of a graph, reaching its runtime graph through Runtime and receiving GUI,
 * inspector and lifecycle calls.
 */
namespace SageInternal
{
	public interface ISageEditorGraph
	{
		//
		// PROPERTIES
		//
		ISageGraph Runtime { get; set; }

		//
		// FUNCTIONS
		//
		bool OnGUI();
		void OnInspectorUpdate();
		void Init();
		void OnRemoved();
	}
}
