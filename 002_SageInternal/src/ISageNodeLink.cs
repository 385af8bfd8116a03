/*
 * Contract for a link from a source port to a target port that carries one object value; SetValue
 * names the port the value came from and returns a bool. Unlike nodes, slots and ports, it has no
 * Guid and no config dictionary.
 */
namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// SageNodeLink Interface
	///////////////////////////////////////////////////////////////////////////
	public interface ISageNodeLink
	{
		//
		// PROPERTIES
		//
		ISageEditorNodeLink Editor { get; set; }
		SageNodeLinkType NodeLinkType { get; }

		ISageNodePort Source { get; set; }
		ISageNodePort Target { get; set; }

		ISageGraph Graph { get; }
		ISageLibrary Library { get; }

		object Value { get; }



		//
		// FUNCTIONS
		//
		bool SetValue(ISageNodePort origin, object value);

		void Init();
		void PostInit();

		void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus);

		bool IsActive();
	}
}
