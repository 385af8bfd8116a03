/*
 * Editor view of a link between two editor ports, paired with a runtime link that points back
 * through its Editor property. It draws itself as a line given a scroll offset and clipping
 * bounds, and RecalcLine is a call kept apart from both drawing overloads.
 */
namespace SageInternal
{
	///////////////////////////////////////////////////////////////////////////
	// Editor Node Link
	///////////////////////////////////////////////////////////////////////////
	public interface ISageEditorNodeLink
	{
		///////////////////////////////////////////////////////////////////////
		// PROPERTIES
      ///////////////////////////////////////////////////////////////////////
      ISageNodeLink Runtime { get; set; }
      ISageEditorNodePort Source { get; }
      ISageEditorNodePort Target { get; }
      

      ///////////////////////////////////////////////////////////////////////
      // FUNCTIONS
      ///////////////////////////////////////////////////////////////////////
      void DrawLine(UnityEngine.Vector2 offset, UnityEngine.Rect bounds);
      /// <summary>
      /// Same as the two-argument overload, but the given color is used in place of the line's
      /// normal color.
      /// </summary>
      void DrawLine(UnityEngine.Vector2 offset, UnityEngine.Rect bounds, UnityEngine.Color colorOverride);
      void RecalcLine();
      void Init();
      void OnRemoved();

   }
}
