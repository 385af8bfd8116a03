using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace SageInternal
{
	/// <summary>
	/// SageBaseNode is the base node implementation, containing all node slots.
	/// </summary>
	public class SageBaseNode : ISageNode, ISageConfigOwner
	{
		// the editor side counterpart of this node - will only exist in editor mode
		private ISageEditorNode m_oEditor;

		// the parent graph of this node
		private ISageGraph m_oParent;

		// a collection of node slots for this node
		private List<ISageNodeSlot> m_oSlots = new List<ISageNodeSlot>();

		// generic configuration for this node
		private SageConfigDictionary m_oConfig = new SageConfigDictionary();

		// a node guid allows a node to reference other nodes within the graph with ease - to jump to such an other node in the editor
		// for example
		private System.Guid m_oGuid = System.Guid.NewGuid();
		
		/* ------------------------------------------------------- */
		/* ISageNode Interface generic implementation - no polling */
		/* ------------------------------------------------------- */
		
#region ISageNode
		/// <summary>
		/// Gets or sets the editor side counterpart of this node.
		/// </summary>
		/// <value>
		/// Returns the editor side counterpart of this node, null if it doesn't exist.
		/// </value>
		public ISageEditorNode Editor
		{
			get { return m_oEditor; }
			set { m_oEditor = value; }
		}
		
		/// <summary>
		/// Gets or sets the parent graph - the direct graph containing this node.
		/// </summary>
		/// <value>
		/// Returns the parent graph.
		/// </value>
		public ISageGraph Parent
		{
			get { return m_oParent; }
			set { m_oParent = value; }
		}
		
		/// <summary>
		/// Gets the parent graph - the overall graph containing this node.
		/// </summary>
		/// <value>
		/// Returns the parent graph.
		/// </value>
		public ISageGraph Graph
		{
			get { return Parent != null ? Parent : null; }
		}
		
		/// <summary>
		/// Gets the library - the overall library containing this node.
		/// </summary>
		/// <value>
		/// Returns the library.
		/// </value>
		public ISageLibrary Library
		{
			// Null when the node is not in a graph; otherwise the graph's own Parent.
			get { return Graph != null ? Graph.Parent : null; }
		}
		
		/// <summary>
		/// Gets a collection of node slots attached to this node.
		/// </summary>
		/// <value>
		/// Returns a collection of node slots.
		/// </value>
		/// <remarks>
		/// This is a read only collection. Any addition/removal of node slots must be performed via the AddSlot and RemoveSlot functions only.
		/// </remarks>
		public ReadOnlyCollection<ISageNodeSlot> Slots
		{
			// AsReadOnly wraps the live list, so a collection taken earlier still shows later
			// AddSlot and RemoveSlot changes.
			get { return m_oSlots.AsReadOnly(); }
		}
		
		/// <summary>
		/// Gets the type of this node implementation.
		/// </summary>
		/// <value>
		/// Returns the node type.
		/// </value>
		public virtual SageNodeType NodeType
		{
			get { return SageNodeType.Base; }
		}
		
		/// <summary>
		/// Adds a node slot to this node.
		/// </summary>
		/// <param name="slot">the node slot to add</param>
		/// <returns>
		/// Returns true if the node slot was successfully added, false if the slot already exists.
		/// </returns>
		public bool AddSlot(ISageNodeSlot slot)
		{
			// Contains compares by reference unless the slot type overrides Equals; a slot already
			// present is left alone, Parent included, and false is returned.
			if(m_oSlots.Contains(slot) == false)
			{
				m_oSlots.Add(slot);
				// Parent is set only after the slot is in the list, so the slot's Graph and
				// Library resolve through this node from now on.
				slot.Parent = this;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Removes a node slot from this node.
		/// </summary>
		/// <param name="slot">the node slot to remove</param>
		/// <returns>
		/// Returns true if the node slot was successfully removed, false if the slot didn't exist.
		/// </returns>
		public bool RemoveSlot(ISageNodeSlot slot)
		{
			if(m_oSlots.Contains(slot))
			{
				m_oSlots.Remove(slot);
				// Clearing Parent detaches the slot, so its Graph and Library return null until it
				// is added again.
				slot.Parent = null;
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Removes all node slots attached to this node.
		/// </summary>
		public void ClearAllSlots()
		{
			// Walks from the end, so the loop stays in range if each factory removal shrinks
			// m_oSlots; slots are removed through the factory, not by clearing the list here.
			for(int s = m_oSlots.Count - 1; s >= 0; s--)
			{
				SageFactory.RemoveNodeSlot(m_oSlots[s]);
			}
		}
#endregion
		
		
		/* ---------------------------------------------------------------- */
		/* ISageNode Interface generic implementation for ISageConfigOwner */
		/* ---------------------------------------------------------------- */
		
#region ISageConfigOwner
		/// <summary>
		/// Gets a guid for this node.
		/// </summary>
		/// <value>
		/// Returns a node guid - use ToString to transform it to a string.
		/// </value>
		/// <remarks>
		/// This guid value is auto assigned to the node and cannot be changed.
		/// </remarks>
		public System.Guid Guid
		{
			get { return m_oGuid; }
		}
		
		/// <summary>
		/// Gets the configuration for this object.
		/// </summary>
		/// <value>
		/// Returns a config dictionary.
		/// </value>
		public SageConfigDictionary Config
		{
			get { return m_oConfig; }
		}
		
		/// <summary>
		/// Initializes this node from a config object.
		/// </summary>
		/// <param name="config">containing all configuration information</param>
		public virtual void ReadFromConfig(SageNodeConfig config)
		{
			// Replaces the whole dictionary, so any keys set on this node before this call are
			// dropped.
			m_oConfig = config.NodeConfig.Clone();
			// Keeps the current guid when the config has no "Guid" key; a string that is not a
			// valid guid makes the Guid constructor throw FormatException.
			m_oGuid = new System.Guid(this.Config.Strings.Get("Guid", m_oGuid.ToString()));
			// Existing slots go first, so reading the same node twice does not leave duplicate
			// slots.
			this.ClearAllSlots();
			for(int i = 0; i < config.NodeSlotConfigs.Count; i++)
			{
				// A slot config without "NodeSlotType" gives 0, cast to SageNodeSlotType without a
				// range check.
				SageNodeSlotType type = (SageNodeSlotType)config.NodeSlotConfigs[i].NodeSlotConfig.Ints.Get("NodeSlotType", 0);
				// Slots are recreated in saved order; SageBaseStateNode.StateSlot depends on the
				// state slot coming back at index 0.
				SageFactory.CreateNodeSlot(this, type, config.NodeSlotConfigs[i]);
			}
		}
		
		/// <summary>
		/// Writes the node and all its slots into a config object.
		/// </summary>
		/// <returns>
		/// Returns a config object containing all information for this node.
		/// </returns>
		public virtual SageNodeConfig WriteToConfig()
		{
			// NodeType and Guid are written into the live Config before it is cloned, so the
			// snapshot carries them and ReadFromConfig can restore the guid.
			this.Config.Ints.Set("NodeType", (int)NodeType);
			this.Config.Strings.Set("Guid", m_oGuid.ToString());
			SageNodeConfig oConfig = new SageNodeConfig();
			oConfig.NodeConfig = Config.Clone();
			for(int i = 0; i < m_oSlots.Count; i++)
			{
				// Slot order is kept in the output, matching the order ReadFromConfig recreates
				// them in.
				oConfig.NodeSlotConfigs.Add(m_oSlots[i].WriteToConfig());
			}
			return oConfig;
		}
#endregion
		
		
		/* ------------------------------------------------------------ */
		/* ISageNode Interface generic implementation for implementers  */
		/* ------------------------------------------------------------ */
		
#region implementers
		/// <summary>
		/// base Init function - override to extend.
		/// </summary>
		public virtual void Init()
		{
		}
		
		/// <summary>
		/// base PostInit function - override to extend.
		/// </summary>
		public virtual void PostInit()
		{
		}
		
		/// <summary>
		/// base OnGraphStatusChanged function - override to extend.
		/// </summary>
		/// <param name="oldStatus">old status</param>
		/// <param name="newStatus">new status</param>
		public virtual void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			// Every slot is told in list order; subclasses that override should call this base to
			// keep ports informed.
			for(int s = 0; s < this.Slots.Count; s++)
			{
				this.Slots[s].OnGraphStatusChanged(oldStatus, newStatus);
			}
		}
		
		/// <summary>
		/// base IsActive function - override to extend.
		/// </summary>
		/// <returns>
		/// Returns true if the node is active.
		/// </returns>
		public virtual bool IsActive()
		{
			// A node counts as active if any slot is; the scan stops at the first active slot, and
			// a node with no slots is inactive.
			for(int s = 0; s < this.Slots.Count; s++)
			{
				if(this.Slots[s].IsActive())
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// base Update function - override to extend.
		/// </summary>
		/// <param name="deltaTime">time delta since last frame</param>
		public virtual void Update(float deltaTime)
		{
			for(int s = 0; s < m_oSlots.Count; s++)
			{
				m_oSlots[s].Update(deltaTime);
			}
		}
#endregion
	}
}
