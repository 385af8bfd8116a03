using System.Xml.Serialization;
using UnityEngine;

namespace SageInternal
{
	/// <summary>
	/// SageBaseStateNode is the base class of all state nodes in the graph.
	/// </summary>
	public abstract class SageBaseStateNode : SageBaseNode
	{
		// the name of this state
		private string m_szName = "Default";
		
		// user defined object
		private object m_oTag;
		
		/// <summary>
		/// Gets or sets the name of this state.
		/// </summary>
		/// <value>
		/// Returns the name as a string.
		/// </value>
		public string Name
		{
			get { return m_szName; }
			set { m_szName = value; }
		}
		
		/// <summary>
		/// Gets or sets a user defined object attached to this state.
		/// </summary>
		/// <value>
		/// Returns the user defined object.
		/// </value>
		public object Tag
		{
			get { return m_oTag; }
			set { m_oTag = value; }
		}
		
		/// <summary>
		/// Gets the inner node state slot of this node.
		/// </summary>
		/// <value>
		/// Returns the inner node state slot.
		/// </value>
		/// <remarks>
		/// A node state always implements a node state slot as first slot.
		/// </remarks>
		public SageBaseStateNodeSlot StateSlot
		{
			// Returns null instead of throwing when there are no slots or slot 0 is not a state
			// slot, so callers must check for null.
			get { return ((this.Slots.Count > 0) && (this.Slots[0] is SageBaseStateNodeSlot)) ? (this.Slots[0] as SageBaseStateNodeSlot) : null; }
		}
		
		/// <summary>
		/// Update the node - will forwards the update call to all node slot.
		/// </summary>
		/// <param name="deltaTime">time delta since last frame</param>
		public override void Update(float deltaTime)
		{
			base.Update(deltaTime);
			return;
		}
		
		/// <summary>
		/// Reads this state from a config source.
		/// </summary>
		/// <param name="config">containing all the information about this state</param>
		public override void ReadFromConfig(SageNodeConfig config)
		{
			base.ReadFromConfig(config);
			// Read after the base call because only then does Config hold the loaded dictionary; a
			// missing "Name" keeps the current name.
			Name = this.Config.Strings.Get("Name", Name);
		}
		
		/// <summary>
		/// Writes this state to a config object.
		/// </summary>
		/// <returns>
		/// Returns a config object containing all information about this state.
		/// </returns>
		public override SageNodeConfig WriteToConfig()
		{
			// Name must be in Config before the base call, since the base clones Config into the
			// returned object.
			this.Config.Strings.Set("Name", Name);
			return base.WriteToConfig();
		}
	}
}
