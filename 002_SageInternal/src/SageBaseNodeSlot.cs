using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace SageInternal
{
	/// <summary>
	/// Sage base node slot.
	/// </summary>
	public class SageBaseNodeSlot : ISageNodeSlot, ISageConfigOwner
	{
		// the editor side counterpart of this node slot - will only exist in editor mode
		private ISageEditorNodeSlot m_oEditor;
		
		// the parent node of this node
		private ISageNode m_oParent;
		
		// generic configuration for this node slot
		private SageConfigDictionary m_oConfig = new SageConfigDictionary();
		
		// a collection of input ports for this node slot
		private List<ISageNodePort> m_oInputs = new List<ISageNodePort>();
		
		// a collection of output ports for this node slot
		private List<ISageNodePort> m_oOutputs = new List<ISageNodePort>();
		
		// a node guid allows a node to reference other nodes within the graph with ease - to jump to such an other node in the editor
		// for example
		private System.Guid m_oGuid = System.Guid.NewGuid();
		
		/* ---------------------------------------------------------- */
		/* ISageNodeSlot Interface generic implementation - no polling */
		/* ---------------------------------------------------------- */
		
#region ISageNodeSlot
		/// <summary>
		/// Gets or sets the editor side counterpart of this node slot.
		/// </summary>
		/// <value>
		/// Returns the editor side counterpart of this node slot, null if it doesn't exist.
		/// </value>
		public ISageEditorNodeSlot Editor
		{
			get { return m_oEditor; }
			set { m_oEditor = value; }
		}
		
		/// <summary>
		/// Gets the parent node - the direct node containing this node slot.
		/// </summary>
		/// <value>
		/// Returns the parent node.
		/// </value>
		public ISageNode Parent
		{
			get { return m_oParent != null ? m_oParent : null; }
			set { m_oParent = value; }
		}
		
		/// <summary>
		/// Gets the parent graph - the overall graph containing this node slot.
		/// </summary>
		/// <value>
		/// Returns the parent graph.
		/// </value>
		public ISageGraph Graph
		{
			// Goes through the parent node's Parent; null while the slot is detached from a node.
			get { return Parent != null ? Parent.Parent : null; }
		}
		
		/// <summary>
		/// Gets the library - the overall library containing this node slot.
		/// </summary>
		/// <value>
		/// Returns the library.
		/// </value>
		public ISageLibrary Library
		{
			get { return Graph != null ? Graph.Parent : null; }
		}
		
		/// <summary>
		/// Gets the type of this node slot implementation.
		/// </summary>
		/// <value>
		/// Returns the node slot type.
		/// </value>
		public virtual SageNodeSlotType NodeSlotType
		{
			get { return SageNodeSlotType.Base; }
		}
		
		/// <summary>
		/// Gets a collection of input ports attached to this node slot.
		/// </summary>
		/// <value>
		/// Returns a collection of input ports.
		/// </value>
		/// <remarks>
		/// This is a read only collection. Any addition/removal of ports must be performed via the AddPort and RemovePort functions only.
		/// </remarks>
		public ReadOnlyCollection<ISageNodePort> Inputs
		{
			get { return m_oInputs.AsReadOnly(); }
		}
		
		/// <summary>
		/// Gets a collection of output ports attached to this node slot.
		/// </summary>
		/// <value>
		/// Returns a collection of output ports.
		/// </value>
		/// <remarks>
		/// This is a read only collection. Any addition/removal of ports must be performed via the AddPort and RemovePort functions only.
		/// </remarks>
		public ReadOnlyCollection<ISageNodePort> Outputs
		{
			get { return m_oOutputs.AsReadOnly(); }
		}
#endregion

		
		/* ---------------------------------------------------------------- */
		/* ISageNodeSlot Interface generic implementation for ISageConfigOwner */
		/* ---------------------------------------------------------------- */
		
#region ISageConfigOwner
		/// <summary>
		/// Gets a guid for this node slot.
		/// </summary>
		/// <value>
		/// Returns a node guid - use ToString to transform it to a string.
		/// </value>
		/// <remarks>
		/// This guid value is auto assigned to the node slot and cannot be changed.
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
		/// Initializes this node slot from a config object.
		/// </summary>
		/// <param name="config">containing all configuration information</param>
		public virtual void ReadFromConfig(SageNodeSlotConfig config)
		{
			// Replaces the whole dictionary, so keys set before this call are dropped.
			m_oConfig = config.NodeSlotConfig.Clone();
			// Keeps the current guid when no "Guid" key exists; a malformed guid string makes the
			// Guid constructor throw FormatException.
			m_oGuid = new System.Guid(this.Config.Strings.Get("Guid", m_oGuid.ToString()));
			// Only empties the lists; ports dropped here keep their Parent reference.
			this.ClearAllPorts();
			for(int i = 0; i < config.NodePortInputs.Count; i++)
			{
				// Missing keys default to port type 0, Float variable type and direction 0, all
				// cast without range checks.
				SageNodePortType type = (SageNodePortType)config.NodePortInputs[i].NodePortConfig.Ints.Get("PortType", 0);
				SageVariableType vtype = (SageVariableType)config.NodePortInputs[i].NodePortConfig.Ints.Get("VariableType", (int)SageVariableType.Float);
				SageNodePortDirection direction = (SageNodePortDirection)config.NodePortInputs[i].NodePortConfig.Ints.Get("PortDirection", 0);
				// Which list the new port lands in depends on its stored direction through
				// AddPort, not on which config list it came from.
				SageFactory.CreateNodePort(this, type, vtype, direction, config.NodePortInputs[i]);
			}
			for(int i = 0; i < config.NodePortOutputs.Count; i++)
			{
				SageNodePortType type = (SageNodePortType)config.NodePortOutputs[i].NodePortConfig.Ints.Get("PortType", 0);
				SageVariableType vtype = (SageVariableType)config.NodePortOutputs[i].NodePortConfig.Ints.Get("VariableType", (int)SageVariableType.Float);
				SageNodePortDirection direction = (SageNodePortDirection)config.NodePortOutputs[i].NodePortConfig.Ints.Get("PortDirection", 0);
				// Outputs are created after inputs, so ports keep their saved order within each
				// list.
				SageFactory.CreateNodePort(this, type, vtype, direction, config.NodePortOutputs[i]);
			}
		}
		
		/// <summary>
		/// Writes the node slot and all its ports into a config object.
		/// </summary>
		/// <returns>
		/// Returns a config object containing all information for this node slot.
		/// </returns>
		public virtual SageNodeSlotConfig WriteToConfig()
		{
			// Type and Guid go into the live Config before it is cloned into the returned object.
			this.Config.Ints.Set("NodeSlotType", (int)NodeSlotType);
			this.Config.Strings.Set("Guid", m_oGuid.ToString());
			SageNodeSlotConfig oConfig = new SageNodeSlotConfig();
			oConfig.NodeSlotConfig = Config.Clone();
			for(int i = 0; i < this.Inputs.Count; i++)
			{
				oConfig.NodePortInputs.Add(this.Inputs[i].WriteToConfig());
			}
			for(int i = 0; i < this.Outputs.Count; i++)
			{
				oConfig.NodePortOutputs.Add(this.Outputs[i].WriteToConfig());
			}
			return oConfig;
		}
#endregion


		/* --------------------------------------------------------- */
		/* ISageNodeSlot Interface generic implementation for Custom */
		/* --------------------------------------------------------- */
#region ISageNodeSlotVirtual
		/// <summary>
		/// base Init function
		/// </summary>
		public virtual void Init()
		{
		}
		
		/// <summary>
		/// base PostInit function
		/// </summary>
		public virtual void PostInit()
		{
		}
		
		/// <summary>
		/// base OnGraphStatusChanged function
		/// </summary>
		/// <param name="oldStatus">old status</param>
		/// <param name="newStatus">new status</param>
		public virtual void OnGraphStatusChanged(SageStatus oldStatus, SageStatus newStatus)
		{
			// Inputs are notified before outputs.
			for(int i = 0; i < Inputs.Count; i++)
			{
				Inputs[i].OnGraphStatusChanged(oldStatus, newStatus);
			}
			for(int i = 0; i < Outputs.Count; i++)
			{
				Outputs[i].OnGraphStatusChanged(oldStatus, newStatus);
			}
		}
		

		/// <summary>
		/// base EnsureAllPortsCreated function
		/// </summary>
		public virtual void EnsureAllPortsCreated()
		{
		}
	
		/// <summary>
		/// base IsActive function
		/// </summary>
		/// <returns>
		/// Returns a boolean value.
		/// </returns>
		public virtual bool IsActive()
		{
			// The slot is active if any input or output port is; it stops at the first hit, and a
			// slot with no ports is inactive.
			for(int i = 0; i < Inputs.Count; i++)
			{
				if(Inputs[i].IsActive())
				{
					return true;
				}
			}
			for(int i = 0; i < Outputs.Count; i++)
			{
				if(Outputs[i].IsActive())
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// base Update function
		/// </summary>
		/// <param name="deltaTime"> time delta since last frame</param>
		public virtual void Update(float deltaTime)
		{
		}
#endregion
		
#region Custom
		/// <summary>
		/// Callback for input port value changes.
		/// </summary>
		/// <param name="source">input port</param>
		/// <param name="portIndex">input port index</param>
		/// <param name="value">input port value</param>
		public virtual void OnInputValueChanged(ISageNodePort source, int portIndex, object value)
		{
		}
		
		/// <summary>
		/// Removes all ports attached to this node slot.
		/// </summary>
		public void ClearAllPorts()
		{
			// Port Parent references are not reset here, unlike in RemovePort.
			m_oInputs.Clear();
			m_oOutputs.Clear();
		}
		
		/// <summary>
		/// Adds a port to this node slot.
		/// </summary>
		/// <param name="port">the port to add</param>
		/// <returns>
		/// Returns false.
		/// </returns>
		public bool AddPort(ISageNodePort port)
		{
			// Null ports, ports already listed and directions other than Input or Output are
			// ignored. The result is false in every case, so success can only be seen through
			// Inputs or Outputs.
			if(port != null)
			{
				if((port.PortDirection == SageNodePortDirection.Input) && (m_oInputs.Contains(port) == false))
				{
					m_oInputs.Add(port);
					port.Parent = this;
				}
				else if((port.PortDirection == SageNodePortDirection.Output) && (m_oOutputs.Contains(port) == false))
				{
					m_oOutputs.Add(port);
					port.Parent = this;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Removes a port from this node slot.
		/// </summary>
		/// <param name="port">the port to remove</param>
		/// <returns>
		/// Returns false.
		/// </returns>
		public bool RemovePort(ISageNodePort port)
		{
			// Nothing happens for a null port or one not in the list for its direction. The result
			// is always false, as with AddPort.
			if(port != null)
			{
				if((port.PortDirection == SageNodePortDirection.Input) && (m_oInputs.Contains(port)))
				{
					m_oInputs.Remove(port);
					port.Parent = null;
				}
				else if((port.PortDirection == SageNodePortDirection.Output) && (m_oOutputs.Contains(port)))
				{
					m_oOutputs.Remove(port);
					port.Parent = null;
				}
			}
			return false;
		}
#endregion
	}
}
